/*
 * Repository contract for UserData entities, marked IDependency for container registration.
 */
using Zentevel.DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Bakalarka.DatabaseEntry
{
    public interface IUserService : IRepository<UserData>, IDependency
    {
    }
}
