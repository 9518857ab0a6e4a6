-- The tables and columns that the query of LORRARELData reads (dates as yyyyMMdd text), and the two
-- Oracle functions it uses that PostgreSQL lacks. Safe to load twice.
CREATE TABLE IF NOT EXISTS abaufm (abamandant varchar(2), abaaufkrs varchar(2), abaauflfd varchar(6),
    abaaufpos varchar(3), abaauftyp varchar(1), abavkauftyp varchar(1), abavkaufkrs varchar(2),
    abavkauflfd varchar(6), abavkaufpos varchar(3));
CREATE TABLE IF NOT EXISTS abpos (abpmandant varchar(2), abpaufkrs varchar(2), abpauflfd varchar(6),
    abpaufpos varchar(3), abpsollmenge5 numeric, abpzugkg numeric, abpneudat varchar(8),
    abpstartdat varchar(8), abpliefdat varchar(8), abpeakg numeric, abperlkz varchar(1));
CREATE TABLE IF NOT EXISTS ekpos (ekpmandant varchar(2), ekpaufkrs varchar(2), ekpauflfd varchar(6),
    ekpaufpos varchar(3), ekpliefnr varchar(8), ekpsa varchar(2), ekpme1 numeric, ekpme3 numeric,
    ekpneud varchar(8), ekplterm varchar(8));
CREATE TABLE IF NOT EXISTS vkpos (vkpmandant varchar(2), vkpaufkrs varchar(2), vkpauflfd varchar(6),
    vkpaufpos varchar(3), vkpsa varchar(2), vkpneuben varchar(8), vkpart varchar(20), vkpfarbe varchar(10),
    vkpmenge1 numeric, vkpliefterm varchar(8));
CREATE TABLE IF NOT EXISTS liefdat (lsmandant varchar(2), lsliefnr varchar(8), lsname1 varchar(40));
CREATE TABLE IF NOT EXISTS gpdat (gpbestkrs varchar(2), gpbestlfd varchar(6), gpbestpos varchar(3),
    gpeindat varchar(8));

CREATE OR REPLACE FUNCTION to_number(text) RETURNS numeric
    AS $$ SELECT $1::numeric $$ LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION decode(text, text, text, text, text) RETURNS text
    AS $$ SELECT CASE WHEN $1 IS NOT DISTINCT FROM $2 THEN $3 WHEN $1 IS NOT DISTINCT FROM $4 THEN $5 END $$
    LANGUAGE sql IMMUTABLE;
