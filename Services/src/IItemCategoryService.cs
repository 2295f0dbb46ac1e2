/*
 * Repository contract for ItemCategory entities, marked IDependency for container registration.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IItemCategoryService : IRepository<ItemCategory>, IDependency
    {
    }
}
