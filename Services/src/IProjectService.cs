/*
 * Extends the Project repository contract with deleting a project by id.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IProjectService : IRepository<Project>, IDependency
    {
        void DeleteProject(int id);
    }
}
