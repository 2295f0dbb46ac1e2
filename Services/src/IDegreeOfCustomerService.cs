/*
 * Repository contract for DegreeOfCustomer entities, marked IDependency for container
 * registration.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IDegreeOfCustomerService : IRepository<DegreeOfCustomer>, IDependency
    {
    }
}
