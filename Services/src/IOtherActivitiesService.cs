using DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IOtherActivitiesService : IRepository<OtherActivities>, IDependency
    {
    }
}
