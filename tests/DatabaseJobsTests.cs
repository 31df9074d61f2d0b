/*
 * The tests put debtors and orders numbered from "T" into the Lanmenex tables through the base
 * class helpers, read them back through Queries.GetDebtors and Queries.GetOrders, and compare the
 * rows, the credit maximum tiers, the countable orders and the summary strings with fixed
 * expectations. The base constructor clears those rows before each test and Dispose clears them
 * again after it, so every test starts with only its own rows. Each helper debtor has Udestaaende
 * 700 and Saldo -50, and each helper order is dated 2 March 2026 10:30 for 1250.5, controlled by
 * KBH; many expected values below come from there.
 */
using System;
using System.Linq;
using System.Data.SqlServerCe;
using DebtorCreditMax.Data;
using Xunit;
using Terms = DebtorCreditMax.Data.OrderRow.DeliveryTermCodes;

public class DatabaseJobsTests : Lanmenex
{
    [Fact]
    public void SystemIsActiveUnlessKreditmeddelelserIs3()
    {
        // Kreditmeddelelser is set to 2 and then 3. Only the value 3 is checked as turning the
        // system off, and GetDebtors is expected to refuse with that exact message.
        Sql("UPDATE ew$salgsopsætning SET kreditmeddelelser = 2");
        Assert.True(Queries.IsSystemActive());

        Sql("UPDATE ew$salgsopsætning SET kreditmeddelelser = 3");
        Assert.False(Queries.IsSystemActive());
        var ex = Assert.Throws<Exception>(() => Queries.GetDebtors(null));
        Assert.Equal("CreditMax system disabled through EW$Salgsopsætning.Kreditmeddelelser", ex.Message);
    }

    [Fact]
    public void GetDebtorsLoadsAllOrTheOneGiven()
    {
        Debtor("T1", "LS", 1000m, 1);
        Debtor("T2", "KONTANT", 2000m, 2);

        // Both null and the empty string are expected to load every debtor, not only one.
        var all = Queries.GetDebtors(null);
        Assert.Equal("KONTANT", all["T2"].PaymentType);
        Assert.Contains("T1", Queries.GetDebtors("").Keys);

        var one = Queries.GetDebtors("T1");
        Assert.Equal(new[] { "T1" }, one.Keys);
        DebtorRow t1 = one["T1"];
        // The name, email, 700 and -50 come from the Debtor helper, and CreditMax 0 and unlocked
        // are its defaults.
        Assert.Equal(new object[] { "Debitor T1", "T1@example.com", 1000m, 700m, -50m, 1, 0m, false },
            new object[] { t1.DebtorName, t1.Email, t1.InvoicedAmount, t1.OutstandingAmount, t1.Balance, t1.InvoiceCount, t1.CreditMax, t1.LockedCreditMax });
    }

    [Fact]
    public void OrdersAreKeyedByOrderNoAndLoadedOncePerDebtor()
    {
        Debtor("T3", "LS", 0m, 0);
        Order("T3", 9301, Terms.Ca, new DateTime(2026, 4, 1), paymentDays: 14, ready: true);
        Order("T3", 9302, Terms.Præcis, new DateTime(2026, 5, 1), blocked: true);

        var orders = Queries.GetOrders("T3");
        Assert.Equal(new[] { 9301, 9302 }, orders.Keys.OrderBy(k => k));
        OrderRow order = orders[9301];
        Assert.Equal(new object[] { true, false, new DateTime(2026, 3, 2, 10, 30, 0), 1250.5m, "KBH", 14, Terms.Ca, new DateTime(2026, 4, 1) },
            new object[] { order.InvReady, order.InvBlocked, order.OrderDate, order.OrderAmount, order.ControlledBy, order.PaymentDays, order.DeliveryTerms, order.DeliveryDate });
        Assert.Equal(Terms.Præcis, orders[9302].DeliveryTerms);

        DebtorRow debtor = Queries.GetDebtors("T3")["T3"];
        // Assert.Same requires both reads of Orders to return the same dictionary, so the orders
        // are loaded on first use and then kept.
        Assert.Same(debtor.Orders, debtor.Orders);
        Assert.Equal(2, debtor.Orders.Count);
    }

    /// <summary>
    /// Each call loads the one debtor fresh, so no value is carried over from an earlier debtor.
    /// </summary>
    static decimal Calculated(string no) => Queries.GetDebtors(no)[no].CalculatedCreditMax;

    [Fact]
    public void CalculatedCreditMaxTiersForOtherThanLS()
    {
        // These cases show the tiers for a payment type other than LS. T41 has 2 invoices and gets
        // 0 despite its 300000. With 3 invoices, 250000.01 gives 50000 but exactly 250000 gives
        // 25000, so the upper bound is strict, and 100000 gives 10000.
        Debtor("T41", "KONTANT", 300000m, 2);
        Debtor("T42", "KONTANT", 250000.01m, 3);
        Debtor("T43", "KONTANT", 250000m, 3);
        Debtor("T44", "KONTANT", 100000m, 3);
        Assert.Equal(new[] { 0m, 50000m, 25000m, 10000m }, new[] { "T41", "T42", "T43", "T44" }.Select(Calculated));
    }

