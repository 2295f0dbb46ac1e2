using System.Data.Entity;
using Zentevel.DependencyInterface;

namespace Zentevel.Repository
{
    /// <summary>
    /// IUnitOfWork over the request's DbContext, the one that the repositories share.
    /// </summary>
    public class UnitOfWork : IUnitOfWork, IDependency
    {
        public UnitOfWork(DbContext dbContext)
        {
            DbContext = dbContext;
        }

        protected DbContext DbContext { get; private set; }

        public void Save()
        {
            DbContext.SaveChanges();
        }
    }
}
