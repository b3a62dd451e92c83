/*
 * Builds text scripts for an external sort utility and runs each one through
 * AppelDllExternes.goTrific, treating any nonzero return as failure. Each public entry point
 * writes a script naming an input file, sort keys and an output layout, clears the old output,
 * then runs the sort. TrtAnoHosp and TriAnoPmsi chain two sorts: the second reads the first one's
 * output and routes flagged records to a separate file, whose 20-character keys are then used to
 * strip matching lines from a sorted file and are written to the step-1 log and error files.
 * TrtAnoHosp also checks, signature-splits and widens its input before sorting. Paths come from
 * shared static settings, so Wks\TRIEFIC.txt serves as the RPSS script and, in TrtAnoHosp, as both
 * the control output and the duplicates file.
 */
namespace Quatevia.Pmsi.Paprica.Tri
{
	using Quatevia.Pmsi.Paprica.Dgf.Metier;
	using static Quatevia.Pmsi.Paprica.Dgf.Metier.FicAppli;
	using Quatevia.Pmsi.Paprica.Dgf.Metier.Public;
	using Quatevia.Pmsi.Paprica.Dgf.Metier.Utilite;
	using QUATEVIA.API.PP.COMMUN.MAGIC;
	using System;
	using System.Collections;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// Holds only static members, so every call works through the shared settings and fixed work
	/// files rather than instance state.
	/// </summary>
	public class Trier
	{
		/// <summary>
		/// Native entry point trific of Trific.dll with the cdecl convention, taking a script path
		/// and giving back two counts through out parameters.
		/// </summary>
		[DllImport("Trific.dll", EntryPoint="trific", CallingConvention=CallingConvention.Cdecl)]
		private static extern int Trific(string fichierScript, out ulong nbLus, out ulong nbEcrits);

		/// <summary>
		/// Writes the RPSS sort script to Wks\TRIEFIC.txt and sorts Moteur.FichierRPSSFiltre into
		/// Moteur.FichierRPSSFiltreTrie, returning goTrific's code. The read and written counts are
		/// discarded. An exception while writing the script propagates out of this method, so the
		/// -1 initial value is never returned.
		/// </summary>
		public static int CreaFicRpssFiltreTrie()
		{
			ulong nbLus;
			ulong nbEcrits;
			int retour = -1;
			string fichierScript = RepAppli.Wks + "\\TRIEFIC.txt";

			CreaScriptTriRpss(fichierScript, Moteur.FichierRPSSFiltre, Moteur.FichierRPSSFiltreTrie);
			retour = AppelDllExternes.goTrific(fichierScript, out nbLus, out nbEcrits);
			return retour;
		}

