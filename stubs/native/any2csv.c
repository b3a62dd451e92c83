/* Stand-in for any2csv.dll: turns a fixed-width file into CSV. The format file holds one field a
   line, NAME;START;LENGTH (START from 1); the CSV has the names on its first line, then one line
   per non-blank input line, each field cut out and trimmed, ";" between fields. */
#include <stdint.h>
#include <stdio.h>
#include "chemin.h"

#define MAX_CHAMPS 64

int32_t any2csv(const char *entree, const char *nom_sortie, const char *repertoire, const char *format)
{
    char *noms[MAX_CHAMPS];
    int debuts[MAX_CHAMPS], longueurs[MAX_CHAMPS], nb = 0, i;
    char *ligne = NULL, *chemin_sortie;
    size_t taille = 0;
    FILE *fmt, *in, *out;

    if (!(fmt = ouvrir(format, "r")))
        return 1;
    while (nb < MAX_CHAMPS && getline(&ligne, &taille, fmt) != -1) {
        char nom[256];
        sans_fin_de_ligne(ligne);
        if (sscanf(ligne, "%255[^;];%d;%d", nom, &debuts[nb], &longueurs[nb]) == 3)
            noms[nb++] = strdup(nom);
    }
    fclose(fmt);

    chemin_sortie = malloc(strlen(repertoire) + strlen(nom_sortie) + 1);
    strcat(strcpy(chemin_sortie, repertoire), nom_sortie);
    in = ouvrir(entree, "r");
    out = ouvrir(chemin_sortie, "w");
    free(chemin_sortie);
    if (!in || !out) {
        if (in) fclose(in);
        if (out) fclose(out);
        return 2;
    }

    for (i = 0; i < nb; i++)
        fprintf(out, "%s%s", i ? ";" : "", noms[i]);
    fputs("\r\n", out);
    while (getline(&ligne, &taille, in) != -1) {
        int longueur_ligne;
        sans_fin_de_ligne(ligne);
        if (ligne[strspn(ligne, " \t")] == '\0')
            continue;
        longueur_ligne = (int)strlen(ligne);
        for (i = 0; i < nb; i++) {
            int debut = debuts[i] - 1, fin = debut + longueurs[i];
            if (fin > longueur_ligne) fin = longueur_ligne;
            while (debut < fin && ligne[debut] == ' ') debut++;
            while (fin > debut && ligne[fin - 1] == ' ') fin--;
            fprintf(out, "%s%.*s", i ? ";" : "", fin > debut ? fin - debut : 0, fin > debut ? ligne + debut : "");
        }
        fputs("\r\n", out);
    }
    free(ligne);
    for (i = 0; i < nb; i++)
        free(noms[i]);
    fclose(in);
    return fclose(out) == 0 ? 0 : 3;
}
