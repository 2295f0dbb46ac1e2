/*
 * Repository contract for OtherActivities entities, marked IDependency for container registration.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IOtherActivitiesService : IRepository<OtherActivities>, IDependency
    {
    }
}
