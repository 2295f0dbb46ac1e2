using Zentevel.DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Bakalarka.DatabaseEntry
{
    public interface IUserService : IRepository<UserData>, IDependency
    {
    }
}
