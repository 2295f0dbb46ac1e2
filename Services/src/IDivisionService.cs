/*
 * Repository contract for Division entities, marked IDependency for container registration.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IDivisionService : IRepository<Division>, IDependency
    {
    }
}
