using System;
using DebtorCreditMax.Data;

// Prints each debtor (all, or the one given), its orders and how many of them are countable.
class Program
{
    static void Main(string[] args)
    {
        foreach (DebtorRow debtor in Queries.GetDebtors(args.Length > 0 ? args[0] : null).Values)
        {
            Console.WriteLine(debtor);
            foreach (OrderRow order in debtor.Orders.Values)
                Console.WriteLine("  " + order);
            Console.WriteLine("  Countable orders: " + debtor.CountableOrders.Count);
        }
    }
}
