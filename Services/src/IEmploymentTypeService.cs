/*
 * Repository contract for EmploymentType entities, marked IDependency for container registration.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IEmploymentTypeService : IRepository<EmploymentType>, IDependency
    {
    }
}
