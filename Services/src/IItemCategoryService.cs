using DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IItemCategoryService : IRepository<ItemCategory>, IDependency
    {
    }
}
