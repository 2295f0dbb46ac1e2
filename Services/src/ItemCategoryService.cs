/*
 * Gives repository access to ItemCategory entities through the injected DbContext and adds nothing
 * else.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class ItemCategoryService : Repository<ItemCategory>, IItemCategoryService, IDependency
    {
        public ItemCategoryService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
