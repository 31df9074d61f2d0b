/*
 * Loads debtors and their orders from a SQL Server database through stored procedures and works
 * out a suggested credit limit for each debtor. Queries.GetDebtors first checks a setup flag and
 * then materializes DebtorRow objects keyed by debtor number. Each DebtorRow loads its own orders
 * through Queries.GetOrders the first time Orders is read, and filters them into CountableOrders.
 * SetCreditMax writes a chosen limit back to the database. OrderRow calls a SOAP service to block
 * or release an order's invoicing, retrying each call on failure.
 */
namespace DebtorCreditMax.Data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;

	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class DebtorRow
	{
		
		private string _DebtorNo;
		
		private string _PaymentType;
		
		private decimal _InvoicedAmount;
		
		private decimal _OutstandingAmount;

        private decimal _Balance;

		private int _InvoiceCount;
		
		private decimal _CreditMax;

        private bool _LockedCreditMax;
		
		private string _DebtorName;
		
		private string _Email;
		
		/// <summary>
		/// Storage names the backing field that LINQ to SQL fills directly when it materializes a
		/// row from ExecuteQuery, so the private setters below are not needed for loading.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DebtorNo", DbType="VarChar(30)")]
		public string DebtorNo
		{
			get
			{
				return this._DebtorNo;
			}
			private set
			{
				if ((this._DebtorNo != value))
				{
					this._DebtorNo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentType", DbType="VarChar(10)")]
		public string PaymentType
		{
			get
			{
				return this._PaymentType;
			}
			private set
			{
				if ((this._PaymentType != value))
				{
					this._PaymentType = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoicedAmount", DbType="Money")]
		public decimal InvoicedAmount
		{
			get
			{
				return this._InvoicedAmount;
			}
			private set
			{
				if ((this._InvoicedAmount != value))
				{
					this._InvoicedAmount = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingAmount", DbType="Money")]
		public decimal OutstandingAmount
		{
			get
			{
				return this._OutstandingAmount;
			}
			private set
			{
				if ((this._OutstandingAmount != value))
				{
					this._OutstandingAmount = value;
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Balance", DbType = "Money")]
        public decimal Balance
        {
            get
            {
                return this._Balance;
            }
            private set
            {
                if ((this._Balance != value))
                {
                    this._Balance = value;
                }
            }
        }
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceCount", DbType="Int")]
		public int InvoiceCount
		{
			get
			{
				return this._InvoiceCount;
			}
			private set
			{
				if ((this._InvoiceCount != value))
				{
					this._InvoiceCount = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditMax", DbType="Money")]
		public decimal CreditMax
		{
			get
			{
				return this._CreditMax;
			}
			private set
			{
				if ((this._CreditMax != value))
				{
					this._CreditMax = value;
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LockedCreditMax", DbType = "Bit")]
        public bool LockedCreditMax
        {
            get
            {
                return this._LockedCreditMax;
            }
            private set
            {
                if ((this._LockedCreditMax != value))
                {
                    this._LockedCreditMax = value;
                }
            }
        }
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DebtorName", DbType="VarChar(30)")]
		public string DebtorName
		{
			get
			{
				return this._DebtorName;
			}
			private set
			{
				if ((this._DebtorName != value))
				{
					this._DebtorName = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Email", DbType="VarChar(60)")]
		public string Email
		{
			get
			{
				return this._Email;
			}
			private set
			{
				if ((this._Email != value))
				{
					this._Email = value;
				}
			}
		}

        /// <summary>
        /// The suggested limit depends on payment type, invoice count and invoiced amount, and the
        /// stored limit can override it. For any type other than "LS", including a null type, three
        /// or more invoices give 50000 above 250000, 25000 above 100000, and otherwise 10000; fewer
        /// than three invoices give 0. For "LS", amounts above 250000, 100000 and 10000 give
        /// 100000, 50000 and 25000; a smaller amount gives 10000 only with zero invoices and 0
        /// otherwise.
        /// </summary>
        public decimal CalculatedCreditMax
        {
            get
            {
                decimal calculated = 0;
                if (PaymentType != "LS")
                {
                    if (
                        InvoiceCount >= 3 && InvoicedAmount > 250000)
                        calculated = 50000;
                    else if (
                        InvoiceCount >= 3 && InvoicedAmount > 100000)
                        calculated = 25000;
                    else if (
                        InvoiceCount >= 3)
                        calculated = 10000;
                    else if (
                        InvoiceCount < 0)
                        calculated = 0;
                    
                }
                else
                {
                    if (
                        InvoicedAmount > 250000)
                        calculated = 100000;
                    else if (
                        InvoicedAmount > 100000)
                        calculated = 50000;
                    else if (
                        InvoicedAmount > 10000)
                        calculated = 25000;
                    else if (
                        InvoiceCount == 0)
                        calculated = 10000;
                                
                }
                // A locked limit is always returned, even when it is lower than the suggested one.
                // An unlocked limit wins only when it is higher. For example, a stored 30000
                // against a suggested 25000 returns 30000, while a locked 5000 against a suggested
                // 50000 returns 5000.
                if (LockedCreditMax || CreditMax>calculated)
                    return this.CreditMax;
                    
                return calculated;
             }
        }

        /// <summary>
        /// Computed once per debtor. DateTime.Now is read only on the first access, so later reads
        /// return the same list even as time passes.
        /// </summary>
        private List<OrderRow> _countableOrders;
        
        /// <summary>
        /// Arrives only when appropriate
        /// </summary>
        public List<OrderRow> CountableOrders
        {
            get
            {
                // Orders with terms Præcis, Ca or Efter count only when their delivery date falls
                // before the date AddWorkdays returns for PaymentDays + 7 from now. For example,
                // 14 payment days give an offset of 21. Orders with terms Normal, Inden or Na
                // always count. A stored value outside the six enum members matches neither group
                // and is dropped. Reading Orders here can trigger the database load.
                if (_countableOrders == null)
                    _countableOrders =
                        (from order in this.Orders
                         where
                         ((order.Value.DeliveryTerms == OrderRow.DeliveryTermCodes.Præcis || order.Value.DeliveryTerms == OrderRow.DeliveryTermCodes.Ca || order.Value.DeliveryTerms == OrderRow.DeliveryTermCodes.Efter)
                         &&
                         order.Value.DeliveryDate < DateTime.Now.AddWorkdays(order.Value.PaymentDays + 7))
                         ||
                         (order.Value.DeliveryTerms == OrderRow.DeliveryTermCodes.Normal || order.Value.DeliveryTerms == OrderRow.DeliveryTermCodes.Inden || order.Value.DeliveryTerms == OrderRow.DeliveryTermCodes.Na)
                         select order.Value).ToList();

                return _countableOrders;
            }
        }

        /// <summary>
        /// Keyed by order number. Stays null until the first read of Orders.
        /// </summary>
        Dictionary<int, OrderRow> _orders;
        
        /// <summary>
        /// Arrives only when appropriate
        /// </summary>
        public Dictionary<int, OrderRow> Orders
        {
            get
            {
                // Each debtor costs one stored-procedure call, made on its first access. ToString
                // triggers that call through Orders.Count.
                if (this._orders == null)
                    _orders = Queries.GetOrders(this.DebtorNo);
                return _orders;
            }
            
        }

        /// <summary>
        /// The database is updated first, and the in-memory CreditMax changes only if the command
        /// does not throw. The {0} and {1} placeholders are sent as SQL parameters. LockedCreditMax
        /// is left as it is, so CalculatedCreditMax returns the new value whenever it is locked or
        /// above the suggested limit.
        /// </summary>
        public void SetCreditMax(decimal newValue)
        {
            using (CreditMaxDataContext dc = new CreditMaxDataContext())
            {
                dc.ExecuteCommand("UPDATE EW$Debitor SET [Kreditmaksimum (RV)]={0} WHERE Nummer={1}", newValue, this.DebtorNo);
            }

            this.CreditMax = newValue;
        }

        public override string ToString()
        {
            // The placeholder indexes are not in argument order: {9} prints LockedCreditMax right
            // after CreditMax, and {8} is the order count.
            return String.Format("Deb:{0} ({1}), InvAmt:{2}, OutAmt:{3}, Bal:{4}, InvQty:{5}, CreMax:{6}, LckCreMax:{9}, CalcMax:{7}, Orders:{8}", 
                DebtorNo, PaymentType, InvoicedAmount, OutstandingAmount, Balance, InvoiceCount, CreditMax, CalculatedCreditMax, Orders.Count, LockedCreditMax);
        }
	}

    [Table]
    public class OrderRow : IDisposable
    {
        /// <summary>
        /// The integer DeliveryTerms column maps to these members by position, from Na = 0 to
        /// Præcis = 5.
        /// </summary>
        public enum DeliveryTermCodes { Na, Ca, Efter, Inden, Normal, Præcis }

        /// <summary>
        /// Outside this assembly no code can construct an order.
        /// </summary>
        internal OrderRow() { }

        CreditMaxWs.CREDITMAX _ws;
        /// <summary>
        /// One client is created per order on first use and then reused across retries and calls.
        /// </summary>
        CreditMaxWs.CREDITMAX ws
        {
            get
            {
                if (_ws == null)
                {
                    _ws = new DebtorCreditMax.Data.CreditMaxWs.CREDITMAX();
                    // Setting UseDefaultCredentials through the client's own property marks it as
                    // explicitly set, so a later Url change will not reset it. Explicit network
                    // credentials are then assigned from the settings.
                    _ws.UseDefaultCredentials = false;
                    _ws.Credentials = new System.Net.NetworkCredential("01", Properties.Settings.Default.CreditMaxWsPassword);
                }
                return _ws;
            }
        }

        [Column(Name = "OrderNo", DbType = "Int")]
        public int OrderNo { get; private set; }

        [Column(Name = "InvReady", DbType = "Bit")]
        public Boolean InvReady { get; private set; }

        [Column(Name = "InvBlocked", DbType = "Bit")]
        public Boolean InvBlocked { get; private set; }

        [Column(Name = "OrderDate", DbType = "DateTime")]
        public DateTime OrderDate { get; private set; }

        [Column(Name = "OrderAmount", DbType = "Money")]
        public decimal OrderAmount { get; private set; }

        [Column(Name = "ControlledBy", DbType = "VarChar(10)")]
        public string ControlledBy { get; set; }


        /// <summary>
        /// Read from the PaymentTerms result column. It supplies the day offset used by
        /// CountableOrders.
        /// </summary>
        [Column(Name="PaymentTerms", DbType="Int")]
        public int PaymentDays { get; set; }

        [Column(Name="DeliveryTerms", DbType="Int")]
        public DeliveryTermCodes DeliveryTerms { get; set; }
        
        [Column(Name="DeliveryDate", DbType="DateTime")]
        public DateTime DeliveryDate { get; set; }

        /// <summary>
        /// Up to 6 attempts (tries 0 to 5) with a 10 s sleep after each failure but the last, so
        /// about 50 s at worst. The last failure is thrown on to the caller. The returned bool is
        /// ignored; only an exception counts as failure.
        /// </summary>
        public void RemoveInvBlockAndSetReady()
        {
            //Try at most 6 times with 10 sec break between
            int tries = 0;
            bool success = false;
            while (tries <= 5 && !success)
            {
                try
                {
                    ws.RemoveBlockAndSetReady(this.OrderNo);
                    success = true;
                    return;
                }
                catch (Exception)
                {
                    if (tries == 5)
                        throw;
                    System.Threading.Thread.Sleep(10000);
                    tries++;
                    continue;
                }
            }
        }

        /// <summary>
        /// Follows the same retry pattern as RemoveInvBlockAndSetReady: up to six attempts, with a
        /// 10 s sleep after every failure except the last, which is rethrown. The one difference is
        /// a SOAP fault carrying the exact message checked below, which ends the loop at once and
        /// returns normally without an exception.
        /// </summary>
        public void RemoveReadyAndSetBlocked()
        {
            //Try at most 6 times with 10 sec break between
            int tries = 0;
            bool success = false;
            while (tries <= 5 && !success)
            {
                try
                {
                    ws.RemoveReadyAndSetBlock(this.OrderNo);
                    success = true;
                    return;
                }
                catch(System.Web.Services.Protocols.SoapException sex)
                {
                    // The comparison is an exact string match, so a fault with any other wording
                    // is treated as an ordinary failure and retried.
                    if (sex.Message == "Du kan ikke genåbne ordren.")
                        break;
                    if (tries == 5)
                        throw;
                    System.Threading.Thread.Sleep(10000);
                    tries++;
                    continue;
                }
                catch (Exception)
                {
                    if (tries == 5)
                        throw;
                    System.Threading.Thread.Sleep(10000);
                    tries++;
                    continue;
                }
                
            }
        }


        /// <summary>
        /// Has the same retry and early-exit rules as RemoveReadyAndSetBlocked, but calls the
        /// service's RemoveBlock operation. The service's bool result is discarded here too.
        /// </summary>
        public void RemoveBlock()
        {
            //Try at most 6 times with 10 sec break between
            int tries = 0;
            bool success = false;
            while (tries <= 5 && !success)
            {
                try
                {
                    ws.RemoveBlock(this.OrderNo);
                    success = true;
                    return;
                }
                catch (System.Web.Services.Protocols.SoapException sex)
                {
                    //So if the order invoice block is already removed 
                    //we simply drop through without reporting an error.
                    if (sex.Message == "Du kan ikke genåbne ordren.")
                        break;

                    if (tries == 5)
                        throw;
                    System.Threading.Thread.Sleep(10000);
                    tries++;
                    continue;
                }
                catch (Exception)
                {
                    if (tries == 5)
                        throw;
                    System.Threading.Thread.Sleep(10000);
                    tries++;
                    continue;
                }

            }
        }

        public void Dispose()
        {
            // Goes through the ws property, so an order that never called the service creates a
            // client only to dispose it.
            ws.Dispose();
        }

        public override string ToString()
        {
            // Booleans print as 1 or 0, and ControlledBy ({5}) is printed before the amount ({4}).
            return string.Format("Order:{0}, Rdy:{1}, Blck:{2}, Date:{3}, Ctrl:{5}, Amount:{4}",
                this.OrderNo, this.InvReady == true ? 1 : 0, this.InvBlocked == true ? 1 : 0, this.OrderDate, this.OrderAmount, this.ControlledBy);
        }

    }

    /// <summary>
    /// Each method opens and disposes its own context. The query results are fully materialized by
    /// ToDictionary or Single before the context is disposed.
    /// </summary>
    public static class Queries
    {
        public static Dictionary<string, DebtorRow> GetDebtors(string debugDebtor)
        {
            // Checked before any debtor query, so a disabled setup yields a plain Exception
            // instead of an empty result.
            if (!IsSystemActive())
                throw new Exception("CreditMax system disabled through EW$Salgsopsætning.Kreditmeddelelser");
            using (var dc = new CreditMaxDataContext())
            {
                // A null or empty debugDebtor runs the procedure with no argument. Any other value
                // is passed as a parameter to it. ToDictionary throws if two rows share a DebtorNo
                // or a DebtorNo is null.
                return string.IsNullOrEmpty(debugDebtor) ? dc.ExecuteQuery<DebtorRow>("exec Lds_CreditMax_GetDebtors").ToDictionary(p => p.DebtorNo, q => q) : dc.ExecuteQuery<DebtorRow>("exec Lds_CreditMax_GetDebtors {0}", debugDebtor).ToDictionary(p => p.DebtorNo, q => q);
            }
        }

        public static Dictionary<int, OrderRow> GetOrders(string debtorNo)
        {
            using (var dc = new CreditMaxDataContext())
            {
                // Throws if the procedure returns the same OrderNo twice.
                return dc.ExecuteQuery<OrderRow>("exec Lds_CreditMax_GetOrdersForDebtor {0}", debtorNo).ToDictionary(p => p.OrderNo, q => q);
            }
        }

        public static bool IsSystemActive()
        {
            using (var dc = new CreditMaxDataContext())
            {
                // Single throws unless the setup table has exactly one row. Any value other than 3
                // counts as active.
                return dc.ExecuteQuery<int>("select kreditmeddelelser from ew$salgsopsætning").Single() != 3;
            }
        }

    }

}
