/* Stand-in for the two profile functions of kernel32 that Ini.IniFile calls, on a plain INI file
   ("[section]" lines, "key=value" lines; section and key names compared without case). */
#include <stdint.h>
#include <stdio.h>
#include <strings.h>
#include "chemin.h"

typedef struct { char **lignes; int nb; } Fichier;

static void lire(const char *chemin, Fichier *f)
{
    char *ligne = NULL;
    size_t taille = 0;
    FILE *in = ouvrir(chemin, "r");
    f->lignes = NULL;
    f->nb = 0;
    if (!in)
        return;
    while (getline(&ligne, &taille, in) != -1) {
        sans_fin_de_ligne(ligne);
        f->lignes = realloc(f->lignes, (f->nb + 1) * sizeof(char *));
        f->lignes[f->nb++] = strdup(ligne);
    }
    free(ligne);
    fclose(in);
}

static void liberer(Fichier *f)
{
    int i;
    for (i = 0; i < f->nb; i++)
        free(f->lignes[i]);
    free(f->lignes);
}

static int est_section(const char *ligne, const char *section)
{
    size_t n = strlen(section);
    return ligne[0] == '[' && strncasecmp(ligne + 1, section, n) == 0 && ligne[n + 1] == ']';
}

static int est_cle(const char *ligne, const char *cle)
{
    size_t n = strlen(cle);
    return strncasecmp(ligne, cle, n) == 0 && ligne[n] == '=';
}

/* Finds the section's line and the key's line in it (-1 when absent); *fin is the index after
   the section's last line. */
static void chercher(Fichier *f, const char *section, const char *cle, int *i_section, int *i_cle, int *fin)
{
    int i;
    *i_section = *i_cle = -1;
    *fin = f->nb;
    for (i = 0; i < f->nb; i++) {
        if (*i_section < 0) {
            if (est_section(f->lignes[i], section))
                *i_section = i;
        } else if (f->lignes[i][0] == '[') {
            *fin = i;
            break;
        } else if (*i_cle < 0 && est_cle(f->lignes[i], cle)) {
            *i_cle = i;
        }
    }
}

int32_t GetPrivateProfileString(const char *section, const char *cle, const char *defaut, char *tampon, int32_t taille, const char *chemin)
{
    Fichier f;
    int i_section, i_cle, fin;
    const char *valeur = defaut ? defaut : "";
    size_t n;
    lire(chemin, &f);
    chercher(&f, section, cle, &i_section, &i_cle, &fin);
    if (i_cle >= 0)
        valeur = strchr(f.lignes[i_cle], '=') + 1;
    n = strlen(valeur);
    if (taille <= 0) {
        liberer(&f);
        return 0;
    }
    if (n > (size_t)taille - 1)
        n = (size_t)taille - 1;
    memcpy(tampon, valeur, n);
    tampon[n] = '\0';
    liberer(&f);
    return (int32_t)n;
}

int64_t WritePrivateProfileString(const char *section, const char *cle, const char *valeur, const char *chemin)
{
    Fichier f;
    int i_section, i_cle, fin, i;
    char *nouvelle = malloc(strlen(cle) + strlen(valeur ? valeur : "") + 2);
    FILE *out;
    sprintf(nouvelle, "%s=%s", cle, valeur ? valeur : "");
    lire(chemin, &f);
    chercher(&f, section, cle, &i_section, &i_cle, &fin);
    if (!(out = ouvrir(chemin, "w"))) {
        free(nouvelle);
        liberer(&f);
        return 0;
    }
    for (i = 0; i < f.nb; i++) {
        if (i == fin && i_cle < 0 && i_section >= 0)
            fprintf(out, "%s\r\n", nouvelle);
        fprintf(out, "%s\r\n", i == i_cle ? nouvelle : f.lignes[i]);
    }
    if (i_section < 0)
        fprintf(out, "[%s]\r\n", section);
    if (i_cle < 0 && (i_section < 0 || fin == f.nb))
        fprintf(out, "%s\r\n", nouvelle);
    free(nouvelle);
    liberer(&f);
    return fclose(out) == 0;
}
