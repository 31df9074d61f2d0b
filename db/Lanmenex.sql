-- The part of the Lanmenex finance database that DebtorCreditMax.Data reads and writes, for
-- PostgreSQL 15. Unquoted names fold to lower case, so the library's unquoted names meet them;
-- the procedures are functions that return exactly the column names of DebtorRow and OrderRow.

CREATE TABLE ew$salgsopsætning (
    kreditmeddelelser integer NOT NULL
);
INSERT INTO ew$salgsopsætning (kreditmeddelelser) VALUES (0);

CREATE TABLE EW$Debitor (
    Nummer varchar(30) PRIMARY KEY,
    Navn varchar(30),
    Email varchar(60),
    Betalingsform varchar(10),
    Faktureret numeric NOT NULL DEFAULT 0,
    Udestaaende numeric NOT NULL DEFAULT 0,
    Saldo numeric NOT NULL DEFAULT 0,
    Antal_fakturaer integer NOT NULL DEFAULT 0,
    "Kreditmaksimum (RV)" numeric NOT NULL DEFAULT 0,
    Kreditmaksimum_laast boolean NOT NULL DEFAULT false
);

CREATE TABLE EW$Salgsordre (
    Nummer integer PRIMARY KEY,
    Debitor varchar(30) NOT NULL REFERENCES EW$Debitor (Nummer),
    Klar boolean NOT NULL DEFAULT false,
    Blokeret boolean NOT NULL DEFAULT false,
    Ordredato timestamp NOT NULL,
    Beloeb numeric NOT NULL DEFAULT 0,
    Kontrolleret_af varchar(10),
    Betalingsdage integer NOT NULL DEFAULT 0,
    Leveringsbetingelse integer NOT NULL DEFAULT 0,
    Leveringsdato timestamp NOT NULL
);

CREATE FUNCTION Lds_CreditMax_GetDebtors(debtor text DEFAULT NULL)
RETURNS TABLE ("DebtorNo" varchar, "PaymentType" varchar, "InvoicedAmount" numeric,
    "OutstandingAmount" numeric, "Balance" numeric, "InvoiceCount" integer, "CreditMax" numeric,
    "LockedCreditMax" boolean, "DebtorName" varchar, "Email" varchar)
LANGUAGE sql STABLE AS $$
    SELECT Nummer, Betalingsform, Faktureret, Udestaaende, Saldo, Antal_fakturaer,
        "Kreditmaksimum (RV)", Kreditmaksimum_laast, Navn, Email
    FROM EW$Debitor
    WHERE debtor IS NULL OR Nummer = debtor
$$;

CREATE FUNCTION Lds_CreditMax_GetOrdersForDebtor(debtor text)
RETURNS TABLE ("OrderNo" integer, "InvReady" boolean, "InvBlocked" boolean, "OrderDate" timestamp,
    "OrderAmount" numeric, "ControlledBy" varchar, "PaymentTerms" integer, "DeliveryTerms" integer,
    "DeliveryDate" timestamp)
LANGUAGE sql STABLE AS $$
    SELECT Nummer, Klar, Blokeret, Ordredato, Beloeb, Kontrolleret_af, Betalingsdage,
        Leveringsbetingelse, Leveringsdato
    FROM EW$Salgsordre
    WHERE Debitor = debtor
$$;
