using DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IEmploymentTypeService : IRepository<EmploymentType>, IDependency
    {
    }
}
