/* Stand-in for Trific.dll, the sort engine. It reads the sort script that Trier writes:
     F <input>,(...)                              the input file
     S SORT FIELDS=(p,l,CH|ZD,A|D,...) <output>,SIZE=...   the keys (ZD compared as numbers) and the output
     OMIT COND=(p,l,CH,EQ,C'text',AND|OR,...)     records left out of the output
     OUTFIL FNAMES=/<file>/,INCLUDE=(...)         records also written to that file
   Every other line and option is ignored. Records are written whole, one a line with CRLF, in a
   stable sort. Returns 0, 1 when the script can't be read, 2 for the input, 3 for an output. */
#include <stdint.h>
#include <stdio.h>
#include "chemin.h"

#define MAX_CLES 16
#define MAX_CONDITIONS 32

typedef struct { int pos, len, zd, desc; } Cle;
typedef struct { int pos, len, et; char *texte; } Condition;
typedef struct { Condition c[MAX_CONDITIONS]; int nb; } Filtre;
typedef struct { char *texte; size_t rang; } Enregistrement;

static Cle cles[MAX_CLES];
static int nb_cles;

/* The field at 1-based position pos, padded with blanks to len. */
static void champ(const char *texte, int pos, int len, char *cible)
{
    int n = (int)strlen(texte), i;
    for (i = 0; i < len; i++)
        cible[i] = pos - 1 + i < n ? texte[pos - 1 + i] : ' ';
    cible[len] = '\0';
}

static long long nombre(const char *champ)
{
    long long valeur = 0;
    for (; *champ; champ++)
        if (*champ >= '0' && *champ <= '9')
            valeur = valeur * 10 + (*champ - '0');
    return valeur;
}

static int comparer(const void *a, const void *b)
{
    const Enregistrement *x = a, *y = b;
    int i, r;
    for (i = 0; i < nb_cles; i++) {
        char *cx = malloc(cles[i].len + 1), *cy = malloc(cles[i].len + 1);
        champ(x->texte, cles[i].pos, cles[i].len, cx);
        champ(y->texte, cles[i].pos, cles[i].len, cy);
        if (cles[i].zd) {
            long long nx = nombre(cx), ny = nombre(cy);
            r = nx < ny ? -1 : nx > ny;
        } else {
            r = strcmp(cx, cy);
        }
        free(cx);
        free(cy);
        if (r)
            return cles[i].desc ? -r : r;
    }
    return x->rang < y->rang ? -1 : x->rang > y->rang;
}

/* Reads "p,l,CH,EQ,C'text',AND|OR,...)" into the filter; returns 0 when it doesn't parse. */
static int lire_conditions(const char *p, Filtre *f)
{
    int et = 0;
    for (f->nb = 0; f->nb < MAX_CONDITIONS;) {
        Condition *c = &f->c[f->nb];
        const char *fin;
        if (sscanf(p, "%d,%d", &c->pos, &c->len) != 2 || !(p = strstr(p, "C'")) || !(fin = strchr(p + 2, '\'')))
            return 0;
        c->texte = strndup(p + 2, fin - p - 2);
        c->et = et;
        f->nb++;
        p = fin + 1;
        if (*p != ',' || !strchr(p + 1, ','))
            break;
        et = strncmp(p + 1, "AND", 3) == 0;
        p = strchr(p + 1, ',') + 1;
    }
    return 1;
}

static int vrai(const Condition *c, const char *texte)
{
    char *valeur = malloc(c->len + 1), *attendu = malloc(c->len + 1);
    int egal;
    champ(texte, c->pos, c->len, valeur);
    champ(c->texte, 1, c->len, attendu);
    egal = strcmp(valeur, attendu) == 0;
    free(valeur);
    free(attendu);
    return egal;
}

