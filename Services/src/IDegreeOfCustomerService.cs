using DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IDegreeOfCustomerService : IRepository<DegreeOfCustomer>, IDependency
    {
    }
}
