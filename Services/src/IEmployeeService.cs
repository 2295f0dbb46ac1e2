/*
 * Repository contract for Employee entities, marked IDependency for container registration.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IEmployeeService : IRepository<Employee>, IDependency
    {
    }
}
