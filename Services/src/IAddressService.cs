/*
 * Repository contract for Address entities, marked IDependency for container registration.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IAddressService : IRepository<Address>, IDependency
    {
    }
}
