using System.Data.Entity;
using Zentevel.DependecyInterface;

namespace Zentevel.Repository
{
    /// <summary>
    /// IUnityOfWork over the request's DbContext, the one that the repositories share.
    /// </summary>
    public class UnityOfWork : IUnityOfWork, IDependency
    {
        public UnityOfWork(DbContext dbContext)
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
