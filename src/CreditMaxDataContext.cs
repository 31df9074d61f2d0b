/*
 * Gives a LINQ to SQL context whose table and column mappings come from attributes. It connects
 * through the configured default connection string, or through a connection string or open
 * connection that the caller passes.
 */
namespace DebtorCreditMax.Data {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	
	
	public class CreditMaxDataContext : System.Data.Linq.DataContext {
		
		/// <summary>
		/// One static instance is used by the three constructors that take no mapping source of
		/// their own.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		public CreditMaxDataContext() : 
				base(global::DebtorCreditMax.Data.Properties.Settings.Default.LanmenexConnectionString, mappingSource) {
		}
		
		public CreditMaxDataContext(string connection) : 
				base(connection, mappingSource) {
		}
		
		public CreditMaxDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource) {
		}
		
		public CreditMaxDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource) {
		}
		
		public CreditMaxDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource) {
		}
	}
}
