/*
 * Gives repository access to Division entities through the injected DbContext and adds nothing
 * else.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class DivisionService : Repository<Division>, IDivisionService, IDependency
    {
        public DivisionService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
