/*
 * Works on the DbSet<T> of the DbContext it is given. Insert, Update and Delete only stage changes
 * in that context, and nothing reaches the database until SaveChanges runs, for example through
 * UnitOfWork.Save.
 */
using System.Data.Entity;
using System.Linq;

namespace Zentevel.Repository
{
    /// <summary>
    /// IRepository over the request's DbContext.
    /// </summary>
    public class Repository<T> : IRepository<T> where T : class
    {
        public Repository(DbContext dbContext)
        {
            DbContext = dbContext;
        }

        protected DbContext DbContext { get; private set; }

        protected DbSet<T> DbSet
        {
            get { return DbContext.Set<T>(); }
        }

        public IQueryable<T> GetQueryable()
        {
            return DbSet;
        }

        public T Create()
        {
            return DbSet.Create();
        }

        public void Insert(T entity)
        {
            DbSet.Add(entity);
        }

        public void Update(T entity)
        {
            // Attaching the entity and then marking it Modified flags every property, so a
            // detached entity is written whole on save.
            DbSet.Attach(entity);
            DbContext.Entry(entity).State = EntityState.Modified;
        }

        public void Delete(T entity)
        {
            DbSet.Remove(entity);
        }

        public T GetById(object id)
        {
            return DbSet.Find(id);
        }
    }
}