/* AND binds before OR. */
static int retenu(const Filtre *f, const char *texte)
{
    int i, resultat = 0, groupe = 1;
    for (i = 0; i < f->nb; i++) {
        if (i > 0 && !f->c[i].et) {
            resultat |= groupe;
            groupe = 1;
        }
        groupe = groupe && vrai(&f->c[i], texte);
    }
    return resultat | groupe;
}

int32_t trific(const char *script, uint64_t *nb_lus, uint64_t *nb_ecrits)
{
    char *ligne = NULL, *entree = NULL, *sortie = NULL, *outfil = NULL;
    size_t taille = 0, nb = 0, i;
    Filtre omit = { .nb = 0 }, include = { .nb = 0 };
    Enregistrement *enregistrements = NULL;
    FILE *in, *out, *out2 = NULL;

    *nb_lus = *nb_ecrits = 0;
    nb_cles = 0;
    if (!(in = ouvrir(script, "r")))
        return 1;
    while (getline(&ligne, &taille, in) != -1) {
        char *s = ligne + strspn(ligne, " \t"), *p, *fin;
        sans_fin_de_ligne(s);
        if (strncmp(s, "F ", 2) == 0 && (fin = strstr(s, ",("))) {
            entree = strndup(s + 2, fin - s - 2);
        } else if (strncmp(s, "S SORT FIELDS=(", 15) == 0 && (fin = strchr(s, ')'))) {
            char type[3], ordre;
            for (p = s + 15; nb_cles < MAX_CLES && p < fin; nb_cles++) {
                if (sscanf(p, "%d,%d,%2[A-Z],%c", &cles[nb_cles].pos, &cles[nb_cles].len, type, &ordre) != 4)
                    break;
                cles[nb_cles].zd = strcmp(type, "ZD") == 0;
                cles[nb_cles].desc = ordre == 'D';
                for (i = 0; i < 4 && p; i++)
                    p = strchr(p, ',') ? strchr(p, ',') + 1 : fin;
            }
            p = fin + 1 + strspn(fin + 1, " ");
            sortie = strstr(p, ",SIZE=") ? strndup(p, strstr(p, ",SIZE=") - p) : strdup(p);
        } else if (strncmp(s, "OMIT COND=(", 11) == 0) {
            lire_conditions(s + 11, &omit);
        } else if (strncmp(s, "OUTFIL FNAMES=/", 15) == 0 && (fin = strstr(s, "/,INCLUDE=("))) {
            outfil = strndup(s + 15, fin - s - 15);
            lire_conditions(fin + 11, &include);
        }
    }
    fclose(in);
    if (!entree || !sortie)
        return 1;

    if (!(in = ouvrir(entree, "r")))
        return 2;
    while (getline(&ligne, &taille, in) != -1) {
        sans_fin_de_ligne(ligne);
        if (!*ligne)
            continue;
        enregistrements = realloc(enregistrements, (nb + 1) * sizeof(Enregistrement));
        enregistrements[nb].texte = strdup(ligne);
        enregistrements[nb].rang = nb;
        nb++;
    }
    fclose(in);
    free(ligne);
    *nb_lus = nb;
    qsort(enregistrements, nb, sizeof(Enregistrement), comparer);

    out = ouvrir(sortie, "w");
    if (outfil)
        out2 = ouvrir(outfil, "w");
    if (!out || (outfil && !out2))
        return 3;
    for (i = 0; i < nb; i++) {
        if (out2 && retenu(&include, enregistrements[i].texte))
            fprintf(out2, "%s\r\n", enregistrements[i].texte);
        if (!(omit.nb && retenu(&omit, enregistrements[i].texte))) {
            fprintf(out, "%s\r\n", enregistrements[i].texte);
            (*nb_ecrits)++;
        }
        free(enregistrements[i].texte);
    }
    free(enregistrements);
    free(entree);
    free(sortie);
    free(outfil);
    if (out2 && fclose(out2) != 0)
        return 3;
    return fclose(out) == 0 ? 0 : 3;
}
