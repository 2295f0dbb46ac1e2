/*
 * Repository contract for Finance entities, marked IDependency for container registration.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IFinanceService : IRepository<Finance>, IDependency
    {
    }
}