    [Fact]
    public void CalculatedCreditMaxTiersForLS()
    {
        // For LS one invoice is enough: above 250000 gives 100000, 250000 gives 50000 and 10000.01
        // gives 25000. At exactly 10000, T48 with 0 invoices is expected to get 10000 while T49
        // with 1 invoice gets 0.
        Debtor("T45", "LS", 250000.01m, 1);
        Debtor("T46", "LS", 250000m, 1);
        Debtor("T47", "LS", 10000.01m, 1);
        Debtor("T48", "LS", 10000m, 0);
        Debtor("T49", "LS", 10000m, 1);
        Assert.Equal(new[] { 100000m, 50000m, 25000m, 10000m, 0m }, new[] { "T45", "T46", "T47", "T48", "T49" }.Select(Calculated));
    }

    [Fact]
    public void StoredCreditMaxWinsWhenLockedOrHigher()
    {
        // A KONTANT debtor with 150000 invoiced falls in the 25000 tier. The stored 30000 is
        // higher and wins, the stored 20000 is lower and gives 25000, and the locked 5000 wins
        // although LS with 300000 would give 100000.
        Debtor("T4A", "KONTANT", 150000m, 5, creditMax: 30000m);
        Debtor("T4B", "KONTANT", 150000m, 5, creditMax: 20000m);
        Debtor("T4C", "LS", 300000m, 5, creditMax: 5000m, locked: true);
        Assert.Equal(new[] { 30000m, 25000m, 5000m }, new[] { "T4A", "T4B", "T4C" }.Select(Calculated));
    }

    [Fact]
    public void CountableOrdersTakeTimedTermsOnlyWhenDeliveredWithinPaymentDaysAnd7Workdays()
    {
        // 7 workdays from now are 9 to 11 calendar days, so 8 days is always inside and 12 days
        // always outside.
        DateTime inside = DateTime.Now.AddDays(8), outside = DateTime.Now.AddDays(12);
        Debtor("T5", "LS", 0m, 0);
        int no = 9500;
        foreach (Terms terms in new[] { Terms.Præcis, Terms.Ca, Terms.Efter })
        {
            // Orders 9501 to 9503 are delivered inside the window and 9511 to 9513 outside it.
            Order("T5", ++no, terms, inside);
            Order("T5", no + 10, terms, outside);
        }
        foreach (Terms terms in new[] { Terms.Normal, Terms.Inden, Terms.Na })
            Order("T5", ++no + 10, terms, DateTime.Now.AddYears(1));
        // This Efter order lies outside the 7 workdays but is expected to count, so its 10 payment
        // days must widen its window past 12 days.
        Order("T5", 9530, Terms.Efter, outside, paymentDays: 10);

        var countable = Queries.GetDebtors("T5")["T5"].CountableOrders.Select(o => o.OrderNo).OrderBy(n => n);
        Assert.Equal(new[] { 9501, 9502, 9503, 9514, 9515, 9516, 9530 }, countable);
    }

    [Fact]
    public void SetCreditMaxIsSeenByTheNextGetDebtors()
    {
        Debtor("T6", "LS", 0m, 0, creditMax: 1000m);
        DebtorRow debtor = Queries.GetDebtors("T6")["T6"];

        // A fresh GetDebtors must then read 45000.5, so SetCreditMax writes the stored row as well
        // as the loaded object.
        debtor.SetCreditMax(45000.5m);

        Assert.Equal(45000.5m, debtor.CreditMax);
        Assert.Equal(45000.5m, Queries.GetDebtors("T6")["T6"].CreditMax);
    }

    [Fact]
    public void SummariesFollowTheirFormats()
    {
        Debtor("T7", "LS", 20000m, 4, creditMax: 30000m, locked: true);
        Order("T7", 9701, Terms.Normal, new DateTime(2026, 4, 1), ready: true);
        DebtorRow debtor = Queries.GetDebtors("T7")["T7"];

        // CalcMax is 30000 because the locked stored value wins over the 25000 that LS with 20000
        // invoiced would give.
        Assert.Equal("Deb:T7 (LS), InvAmt:20000, OutAmt:700, Bal:-50, InvQty:4, CreMax:30000, LckCreMax:True, CalcMax:30000, Orders:1", debtor.ToString());
        // The date goes through string.Format, so the expected text follows the current culture
        // just as the summary does.
        Assert.Equal(string.Format("Order:9701, Rdy:1, Blck:0, Date:{0}, Ctrl:KBH, Amount:1250.5", new DateTime(2026, 3, 2, 10, 30, 0)), debtor.Orders[9701].ToString());
    }

    [Fact]
    public void DataContextOpensFromAConnectionStringOrAConnection()
    {
        string connectionString;
        // The connection string of the parameterless context is captured and reused for the other
        // two constructors.
        using (var dc = new CreditMaxDataContext())
            connectionString = dc.Connection.ConnectionString;
        // Setting 7 and reading it back through both contexts shows that they reach the same
        // database as the default one.
        Sql("UPDATE ew$salgsopsætning SET kreditmeddelelser = 7");

        using (var dc = new CreditMaxDataContext(connectionString))
            Assert.Equal(7, dc.ExecuteQuery<int>("select kreditmeddelelser from ew$salgsopsætning").Single());
        using (var dc = new CreditMaxDataContext(new SqlCeConnection(connectionString)))
            Assert.Equal(7, dc.ExecuteQuery<int>("select kreditmeddelelser from ew$salgsopsætning").Single());
    }
}