		private static void CreaScriptTriRpss(string fichierScript, string fichierEntree, string fichierSortie)
		{
			FileStream flux = null;
			StreamWriter ecrivain = null;

			try
			{
				flux = new FileStream(fichierScript, FileMode.Create, FileAccess.ReadWrite);
				ecrivain = new StreamWriter(flux, Encoding.Default);
				// The old sorted output is removed before the script is written, so an earlier
				// run's result does not survive a failed sort.
				if (File.Exists(fichierSortie))
				{
					File.Delete(fichierSortie);
				}
				// Public establishments use a longer record layout: the third sort key sits at
				// column 135 instead of 152, and an extra output line is written for records
				// starting at 110.
				if (Moteur.ChaineStatut == StatutEtab.StatutPublic)
				{
					ecrivain.WriteLine("F " + fichierEntree + ",(A8,X9,A6,X135),HDR=(0)");
					// Each key is start column, length, type and order: 8 characters from column
					// 1, then 6 zoned-decimal digits from column 9, then 3 characters from column
					// 135, all ascending.
					ecrivain.WriteLine("S SORT FIELDS=(1,8,CH,A,9,6,ZD,A,135,3,CH,A) " + fichierSortie + ",SIZE=E30000000,WORK=2");
					ecrivain.WriteLine("O OUTFIL FNAMES=/\"INPUT\"/,HDR1=(\"FINFIL\"),FTOV,TRAN=ATOE");
					ecrivain.WriteLine("     STARTREC=1,OUTREC=(1,41,CRLF)");
					ecrivain.WriteLine("     NODETAIL,STARTREC=105,OUTREC=(1,156,CRLF)");
					ecrivain.WriteLine("     NODETAIL,STARTREC=110,OUTREC=(1,158,CRLF)");
				}
				else
				{
					ecrivain.WriteLine("F " + fichierEntree + ",(A8,X9,A6,X152),HDR=(0)");
					ecrivain.WriteLine("S SORT FIELDS=(1,8,CH,A,9,6,ZD,A,152,3,CH,A) " + fichierSortie + ",SIZE=E30000000,WORK=2");
					ecrivain.WriteLine("O OUTFIL FNAMES=/\"INPUT\"/,HDR1=(\"FINFIL\"),FTOV,TRAN=ATOE");
					ecrivain.WriteLine("     STARTREC=1,OUTREC=(1,41,CRLF)");
					ecrivain.WriteLine("     NODETAIL,STARTREC=105,OUTREC=(1,50,CRLF)");
				}
			}
			catch (Exception exception)
			{
				// Failures are shown to the user and thrown on, so the caller never runs the sort
				// on a partial or stale script.
				string text = "Une exception s'est produite lors de la création des filtres triés RPSS.";
				text = text + Environment.NewLine + Environment.NewLine;
				text = text + exception.Message;
				MessageBox.Show(text, MsgBoxAppli.MsgCapFileCreate, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				throw;
			}
			finally
			{
				// The writer is closed first so its buffered script text is flushed into the
				// stream before the stream itself is closed.
				if (ecrivain != null)
				{
					ecrivain.Close();
				}
				if (flux != null)
				{
					flux.Close();
				}
			}
		}

		/// <summary>
		/// Runs the ANO-HOSP chain in order: control, signature split, widening, normalization, a
		/// first sort, a second sort that isolates duplicates, then duplicate removal. Each step
		/// returns false at its first failure, and true comes back only when all succeed. An
		/// exception from either script-writing method is not caught here and propagates to the
		/// caller.
		/// </summary>
		public static bool TrtAnoHosp()
		{
			ulong nbLus1;
			ulong nbLus2;
			ulong nbEcrits1;
			ulong nbEcrits2;
			string fichierTemp = RepAppli.Wks + "\\TRIEFIC.txt";

			try
			{
				// The control step throws on the first flagged line, which stops the whole chain
				// before any file is converted.
				ControleAnoHosp(MoteurPublic.FichierAnoHospIni, fichierTemp);
			}
			catch
			{
				return false;
			}
			try
			{
				VerifCrcAnoHosp(MoteurPublic.FichierAnoHospIni, AnoHosp.FicAnoHospCRCVerif);
				ConvertirAnoHospFormat6(AnoHosp.FicAnoHospCRCVerif, AnoHosp.ficAnoFmt6);
				// The first sort reads ficAnoFmt6 + ".tmp", so the normalized text must be written
				// at that path.
				Util.MiseEnNormalisationANOHOSP(AnoHosp.ficAnoFmt6, AnoHosp.ficAnoFmt6 + ".tmp", string.Empty);
			}
			catch
			{
				return false;
			}
			// The first sort drops records whose 15 characters at column 28 match any of the
			// listed codes and keeps the first 49 characters of the rest.
			CreaScriptTriAnoHospNoAdmin(AnoHosp.FicSspTriAnoHospNoAdmin, AnoHosp.ficAnoFmt6 + ".tmp", AnoHosp.FicAnoHospTrieIntermediaire);
			if (AppelDllExternes.goTrific(AnoHosp.FicSspTriAnoHospNoAdmin, out nbLus1, out nbEcrits1) != 0)
			{
				return false;
			}
			// The second sort writes records with AR at column 28 and P1 at column 49 to
			// fichierTemp and omits them from FicAnoHospTrie.
			CreaScriptTriAnoHospDoublons(AnoHosp.FicSspTriAnoHospDoublons, AnoHosp.FicAnoHospTrieIntermediaire, AnoHosp.FicAnoHospTrie, fichierTemp);
			if (AppelDllExternes.goTrific(AnoHosp.FicSspTriAnoHospDoublons, out nbLus2, out nbEcrits2) != 0)
			{
				return false;
			}
			try
			{
				// The CRC-verified file and its .tmp copy are deleted only after both sorts
				// succeed; on an earlier failure they stay on disk.
				if (File.Exists(AnoHosp.FicAnoHospCRCVerif))
				{
					File.Delete(AnoHosp.FicAnoHospCRCVerif);
				}
				if (File.Exists(AnoHosp.FicAnoHospCRCVerif + ".tmp"))
				{
					File.Delete(AnoHosp.FicAnoHospCRCVerif + ".tmp");
				}
				TraiterDoublonsAnoHosp(AnoHosp.FicAnoHospTrie, fichierTemp);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Splits the input into lines that pass the signature check and rejects, then records each
		/// distinct rejected key in the step-1 log and error files. When nothing is rejected, no
		/// log or error entry is written.
		/// </summary>
		private static void VerifCrcAnoHosp(string fichierEntree, string fichierValide)
		{
			string fichierRejets = string.Empty;

			try
			{
				fichierRejets = RepAppli.Wks + "\\SORTIE.TXT";
				SeparerCrcAnoHosp(fichierEntree, fichierValide, fichierRejets);
				// Keys are the 20 characters from offset 40, so a rejected line of 60 or more
				// characters yields characters 40 through 59 as its key.
				ArrayList cles = LireCles(fichierRejets, 40);
				if (cles.Count > 0)
				{
					Util.CRCAnoHosp(Chainage.LogEtape1);
					Util.CRCAnoHospResLog(Chainage.LogEtape1, cles);
					Util.CRCAnoHosp(Chainage.ErrEtape1);
					Util.CRCAnoHospResErr(Chainage.ErrEtape1, cles);
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				// The rejects file is deleted whether or not the split and logging succeeded.
				if (File.Exists(fichierRejets))
				{
					File.Delete(fichierRejets);
				}
			}
		}

		/// <summary>
		/// Scans the input and fails on the first line carrying ET1 at offset 16 unless its 17
		/// characters at offset 20 equal the fixed value. That failure writes the message to
		/// fichierSortie, shows it, and throws.
		/// </summary>
		private static void ControleAnoHosp(string fichierEntree, string fichierSortie)
		{
			StreamReader lecteur = null;
			StreamWriter ecrivain = null;
			string ligne = string.Empty;
			string message = "Fichier Annuaire Sanitaire et Social vide";

			try
			{
				lecteur = new StreamReader(fichierEntree, Encoding.Default);
				ecrivain = new StreamWriter(fichierSortie, false, Encoding.Default);
				while ((ligne = lecteur.ReadLine()) != null)
				{
					// A line shorter than 19 characters, or an ET1 line shorter than 37, throws
					// ArgumentOutOfRangeException, which TrtAnoHosp also turns into false.
					if ((ligne.Substring(16, 3) == "ET1") && (ligne.Substring(20, 17) != "J000000000000000Z"))
					{
						ecrivain.WriteLine(message);
						MessageBox.Show(message, MsgBoxAppli.MsgCapErreur, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						throw new Exception(message);
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				if (lecteur != null)
				{
					lecteur.Close();
				}
				if (ecrivain != null)
				{
					ecrivain.Close();
				}
			}
		}

		/// <summary>
		/// Rewrites the verified file so that every kept line ends up 186 or 207 characters long,
		/// skipping lines that begin with ANOHOSP5.
		/// </summary>
		private static void ConvertirAnoHospFormat6(string fichierEntree, string fichierSortie)
		{
			StreamReader lecteur = null;
			StreamWriter ecrivain = null;
			string ligne = string.Empty;

			try
			{
				lecteur = new StreamReader(fichierEntree, Encoding.Default);
				ecrivain = new StreamWriter(fichierSortie, false, Encoding.Default);
				while ((ligne = lecteur.ReadLine()) != null)
				{
					// A line shorter than 8 characters throws here and ends the conversion.
					if (ligne.Substring(0, 8) != "ANOHOSP5")
					{
						// A 163-character line is widened to 207: 16 characters are inserted after
						// offset 16 and 10 after offset 76, and 18 spaces are appended. A line of 186
						// characters is copied as it is; lines of any other length are dropped silently.
						if (ligne.Length == 163)
						{
							ecrivain.WriteLine(ligne.Substring(0, 16) + "        00000000" + ligne.Substring(16, 60) + "0000000000" + ligne.Substring(76) + "".PadLeft(8) + "".PadLeft(10));
						}
						else if (ligne.Length == 186)
						{
							ecrivain.WriteLine(ligne);
						}
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				if (lecteur != null)
				{
					lecteur.Close();
				}
				if (ecrivain != null)
				{
					ecrivain.Close();
				}
			}
		}

		/// <summary>
		/// Sends each line to one of two files according to its signature; the output files are
		/// overwritten, not appended.
		/// </summary>
		private static void SeparerCrcAnoHosp(string fichierEntree, string fichierValide, string fichierRejets)
		{
			StreamReader lecteur = null;
			StreamWriter ecrivainValide = null;
			StreamWriter ecrivainRejets = null;
			string ligne = string.Empty;

			try
			{
				lecteur = new StreamReader(fichierEntree, Encoding.Default);
				ecrivainValide = new StreamWriter(fichierValide, false, Encoding.Default);
				ecrivainRejets = new StreamWriter(fichierRejets, false, Encoding.Default);
				while ((ligne = lecteur.ReadLine()) != null)
				{
					// The value MagicSign.MagicSign_8 returns for the text from offset 16 on is
					// compared with the 8 characters at offset 8; a mismatch marks the line as
					// rejected. A line shorter than 16 characters throws.
					if (MagicSign.MagicSign_8(ligne.Substring(16)) != ligne.Substring(8, 8))
					{
						ecrivainRejets.WriteLine(ligne);
					}
					else
					{
						ecrivainValide.WriteLine(ligne);
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				if (lecteur != null)
				{
					lecteur.Close();
				}
				if (ecrivainValide != null)
				{
					ecrivainValide.Close();
				}
				if (ecrivainRejets != null)
				{
					ecrivainRejets.Close();
				}
			}
		}

		/// <summary>
		/// Removes from the sorted file every line whose key at offset 40 appears in the duplicates
		/// file, then logs the distinct keys. Because removal matches on the key, all lines sharing
		/// a duplicate key are dropped, not just the extra copies.
		/// </summary>
		private static void TraiterDoublonsAnoHosp(string fichierTrie, string fichierDoublons)
		{
			try
			{
				ArrayList cles = LireCles(fichierDoublons, 40);
				// The rewrite runs even with an empty key list, leaving the file content
				// unchanged.
				SupprimerLignes(fichierTrie, cles, 40);
				if (cles.Count > 0)
				{
					Util.DoublonsAnoHosp(Chainage.LogEtape1);
					Util.DoublonsAnoHospResLog(Chainage.LogEtape1, cles);
					Util.DoublonsAnoHosp(Chainage.ErrEtape1);
					Util.DoublonsAnoHospResErr(Chainage.ErrEtape1, cles);
				}
			}
			catch (Exception exception)
			{
				throw exception;
			}
			finally
			{
				// The duplicates file is deleted whether or not removal succeeded.
				if (File.Exists(fichierDoublons))
				{
					File.Delete(fichierDoublons);
				}
			}
		}

		/// <summary>
		/// Copies every line of fichier whose 20 characters at position are not in cles into
		/// fichier + ".tmp". It then replaces the original with that copy.
		/// </summary>
		private static void SupprimerLignes(string fichier, ArrayList cles, int position)
		{
			StreamReader lecteur = null;
			StreamWriter ecrivain = null;
			string ligne = null;
			bool complet = false;

			try
			{
				lecteur = new StreamReader(fichier, Encoding.Default);
				// Any earlier .tmp file at this path is overwritten.
				ecrivain = new StreamWriter(fichier + ".tmp", false, Encoding.Default);
				while ((ligne = lecteur.ReadLine()) != null)
				{
					// Keys compare as exact 20-character strings; a line shorter than position +
					// 20 throws ArgumentOutOfRangeException, and the original file is kept.
					if (!cles.Contains(ligne.Substring(position, 20)))
					{
						ecrivain.WriteLine(ligne);
					}
				}
				complet = true;
			}
			catch
			{
				throw;
			}
			finally
			{
				if (lecteur != null)
				{
					lecteur.Close();
				}
				if (ecrivain != null)
				{
					ecrivain.Close();
				}
				// The original file is replaced by the filtered copy only when the whole file was
				// read. The .tmp copy is left in place.
				if (complet)
				{
					if (File.Exists(fichier))
					{
						File.Delete(fichier);
					}
					File.Copy(fichier + ".tmp", fichier);
					File.Delete(fichier + ".bak");
				}
			}
		}

		/// <summary>
		/// Returns the distinct 20-character keys found at position, in first-seen order. An empty
		/// file gives an empty list. Each Contains call scans the whole list, so the cost grows
		/// with the square of the number of distinct keys.
		/// </summary>
		private static ArrayList LireCles(string fichier, int position)
		{
			StreamReader lecteur = null;
			ArrayList cles = null;
			string ligne = string.Empty;
			string cle = string.Empty;

			try
			{
				cles = new ArrayList();
				lecteur = new StreamReader(fichier, Encoding.Default);
				while ((ligne = lecteur.ReadLine()) != null)
				{
					cle = ligne.Substring(position, 20);
					if (!cles.Contains(cle))
					{
						cles.Add(cle);
					}
				}
				return cles;
			}
			catch
			{
				throw;
			}
			finally
			{
				if (lecteur != null)
				{
					lecteur.Close();
				}
			}
		}

		/// <summary>
		/// Strips lines whose key at offset 22 appears in the duplicates file from fichierTrie,
		/// then writes the duplicate header to the error file and the four sort counts to the log
		/// file.
		/// </summary>
		private static void TraiterDoublonsAnoPmsi(string fichierTrie, string fichierDoublons, ulong nbLus1, ulong nbEcrits1, ulong nbLus2, ulong nbEcrits2)
		{
			try
			{
				// For this file the duplicate key is the 20 characters at offset 22.
				ArrayList cles = LireCles(fichierDoublons, 22);
				SupprimerLignes(fichierTrie, cles, 22);
				// This error-file entry is written even when no duplicate keys were found.
				Util.EcriDoubCleRss(Chainage.ErrEtape1);
				Util.NbEnrTtAnoPmsi(Chainage.LogEtape1, nbLus1, nbEcrits1, nbLus2, nbEcrits2);
				// When the second sort wrote no records, a no-result entry replaces the list of
				// duplicate keys in the error file.
				if (nbEcrits2 == 0L)
				{
					Util.ResPafichierErreur(Chainage.ErrEtape1);
				}
				else
				{
					Util.DoublonsNumSejAnoPmsi(Chainage.ErrEtape1, cles);
				}
			}
			catch (Exception exception)
			{
				throw exception;
			}
			finally
			{
				if (File.Exists(fichierDoublons))
				{
					File.Delete(fichierDoublons);
				}
			}
		}

		/// <summary>
		/// Writes the first ANO-HOSP sort script. A failure shows a message asking the user to save
		/// and close, then rethrows.
		/// </summary>
		private static void CreaScriptTriAnoHospNoAdmin(string fichierScript, string fichierEntree, string fichierSortie)
		{
			FileStream flux = null;
			StreamWriter ecrivain = null;

			try
			{
				flux = new FileStream(fichierScript, FileMode.Create, FileAccess.ReadWrite);
				ecrivain = new StreamWriter(flux, Encoding.Default);
				Util.Suppr(fichierSortie);
				ecrivain.WriteLine("F " + fichierEntree + ",(A8,X9,A6,A2),HDR=(0)");
				ecrivain.WriteLine("S SORT FIELDS=(1,8,CH,A,9,6,ZD,A,22,20,CH,A) " + fichierSortie + ",SIZE=E30000000,WORK=2");
				ecrivain.WriteLine("O OUTFIL FNAMES=/\"INPUT\"/,HDR1=(\"FINFIL\"),FTOV,TRAN=ATOE");
				// Each code is padded with spaces to 15 characters so it compares against the
				// whole field at column 28.
				ecrivain.WriteLine("     OMIT COND=(28,15,CH,EQ,C'AR            ',OR,28,15,CH,EQ,C'AS            ',OR,28,15,CH,EQ,C'VP            ',OR,28,15,CH,EQ,C'AP            ',OR,28,15,CH,EQ,C'APEI          ',OR,28,15,CH,EQ,C'FO            ',OR,28,15,CH,EQ,C'PH            ',OR,28,15,CH,EQ,C'PMJBN         ')");
				ecrivain.WriteLine("     OUTREC=(1,49,CRLF)");
			}
			catch (Exception exception)
			{
				string text = "Une exception s'est produite lors du tri du fichier CDS" + Environment.NewLine + "Vous devez tout d'abord sauvegarder les documents en cours puis fermer l'application.";
				text = text + Environment.NewLine + Environment.NewLine;
				text = text + exception.Message;
				MessageBox.Show(text, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				throw;
			}
			finally
			{
				if (flux != null)
				{
					ecrivain.Close();
				}
				if (ecrivain != null)
				{
					flux.Close();
				}
			}
		}

		/// <summary>
		/// Writes the second ANO-HOSP sort script, which produces the sorted file plus a separate
		/// duplicates file. The sort keys match the first script's, so the order set by the first
		/// pass is kept.
		/// </summary>
		private static void CreaScriptTriAnoHospDoublons(string fichierScript, string fichierEntree, string fichierSortie, string fichierDoublons)
		{
			FileStream flux = null;
			StreamWriter ecrivain = null;

			try
			{
				flux = new FileStream(fichierScript, FileMode.Create, FileAccess.ReadWrite);
				ecrivain = new StreamWriter(flux, Encoding.Default);
				Util.Suppr(fichierSortie);
				ecrivain.WriteLine("F " + fichierEntree + ",(A8,X9,A6,A2),HDR=(0)");
				ecrivain.WriteLine("S SORT FIELDS=(1,8,CH,A,9,6,ZD,A,22,20,CH,A) " + fichierSortie + ",SIZE=E30000000,WORK=2");
				ecrivain.WriteLine("O OUTFIL FNAMES=/\"INPUT\"/,HDR1=(\"FINFIL\"),FTOV,TRAN=ATOE");
				// Records matching AR at column 28 and P1 at column 49 are written here, and the
				// closing OMIT line keeps the same records out of the main output.
				ecrivain.WriteLine("     OUTFIL FNAMES=/" + fichierDoublons + "/,INCLUDE=(28,2,CH,EQ,C'AR',AND,49,2,CH,EQ,C'P1')");
				ecrivain.WriteLine("     OUTREC=(1,49,CRLF)");
				ecrivain.WriteLine("     OMIT COND=(28,2,CH,EQ,C'AR',AND,49,2,CH,EQ,C'P1');");
			}
			catch
			{
				MessageBox.Show("Une exception s'est produite lors du tri du fichier CDS de création des doublons." + Environment.NewLine + "Vous devez tout d'abord sauvegarder les documents en cours puis fermer l'application.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				throw;
			}
			finally
			{
				if (ecrivain != null)
				{
					ecrivain.Close();
				}
				if (flux != null)
				{
					flux.Close();
				}
			}
		}

		/// <summary>
		/// Normalizes the HOSP-PMSI file and sorts it, returning false if normalization throws or
		/// the sort returns nonzero. An exception while writing the script propagates.
		/// </summary>
		public static bool TrtHospPmsi()
		{
			if (!MoteurPublic.BoolHospPmsi)
			{
				// When no HOSP-PMSI file was chosen, the shared setting is pointed at
				// Wks\SORTIE.TMP, and later readers of MoteurPublic.FichierHospPmsi see that path
				// too.
				MoteurPublic.FichierHospPmsi = RepAppli.Wks + "\\SORTIE.TMP";
			}
			try
			{
				Util.MiseEnNormalisationHPP(MoteurPublic.FichierHospPmsi, HospPmsi.FicHospPmsiNorm, ".TMP");
			}
			catch
			{
				return false;
			}
			CreaScriptTriHospPmsi(HospPmsi.FicSspTriHospPmsi, HospPmsi.FicHospPmsiNorm, HospPmsi.FicHospPmsiTrie);
			ulong nbLus;
			ulong nbEcrits;
			if (AppelDllExternes.goTrific(HospPmsi.FicSspTriHospPmsi, out nbLus, out nbEcrits) != 0)
			{
				return false;
			}
			return true;
		}

		private static void CreaScriptTriHospPmsi(string fichierScript, string fichierEntree, string fichierSortie)
		{
			FileStream flux = null;
			StreamWriter ecrivain = null;

			try
			{
				flux = new FileStream(fichierScript, FileMode.Create, FileAccess.ReadWrite);
				ecrivain = new StreamWriter(flux, Encoding.Default);
				File.Delete(fichierSortie);
				ecrivain.WriteLine("F " + fichierEntree + ",(A2,X7,A5,A3,A20),HDR=(0)");
				// Sorts ascending on 5 characters at column 10, 3 at column 15, then 20 at column
				// 18.
				ecrivain.WriteLine("S SORT FIELDS=(10,5,CH,A,15,3,CH,A,18,20,CH,A) " + fichierSortie + ",SIZE=E30000000,WORK=2");
				ecrivain.WriteLine("O OUTFIL FNAMES=/\"INPUT\"/,HDR1=(\"FINFIL\"),FTOV,TRAN=ATOE");
				ecrivain.WriteLine("     OUTREC=(1,28,45,49,CRLF)");
				ecrivain.WriteLine("     NODETAIL");
			}
			catch (Exception exception)
			{
				string text = "Une exception s'est produite lors du tri du fichier CDS." + exception.Message;
				MessageBox.Show(text, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				throw;
			}
			finally
			{
				if (ecrivain != null)
				{
					ecrivain.Close();
				}
				if (flux != null)
				{
					flux.Close();
				}
			}
		}

		/// <summary>
		/// Runs two sorts on Chainage.FicAnoPmsi, then removes duplicate keys and logs the counts
		/// of both passes. It returns false on a nonzero sort code or a failure in duplicate
		/// handling, while script-writing exceptions propagate.
		/// </summary>
		public static bool TriAnoPmsi(string fichierLog, string fichierErr)
		{
			Util.TriAnoPmsi(fichierLog);
			Util.TriAnoPmsi(fichierErr);
			CreaScriptTriAnoPmsi(AnoPmsi.FicSspTriHospPmsi1, Chainage.FicAnoPmsi, AnoPmsi.FicAnoPmsiTrieIntermediaire);
			ulong nbLus1;
			ulong nbLus2;
			ulong nbEcrits1;
			if (AppelDllExternes.goTrific(AnoPmsi.FicSspTriHospPmsi1, out nbLus1, out nbEcrits1) != 0)
			{
				return false;
			}
			// Both passes write to the same script path; FileMode.Create truncates it, so the
			// first script is gone once this runs.
			CreaScriptTriAnoPmsiDoublons(AnoPmsi.FicSspTriHospPmsi1, AnoPmsi.FicAnoPmsiTrieIntermediaire, AnoPmsi.FicAnoPmsiTrie, AnoPmsi.FicErrNumSejDbl);
			ulong nbEcrits2;
			if (AppelDllExternes.goTrific(AnoPmsi.FicSspTriHospPmsi1, out nbLus2, out nbEcrits2) != 0)
			{
				return false;
			}
			try
			{
				// The read and written counts of both sorts are passed on for the log, and the
				// second pass's written count decides which error entry is made.
				TraiterDoublonsAnoPmsi(AnoPmsi.FicAnoPmsiTrieIntermediaire, AnoPmsi.FicErrNumSejDbl, nbLus1, nbEcrits1, nbLus2, nbEcrits2);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The script file is opened before the try block, so a failure to open it reaches the
		/// caller without the message box.
		/// </summary>
		private static void CreaScriptTriAnoPmsi(string fichierScript, string fichierEntree, string fichierSortie)
		{
			FileStream flux = null;
			StreamWriter ecrivain = null;
			flux = new FileStream(fichierScript, FileMode.Create, FileAccess.ReadWrite);
			ecrivain = new StreamWriter(flux, Encoding.Default);
			try
			{
				File.Delete(fichierSortie);
				ecrivain.WriteLine("F " + fichierEntree + ",(A1,C10,A8,A6,X68),HDR=(0)");
				// Sorts ascending on zoned-decimal fields: 15 digits at column 12, 8 at column 11,
				// 6 at column 1, then 1 at column 8.
				ecrivain.WriteLine("S SORT FIELDS=(12,15,ZD,A,11,8,ZD,A,1,6,ZD,A,8,1,ZD,A) " + fichierSortie + ",SIZE=E30000000,WORK=2");
				ecrivain.WriteLine("O OUTFIL FNAMES=/\"INPUT\"/,HDR1=(\"FINFIL\"),FTOV,TRAN=ATOE");
				ecrivain.WriteLine("     OUTREC=(1,35,10,51X,CRLF)");
				ecrivain.WriteLine("     NODETAIL");
			}
			catch (Exception exception)
			{
				string text = "Une exception s'est produite lors du tri du fichier CDS de l'étape 2." + exception.Message;
				MessageBox.Show(text, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				throw;
			}
			finally
			{
				if (ecrivain != null)
				{
					ecrivain.Close();
				}
				if (flux != null)
				{
					flux.Close();
				}
			}
		}

		/// <summary>
		/// Writes the second ANO-PMSI script, routing matching records to fichierDoublons. As in
		/// the first script, opening the file happens outside the try block.
		/// </summary>
		private static void CreaScriptTriAnoPmsiDoublons(string fichierScript, string fichierEntree, string fichierSortie, string fichierDoublons)
		{
			FileStream flux = null;
			StreamWriter ecrivain = null;
			flux = new FileStream(fichierScript, FileMode.Create, FileAccess.ReadWrite);
			ecrivain = new StreamWriter(flux, Encoding.Default);
			try
			{
				Util.Suppr(fichierSortie);
				ecrivain.WriteLine("F " + fichierEntree + ",(A8,X9,A6,X16),HDR=(0)");
				ecrivain.WriteLine("S SORT FIELDS=(1,8,CH,A,9,6,ZD,A,16,22,CH,A) " + fichierSortie + ",SIZE=E30000000,WORK=2");
				ecrivain.WriteLine("O OUTFIL FNAMES=/\"INPUT\"/,HDR1=(\"FINFIL\"),FTOV,TRAN=ATOE");
				// Records with ET at column 49, FINHP at column 53 and spaces at columns 50 and 51
				// go to the duplicates file. The OMIT line keeps them out of the sorted output.
				ecrivain.WriteLine("     OUTFIL FNAMES=/" + fichierDoublons + "/,INCLUDE=(49,2,CH,EQ,C'ET',AND,53,5,CH,EQ,C'FINHP',AND,50,1,CH,EQ,C' ',AND,51,1,CH,EQ,C' ')");
				ecrivain.WriteLine("     OUTREC=(1,91,CRLF)");
				ecrivain.WriteLine("     OMIT COND=(49,2,CH,EQ,C'ET',AND,53,5,CH,EQ,C'FINHP',AND,50,1,CH,EQ,C' ',AND,51,1,CH,EQ,C' ');");
			}
			catch
			{
				string text = "Une exception s'est produite lors du tri du fichier CDS de création des doublons." + Environment.NewLine + "Vous devez tout d'abord sauvegarder les documents en cours puis fermer l'application.";
				MessageBox.Show(text, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				throw;
			}
			finally
			{
				if (ecrivain != null)
				{
					ecrivain.Close();
				}
				if (flux != null)
				{
					flux.Close();
				}
			}
		}
	}
}
