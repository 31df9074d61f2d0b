using System;
using DebtorCreditMax.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Rows the tests insert through the library's own data context; debtor numbers start with "T"
/// and are removed before and after each test. LINQ to SQL sends a bool as an int, so it is cast.
/// </summary>
public abstract class Lanmenex : IDisposable
{
    protected Lanmenex() { Dispose(); }

    public void Dispose()
    {
        Sql("DELETE FROM EW$Salgsordre WHERE Debitor LIKE 'T%'");
        Sql("DELETE FROM EW$Debitor WHERE Nummer LIKE 'T%'");
        Sql("UPDATE ew$salgsopsætning SET kreditmeddelelser = 0");
    }

    protected static void Sql(string command, params object[] values)
    {
        using (var dc = new CreditMaxDataContext())
            dc.ExecuteCommand(command, values);
    }

    protected static void Debtor(string no, string paymentType, decimal invoiced, int invoices, decimal creditMax = 0, bool locked = false)
    {
        Sql("INSERT INTO EW$Debitor (Nummer, Navn, Email, Betalingsform, Faktureret, Udestaaende, Saldo, Antal_fakturaer, \"Kreditmaksimum (RV)\", Kreditmaksimum_laast) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, CAST({9} AS boolean))",
            no, "Debitor " + no, no + "@example.com", paymentType, invoiced, 700m, -50m, invoices, creditMax, locked);
    }

    protected static void Order(string debtor, int no, OrderRow.DeliveryTermCodes terms, DateTime delivery, int paymentDays = 0, bool ready = false, bool blocked = false)
    {
        Sql("INSERT INTO EW$Salgsordre (Nummer, Debitor, Klar, Blokeret, Ordredato, Beloeb, Kontrolleret_af, Betalingsdage, Leveringsbetingelse, Leveringsdato) VALUES ({0}, {1}, CAST({2} AS boolean), CAST({3} AS boolean), {4}, {5}, {6}, {7}, {8}, {9})",
            no, debtor, ready, blocked, new DateTime(2026, 3, 2, 10, 30, 0), 1250.5m, "KBH", paymentDays, (int)terms, delivery);
    }
}
