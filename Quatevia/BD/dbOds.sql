-- Schema of dbOds.mdb, the program's database (an SQLite file made by the build).
CREATE TABLE differences (Id_differences INTEGER, ID_FOURNISSEUR TEXT, CODE_EHPAD_EHPA TEXT, PEF TEXT, capacite TEXT);
CREATE TABLE ERREURS (ID_FOURNISSEUR TEXT, CODE_EHPAD_EHPA TEXT, PEF TEXT, CAPACITE TEXT);
CREATE TABLE Date_Err (ID_FOURNISSEUR TEXT, CODE_EHPAD_EHPA TEXT, PEF TEXT, CAPACITE TEXT);
CREATE TABLE ehpa_convention_2017 (id_type_etablissement INTEGER, ehpad INTEGER, classe_ressource TEXT, type_tarif TEXT, montant REAL);
CREATE TABLE CONV_EHPA (id_type_etablissement INTEGER, ehpad INTEGER, classe_ressource TEXT, type_tarif TEXT, montant REAL);
CREATE TABLE FINESS_EHPA (FINESS TEXT);
