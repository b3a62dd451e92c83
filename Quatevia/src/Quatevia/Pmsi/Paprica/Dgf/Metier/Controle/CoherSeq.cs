/*
 * Runs a control from the QUATEVIA.API.PP.HAD library. Controler reads the establishment status,
 * file paths, FINESS number, period and year from static members of Moteur, sets them on a control
 * object and calls its Process method. Moteur must therefore be filled in before Controler is
 * called. Any failure is rethrown as a new exception whose message names the library.
 */
using System;
using Quatevia.Pmsi.Paprica.Dgf.Metier.Controle;
using Quatevia.Pmsi.Paprica.Dgf.Metier;
using QUATEVIA.API.PP.HAD;

namespace Quatevia.Pmsi.Paprica.Dgf.Metier.Controle
{
    public class CoherSeq
    {
        public static void Controler()
        {

            QUATEVIA.API.PP.HAD.IHadCtl ctl = null;

            try
            {

                // The status decides only which control class is created; both branches then
                // receive the same five file paths from Moteur.
                switch (Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.ChaineStatut)
                {
                    case Quatevia.Pmsi.Paprica.Dgf.Metier.StatutEtab.StatutPublic:
                        {
                            ctl = new QUATEVIA.API.PP.HAD.CtlHadExDg();
                            /// Dossier RPSS epuré au format RPSS 2011 traité
                            ctl.RapssFile = Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.FichierRAPSS;
                            ctl.TraFile = Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.FichierTRA;
                            ctl.AnoFile = Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.FichierAno;
                            ctl.LegFile = Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.FichierLEGTmp;
                            ctl.ResultFile = Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.FichierLEG;

                        }
                        break;
                    case Quatevia.Pmsi.Paprica.Dgf.Metier.StatutEtab.StatutPrive:
                        {
                            ctl = new QUATEVIA.API.PP.HAD.CtlHadExOqn();
                            /// Dossier RPSS epuré au format RPSS 2011 traité
                            ctl.RapssFile = Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.FichierRAPSS;
                            ctl.TraFile = Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.FichierTRA;
                            ctl.AnoFile = Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.FichierAno;
                            ctl.LegFile = Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.FichierLEGTmp;
                            ctl.ResultFile = Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.FichierLEG;

                        }
                        break;
                    // Any status other than public or private stops here before a control object
                    // exists. The catch below rewraps this message with a null inner exception.
                    default:
                        throw new Exception("StatutEtab invalid");
                }

                ctl.Finess = Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.ChaineNoFiness;
                // If the period or year text is not a whole number, Convert.ToInt32 throws and the
                // catch below rewraps that error.
                ctl.Period = Convert.ToInt32(Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.ChainePeriode);
                ctl.Year = Convert.ToInt32(Quatevia.Pmsi.Paprica.Dgf.Metier.Moteur.ChaineAnnee);

                // Process runs only after the files, FINESS, period and year have all been set
                // above.
                ctl.Process();

            }
            catch (Exception er)
            {
                // Only the message and the inner exception are kept, so the stack trace of the
                // caught exception is lost and the library name is prefixed, e.g.
                // "[QUATEVIA.API.PP.HAD.CtlHad]" then the message on the next line.
                throw new Exception("[QUATEVIA.API.PP.HAD.CtlHad] " + Environment.NewLine + er.Message, er.InnerException);
            }
            finally
            {
                if (ctl != null) ctl = null;
            }
        }
    }
}
