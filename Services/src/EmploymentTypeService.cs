/*
 * Gives repository access to EmploymentType entities through the injected DbContext and adds
 * nothing else.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class EmploymentTypeService : Repository<EmploymentType>, IEmploymentTypeService, IDependency
    {
        public EmploymentTypeService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
