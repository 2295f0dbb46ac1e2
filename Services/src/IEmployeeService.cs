using DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IEmployeeService : IRepository<Employee>, IDependency
    {
    }
}
