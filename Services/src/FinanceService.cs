/*
 * Gives repository access to Finance entities through the injected DbContext and adds nothing
 * else.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class FinanceService : Repository<Finance>, IFinanceService, IDependency
    {
        public FinanceService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
