/*
 * Two start-up checks. ValidateXmlVersion compares a version attribute read from an XML file in
 * the application folder with the expected version. ComputeFileVersion confirms that a fixed list
 * of files under a base path exists, then computes a version from them with
 * ControlIntegrite.CalculVersion. Both report problems in a message box and signal failure through
 * their return value: false for the first and an empty string for the second.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;
using UtilPOP;

namespace StartupChecks
{
	internal class IntegrityChecker
	{
		public static bool ValidateXmlVersion(string expectedVersion)
		{
			string version = string.Empty;
			string path = string.Empty;
			XmlTextReader xmlTextReader = null;
			try
			{
				path = Application.StartupPath + StringResources.StringLookup.ynjP2KCq8(27360);
				xmlTextReader = new XmlTextReader(path);
				// Setting XmlResolver to null stops the reader from resolving external resources
				// the file may reference, such as an external DTD.
				xmlTextReader.XmlResolver = null;
				// The whole document is read, and every matching element overwrites version, so
				// the last match wins. If nothing matches, version stays empty; if the matching
				// element lacks the attribute, it becomes null. Either way, the comparison below
				// fails for any non-empty expectedVersion.
				while (xmlTextReader.Read())
				{
					if (xmlTextReader.Name == StringResources.StringLookup.ynjP2KCq8(27396) && xmlTextReader.NodeType == XmlNodeType.Element)
					{
						version = xmlTextReader.GetAttribute(StringResources.StringLookup.ynjP2KCq8(27414));
					}
				}
				if (version != expectedVersion)
				{
					MessageBox.Show(StringResources.StringLookup.ynjP2KCq8(27436) + expectedVersion, StringResources.StringLookup.ynjP2KCq8(27640), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				// A missing file or malformed XML ends up here; the exception message is appended
				// to the text shown, and false is returned.
				MessageBox.Show(StringResources.StringLookup.ynjP2KCq8(27722) + ex.Message, StringResources.StringLookup.ynjP2KCq8(28024), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			finally
			{
				// The reader is closed on every path, including the returns made inside try.
				if (xmlTextReader != null)
				{
					xmlTextReader.Close();
				}
			}
		}

		/// <summary>
		/// Builds 51 file paths by appending lookup strings to basePath. It returns the version
		/// computed over all of them, or an empty string if any file is missing or any call throws.
		/// </summary>
		public static string ComputeFileVersion(string basePath)
		{
			bool allFilesPresent = true;
			string missingFiles = string.Empty;
			string[] array = new string[]
			{
				basePath + StringResources.StringLookup.ynjP2KCq8(28106),
				basePath + StringResources.StringLookup.ynjP2KCq8(28134),
				basePath + StringResources.StringLookup.ynjP2KCq8(28214),
				basePath + StringResources.StringLookup.ynjP2KCq8(28248),
				basePath + StringResources.StringLookup.ynjP2KCq8(28316),
				basePath + StringResources.StringLookup.ynjP2KCq8(28354),
				basePath + StringResources.StringLookup.ynjP2KCq8(28424),
				basePath + StringResources.StringLookup.ynjP2KCq8(28458),
				basePath + StringResources.StringLookup.ynjP2KCq8(28508),
				basePath + StringResources.StringLookup.ynjP2KCq8(28540),
				basePath + StringResources.StringLookup.ynjP2KCq8(28580),
				basePath + StringResources.StringLookup.ynjP2KCq8(28626),
				basePath + StringResources.StringLookup.ynjP2KCq8(28656),
				basePath + StringResources.StringLookup.ynjP2KCq8(28690),
				basePath + StringResources.StringLookup.ynjP2KCq8(28720),
				basePath + StringResources.StringLookup.ynjP2KCq8(28746),
				basePath + StringResources.StringLookup.ynjP2KCq8(28794),
				basePath + StringResources.StringLookup.ynjP2KCq8(28828),
				basePath + StringResources.StringLookup.ynjP2KCq8(28858),
				basePath + StringResources.StringLookup.ynjP2KCq8(28894),
				basePath + StringResources.StringLookup.ynjP2KCq8(28928),
				basePath + StringResources.StringLookup.ynjP2KCq8(28958),
				basePath + StringResources.StringLookup.ynjP2KCq8(28990),
				basePath + StringResources.StringLookup.ynjP2KCq8(29018),
				basePath + StringResources.StringLookup.ynjP2KCq8(29046),
				basePath + StringResources.StringLookup.ynjP2KCq8(29072),
				basePath + StringResources.StringLookup.ynjP2KCq8(29110),
				basePath + StringResources.StringLookup.ynjP2KCq8(29144),
				basePath + StringResources.StringLookup.ynjP2KCq8(29192),
				basePath + StringResources.StringLookup.ynjP2KCq8(29240),
				basePath + StringResources.StringLookup.ynjP2KCq8(29284),
				basePath + StringResources.StringLookup.ynjP2KCq8(29334),
				basePath + StringResources.StringLookup.ynjP2KCq8(29386),
				basePath + StringResources.StringLookup.ynjP2KCq8(29448),
				basePath + StringResources.StringLookup.ynjP2KCq8(29496),
				basePath + StringResources.StringLookup.ynjP2KCq8(29546),
				basePath + StringResources.StringLookup.ynjP2KCq8(29590),
				basePath + StringResources.StringLookup.ynjP2KCq8(29640),
				basePath + StringResources.StringLookup.ynjP2KCq8(29674),
				basePath + StringResources.StringLookup.ynjP2KCq8(29718),
				basePath + StringResources.StringLookup.ynjP2KCq8(29770),
				basePath + StringResources.StringLookup.ynjP2KCq8(29822),
				basePath + StringResources.StringLookup.ynjP2KCq8(29874),
				basePath + StringResources.StringLookup.ynjP2KCq8(29926),
				basePath + StringResources.StringLookup.ynjP2KCq8(29978),
				basePath + StringResources.StringLookup.ynjP2KCq8(30030),
				basePath + StringResources.StringLookup.ynjP2KCq8(30082),
				basePath + StringResources.StringLookup.ynjP2KCq8(30134),
				basePath + StringResources.StringLookup.ynjP2KCq8(30186),
				basePath + StringResources.StringLookup.ynjP2KCq8(30238),
				basePath + StringResources.StringLookup.ynjP2KCq8(30290)
			};
			try
			{
				// The loop does not stop at the first missing file, so the warning lists every
				// missing path, each preceded by the same lookup separator string.
				foreach (string file in array)
				{
					if (!Util.ExisteFichier(file))
					{
						missingFiles = missingFiles + StringResources.StringLookup.ynjP2KCq8(30342) + file;
						allFilesPresent = false;
					}
				}
				if (allFilesPresent)
				{
					// CalculVersion is reached only when all 51 files exist, and it receives the
					// paths in the order listed above.
					return ControlIntegrite.CalculVersion(array);
				}
				MessageBox.Show(StringResources.StringLookup.ynjP2KCq8(30348) + missingFiles, StringResources.StringLookup.ynjP2KCq8(30444), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return string.Empty;
			}
			catch
			{
				// Exceptions from ExisteFichier or CalculVersion end here. The caller sees only
				// the empty string, the same result as a missing file.
				MessageBox.Show(StringResources.StringLookup.ynjP2KCq8(30474), StringResources.StringLookup.ynjP2KCq8(30686), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return string.Empty;
			}
		}
	}
}
