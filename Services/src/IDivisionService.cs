using DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IDivisionService : IRepository<Division>, IDependency
    {
    }
}
