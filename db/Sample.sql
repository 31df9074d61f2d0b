-- Two debtors and their orders for the example. Leveringsbetingelse is OrderRow.DeliveryTermCodes:
-- 0 Na, 1 Ca, 2 Efter, 3 Inden, 4 Normal, 5 Præcis.
INSERT INTO EW$Debitor (Nummer, Navn, Email, Betalingsform, Faktureret, Udestaaende, Saldo, Antal_fakturaer, "Kreditmaksimum (RV)")
VALUES ('10000', 'Hansen Byg ApS', 'bogholderi@hansen.example', 'LS', 120000, 8000, 8000, 14, 0),
       ('20000', 'Jensen Tømrer', 'jensen@jensen.example', 'KONTANT', 40000, 2500, 2500, 4, 15000);

INSERT INTO EW$Salgsordre (Nummer, Debitor, Klar, Blokeret, Ordredato, Beloeb, Kontrolleret_af, Betalingsdage, Leveringsbetingelse, Leveringsdato)
VALUES (5001, '10000', true, false, now()::date - 3, 4200, 'ANNE', 8, 4, now()::date + 2),
       (5002, '10000', false, true, now()::date - 1, 3800, 'ANNE', 8, 5, now()::date + 60),
       (5003, '20000', false, false, now()::date, 2500, 'PER', 14, 1, now()::date + 5);
