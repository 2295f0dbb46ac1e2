/*
 * Repository for Employee entities over the injected DbContext, used by customer deletion to
 * remove a customer's employees.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class EmployeeService : Repository<Employee>, IEmployeeService, IDependency
    {
        public EmployeeService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
