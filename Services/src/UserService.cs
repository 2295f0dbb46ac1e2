/*
 * Serves UserData through the inherited repository over a passed-in DbContext and adds no members.
 */
using System.Data.Entity;
using Bakalarka.DatabaseEntry;
using Zentevel.DataModel;
using Zentevel.Repository;

namespace Services
{
    public class UserService : Repository<UserData>, IUserService
    {
        public UserService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
