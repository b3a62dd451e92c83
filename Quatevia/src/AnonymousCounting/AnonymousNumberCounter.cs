/*
 * Counts how many distinct anonymous numbers appear in the file at Moteur.FichierAno and stores
 * that count in Moteur.EntierNbNumAnoDistincts. It returns true on success, or shows an error box
 * and returns false on any failure.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AnonymousCounting
{
	internal class AnonymousNumberCounter
	{
		public static bool CountDistinctAnonymousNumbers()
		{
			Hashtable hashtable = null;
			string ligne;
			int numLigne;
			string numAnonyme;
			string message;
			try
			{
				hashtable = new Hashtable();
				using (StreamReader streamReader = new StreamReader(Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.FichierAno, Encoding.Default))
				{
					numLigne = 0;
					while ((ligne = streamReader.ReadLine()) != null)
					{
						numLigne++;
						// The key is the 17 characters starting at index 40. A line shorter than
						// 57 characters makes Substring throw, which aborts the whole count.
						numAnonyme = ligne.Substring(40, 17);
						if (!hashtable.ContainsKey(numAnonyme))
						{
							hashtable.Add(numAnonyme, numLigne);
						}
					}
				}
				Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.EntierNbNumAnoDistincts = hashtable.Keys.Count;
				return true;
			}
			catch (Exception ex)
			{
				message = StringResources.StringLookup.ynjP2KCq8(32596);
				message = message + Environment.NewLine + Environment.NewLine + ex.Message;
				MessageBox.Show(message, StringResources.StringLookup.ynjP2KCq8(32800), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
		}
	}
}
