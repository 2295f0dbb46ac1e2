using DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IAddressService : IRepository<Address>, IDependency
    {
    }
}
