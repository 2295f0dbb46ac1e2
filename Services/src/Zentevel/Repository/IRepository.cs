using System.Linq;

namespace Zentevel.Repository
{
    /// <summary>
    /// Data access to one entity type; changes are written by IUnitOfWork.Save.
    /// </summary>
    public interface IRepository<T> where T : class
    {
        IQueryable<T> GetQueryable();
        T Create();
        void Insert(T entity);
        void Update(T entity);
        void Delete(T entity);
        /// <summary>
        /// The entity with this key, or null.
        /// </summary>
        T GetById(object id);
    }
}
