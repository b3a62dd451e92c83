using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AnonymousCounting
{
	/// <summary>
	/// Counts the distinct anonymous numbers in the anonymous file and stores the total for later
	/// steps.
	/// </summary>
	internal class AnonymousNumberCounter
	{
		public static bool CountDistinctAnonymousNumbers()
		{
			Hashtable hashtable = null;
			string text;
			int num;
			string text3;
			string text5;
			try
			{
				hashtable = new Hashtable();
				using (StreamReader streamReader = new StreamReader(Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.FichierAno, Encoding.Default))
				{
					num = 0;
					while ((text = streamReader.ReadLine()) != null)
					{
						num++;
						// The key is the 17 characters starting at position 40; a shorter line
						// throws and the whole count fails.
						text3 = text.Substring(40, 17);
						if (!hashtable.ContainsKey(text3))
						{
							// The first line number for each key is stored, but only the number of
							// keys is used.
							hashtable.Add(text3, num);
						}
					}
				}
				Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.EntierNbNumAnoDistincts = hashtable.Keys.Count;
				return true;
			}
			catch (Exception ex)
			{
				text5 = StringResources.StringLookup.ynjP2KCq8(32596);
				text5 = text5 + Environment.NewLine + Environment.NewLine + ex.Message;
				MessageBox.Show(text5, StringResources.StringLookup.ynjP2KCq8(32800), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
		}
	}
}
