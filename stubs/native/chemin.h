/* Shared by the native stand-ins: paths reach them in Windows form (backslashes, doubled
   separators); they are turned into local paths before a file is opened. */
#ifndef CHEMIN_H
#define CHEMIN_H

#include <stdlib.h>
#include <string.h>

/* Returns a new string: '\' becomes '/', and repeated separators collapse into one. */
static char *chemin_local(const char *chemin)
{
    char *local = malloc(strlen(chemin) + 1);
    char *fin = local;
    for (; *chemin; chemin++) {
        char c = *chemin == '\\' ? '/' : *chemin;
        if (c == '/' && fin > local && fin[-1] == '/')
            continue;
        *fin++ = c;
    }
    *fin = '\0';
    return local;
}

/* Opens the file at its local path; for reading, skips the UTF-8 byte-order mark that Mono's
   Encoding.Default writes. */
static FILE *ouvrir(const char *chemin, const char *mode)
{
    char *local = chemin_local(chemin);
    FILE *fichier = fopen(local, mode);
    free(local);
    if (fichier && mode[0] == 'r' && !(fgetc(fichier) == 0xEF && fgetc(fichier) == 0xBB && fgetc(fichier) == 0xBF))
        rewind(fichier);
    return fichier;
}

/* Removes the line end (LF or CRLF) in place. */
static void sans_fin_de_ligne(char *ligne)
{
    size_t n = strlen(ligne);
    while (n > 0 && (ligne[n - 1] == '\n' || ligne[n - 1] == '\r'))
        ligne[--n] = '\0';
}

#endif
