/*
 * Prepares the working folders and the filtered RPSS file before the main processing.
 * LancerPreTraitement runs three steps in a fixed order and stops at the first one that returns
 * false: folder preparation, RPSS filtering, then TraiterEHPA.TraitementFinessEHPA. Folder
 * preparation must come first because it creates and empties the Wks folder, where
 * CreerFicRPSSFiltre writes its intermediate files. Apart from the returned reject count, results
 * pass between steps through static Moteur fields.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using App;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Metier.EHPA;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;
using QUATEVIA.API.PP.HAD.PAPRICA;
using QUATEVIA.API.PP.UTILS;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier
{
	public class PreTraitement
	{
		public static bool LancerPreTraitement()
		{
			if (!PreTraitement.PrepareDirectories())
			{
				return false;
			}
			if (!PreTraitement.FiltrerFichierRPSS())
			{
				return false;
			}
			if (!TraiterEHPA.TraitementFinessEHPA())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Creates each of the seven application folders that is missing, then deletes the files in
		/// six of them. Sauvegarde is created but never emptied, and Ehpa is emptied only when
		/// Moteur.BoolConvEHPAValidees is false.
		/// </summary>
		private static bool PrepareDirectories()
		{
			string text;
			try
			{
				if (!Directory.Exists(RepAppli.Ehpa))
				{
					Directory.CreateDirectory(RepAppli.Ehpa);
				}
				if (!Directory.Exists(RepAppli.Export))
				{
					Directory.CreateDirectory(RepAppli.Export);
				}
				if (!Directory.Exists(RepAppli.FichComp))
				{
					Directory.CreateDirectory(RepAppli.FichComp);
				}
				if (!Directory.Exists(RepAppli.Log))
				{
					Directory.CreateDirectory(RepAppli.Log);
				}
				if (!Directory.Exists(RepAppli.Rapss))
				{
					Directory.CreateDirectory(RepAppli.Rapss);
				}
				if (!Directory.Exists(RepAppli.Sauvegarde))
				{
					Directory.CreateDirectory(RepAppli.Sauvegarde);
				}
				if (!Directory.Exists(RepAppli.Wks))
				{
					Directory.CreateDirectory(RepAppli.Wks);
				}
				if (!Moteur.BoolConvEHPAValidees)
				{
					Utilite.Util.SupprimeFichiers(RepAppli.Ehpa);
				}
				Utilite.Util.SupprimeFichiers(RepAppli.Export);
				Utilite.Util.SupprimeFichiers(RepAppli.FichComp);
				Utilite.Util.SupprimeFichiers(RepAppli.Log);
				Utilite.Util.SupprimeFichiers(RepAppli.Rapss);
				Utilite.Util.SupprimeFichiers(RepAppli.Wks);
				return true;
			}
			catch (Exception ex)
			{
				// Any failure while creating or emptying a folder shows two lookup strings
				// followed by the exception message and returns false, which stops
				// LancerPreTraitement.
				text = StringResources.StringLookup.ynjP2KCq8(30758);
				text += StringResources.StringLookup.ynjP2KCq8(30894);
				text = text + Environment.NewLine + Environment.NewLine;
				text += ex.Message;
				MessageBox.Show(text, StringResources.StringLookup.ynjP2KCq8(31034), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
		}

		public static bool FiltrerFichierRPSS()
		{
			Suivi.Renseigne(StringResources.StringLookup.ynjP2KCq8(31114), Cursors.WaitCursor);
			long nbRejets = PreTraitement.CreerFicRPSSFiltre();
			// -1 means the coherence check read no line. The conventions entry is switched off and
			// a warning is shown, but execution then continues and the method returns true, since
			// -1 is not above zero.
			if (nbRejets == -1L)
			{
				Moteur.AfficherSaisieConventions = false;
				Suivi.Renseigne(StringResources.StringLookup.ynjP2KCq8(31182), Cursors.Default);
				MessageBox.Show(StringResources.StringLookup.ynjP2KCq8(31228), StringResources.StringLookup.ynjP2KCq8(31304), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			// When there are rejects, the rejects file in Wks is displayed and the user decides
			// whether to go on. Answering No returns false and halts pre-treatment.
			if (nbRejets > 0L)
			{
				Utilite.Util.Affiche(RepAppli.Wks + StringResources.StringLookup.ynjP2KCq8(31354));
				string text = StringResources.StringLookup.ynjP2KCq8(31404) + nbRejets + StringResources.StringLookup.ynjP2KCq8(31528);
				text += StringResources.StringLookup.ynjP2KCq8(31746);
				text = text + Environment.NewLine + Environment.NewLine + StringResources.StringLookup.ynjP2KCq8(31860);
				if (MessageBox.Show(text, StringResources.StringLookup.ynjP2KCq8(31962), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
				{
					Suivi.Renseigne(StringResources.StringLookup.ynjP2KCq8(32034), Cursors.Default);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Builds Moteur.FichierRPSSFiltre in four steps: split the input, run the coherence check
		/// on the split file, convert the checked file with any2ansi, then normalise the result
		/// into the final path. It returns -1 when the coherence check read nothing; otherwise it
		/// returns the rejects of both checks added together, for example 3 coherence rejects plus
		/// 2 split rejects gives 5. Exceptions are not handled here and reach the caller.
		/// </summary>
		public static long CreerFicRPSSFiltre()
		{
			long nbLus = 0L;
			long nbGardes = 0L;
			long nbRejetes = 0L;
			long nbHorsPeriode = 0L;
			long nbErrFormat = 0L;
			// These four counters receive the split statistics; only nbLignesRejetees is used
			// afterwards, in the returned total.
			int nbLignes;
			int nbLignesEcrites;
			int nbLignesRejetees;
			int nbLignesVides;
			Any2ansi any2ansi = new Any2ansi();
			CtlRPSS ctlRPSS = new CtlRPSS();
			string fichierControle = RepAppli.Wks + StringResources.StringLookup.ynjP2KCq8(32116);
			string fichierAnsi = RepAppli.Wks + StringResources.StringLookup.ynjP2KCq8(32148);
			string option;
			try
			{
				string fichierDecoupe = RepAppli.Wks + StringResources.StringLookup.ynjP2KCq8(32182);
				string fichierRejets = RepAppli.Wks + StringResources.StringLookup.ynjP2KCq8(32208);
				option = StringResources.StringLookup.ynjP2KCq8(32266);
				RpssFileSplitter.SplitFile(fichierDecoupe, fichierRejets, out nbLignes, out nbLignesEcrites, out nbLignesRejetees, out nbLignesVides);
				// The counters passed by reference are filled by the coherence check: nbLus is
				// tested for zero, nbRejetes is added to the total, and nbHorsPeriode and nbErrFormat
				// are stored as error counts.
				ctlRPSS.ctlCoherRPSS(fichierDecoupe, fichierControle, RepAppli.Wks + StringResources.StringLookup.ynjP2KCq8(32280), Moteur.ChaineNoFiness, option, Convert.ToInt32(Moteur.ChainePeriode), Convert.ToInt32(Moteur.ChaineAnnee), ref nbLus, ref nbGardes, ref nbRejetes, ref nbHorsPeriode, ref nbErrFormat);
				// These two counts are kept only on Moteur; the method's return value carries just
				// the reject total.
				Moteur.NbRPSSErrHorsPeriode = nbHorsPeriode;
				Moteur.NbRPSSErrFormat = nbErrFormat;
				any2ansi.any2ansi(fichierControle, fichierAnsi);
				Utilite.Util.MiseEnNormalisation(fichierAnsi, Moteur.FichierRPSSFiltre, StringResources.StringLookup.ynjP2KCq8(32330));
			}
			catch
			{
				throw;
			}
			if (nbLus == 0L)
			{
				return -1L;
			}
			return nbRejetes + nbLignesRejetees;
		}

		/// <summary>
		/// Copies a text file line by line, upper-casing each line with ToUpper, which follows the
		/// current culture. The target is overwritten rather than appended to, and both streams are
		/// closed in finally even after an error.
		/// </summary>
		private void ConvertFileToUpperCase(string sourcePath, string targetPath)
		{
			StreamReader streamReader = null;
			StreamWriter streamWriter = null;
			string text = string.Empty;
			try
			{
				streamReader = new StreamReader(sourcePath, Encoding.Default);
				streamWriter = new StreamWriter(targetPath, false, Encoding.Default);
				while ((text = streamReader.ReadLine()) != null)
				{
					streamWriter.WriteLine(text.ToUpper());
				}
			}
			catch (Exception ex)
			{
				throw new Exception(StringResources.StringLookup.ynjP2KCq8(32432), ex.InnerException);
			}
			finally
			{
				if (streamReader != null)
				{
					streamReader.Close();
					streamReader.Dispose();
				}
				if (streamWriter != null)
				{
					streamWriter.Close();
					streamWriter.Dispose();
				}
				text = null;
			}
		}
	}
}
