using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using DebtorCreditMax.Data;
using DebtorCreditMax.Data.CreditMaxWs;
using Xunit;
using Terms = DebtorCreditMax.Data.OrderRow.DeliveryTermCodes;

/// <summary>Needs the CREDITMAX stand-in (stubs/CreditMaxService) running.</summary>
public class OrderJobsTests : Lanmenex
{
    static OrderRow Reload(int orderNo) => Queries.GetOrders("T8")[orderNo];

    static void AssertState(int orderNo, bool ready, bool blocked)
    {
        OrderRow order = Reload(orderNo);
        Assert.Equal(new[] { ready, blocked }, new[] { order.InvReady, order.InvBlocked });
    }

    static void AssertAtOnce(Action call)
    {
        var watch = Stopwatch.StartNew();
        call();
        // The call must also return without throwing, since an exception here would fail the test.
        Assert.True(watch.Elapsed < TimeSpan.FromSeconds(5), "retried instead of ending at the fault");
    }

    /// <summary>The service faults on every try for an order that is gone; the call ends by throwing that fault.</summary>
    static void AssertThrowsWhenGone(int orderNo, Func<OrderRow, Action> call)
    {
        // The action is bound to the loaded order before its row is deleted, so the service is
        // asked about an order number it can no longer find.
        Action action = call(Reload(orderNo));
        Sql("DELETE FROM EW$Salgsordre WHERE Nummer = {0}", orderNo);
        Assert.ThrowsAny<SoapException>(action);
    }

    /// <summary>
    /// The base constructor has already cleared the T rows, so these three orders are the only ones
    /// for T8.
    /// </summary>
    public OrderJobsTests()
    {
        Debtor("T8", "LS", 0m, 0);
        Order("T8", 9801, Terms.Normal, DateTime.Today, blocked: true);
        Order("T8", 9802, Terms.Normal, DateTime.Today, ready: true);
        Order("T8", 9803, Terms.Normal, DateTime.Today);
    }

    [Fact]
    public void RemoveInvBlockAndSetReadyReleasesTheOrder()
    {
        Queries.GetDebtors("T8")["T8"].Orders[9801].RemoveInvBlockAndSetReady();
        AssertState(9801, ready: true, blocked: false);

        AssertThrowsWhenGone(9803, order => order.RemoveInvBlockAndSetReady);
    }

    [Fact]
    public void RemoveReadyAndSetBlockedBlocksAReadyOrderAndEndsAtOnceOnOneThatIsNot()
    {
        Queries.GetOrders("T8")[9802].RemoveReadyAndSetBlocked();
        AssertState(9802, ready: false, blocked: true);

        // 9803 is not ready, so the service faults. The method is expected to return quickly
        // without throwing and to leave both flags unchanged.
        AssertAtOnce(Reload(9803).RemoveReadyAndSetBlocked);
        AssertState(9803, ready: false, blocked: false);

        AssertThrowsWhenGone(9802, order => order.RemoveReadyAndSetBlocked);
    }

    [Fact]
    public void RemoveBlockClearsTheBlockAndEndsAtOnceOnAnOrderWithout()
    {
        Reload(9801).RemoveBlock();
        AssertState(9801, ready: false, blocked: false);

        // 9802 has no block, so the service faults and the order stays ready.
        AssertAtOnce(Reload(9802).RemoveBlock);
        AssertState(9802, ready: true, blocked: false);

        AssertThrowsWhenGone(9801, order => order.RemoveBlock);
    }

    [Fact]
    public async Task AsyncCallRaisesItsCompletedEventWithTheAnswer()
    {
        // The TaskCompletionSource turns the Completed event into a task that the test can await.
        var completed = new TaskCompletionSource<RemoveBlockAndSetReadyCompletedEventArgs>();
        using (var ws = new CREDITMAX())
        {
            ws.RemoveBlockAndSetReadyCompleted += (sender, e) => completed.SetResult(e);
            ws.RemoveBlockAndSetReadyAsync(9803);
            Assert.True((await completed.Task).Result);
        }
        // 9803 started with neither flag and now ends up ready and unblocked.
        AssertState(9803, ready: true, blocked: false);
    }
}
