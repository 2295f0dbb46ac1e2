/*
 * Gives repository access to DegreeOfCustomer entities through the injected DbContext, with no
 * members of its own.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class DegreeOfCustomerService : Repository<DegreeOfCustomer>, IDegreeOfCustomerService, IDependency
    {
        public DegreeOfCustomerService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
