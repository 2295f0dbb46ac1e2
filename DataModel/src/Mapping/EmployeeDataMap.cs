using System.Data.Entity.ModelConfiguration;
using DataModel;

namespace DataModel.Mapping
{
	/// <summary>
	/// Cascade delete is turned off, so a customer that still has employees cannot be deleted until
	/// those employees are removed or reassigned.
	/// </summary>
	internal class EmployeeDataMap: EntityTypeConfiguration<Employee>
	{
		public EmployeeDataMap()
		{
			// Customer to Employee relationship maps one customer to many employees without cascade delete.
			this.HasRequired(a => a.Customer).WithMany(c => c.Employee).WillCascadeOnDelete(false);
		}
	}
}
