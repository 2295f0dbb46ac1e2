using DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IFinanceService : IRepository<Finance>, IDependency
    {
    }
}
