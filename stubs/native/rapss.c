/* Stand-in for librapss.dll, the RAPSS generator (an engine that would outgrow its callers).
   Plain stand-in: it writes nothing and returns 0. */
#include <stdint.h>

int32_t genere_rapss(const char *app, const char *date_debut, const char *date_fin, int32_t statut,
                     const char *finess, int32_t mois, int32_t annee)
{
    (void)app; (void)date_debut; (void)date_fin; (void)statut; (void)finess; (void)mois; (void)annee;
    return 0;
}
