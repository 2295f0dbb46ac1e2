/*
 * Gives repository access to OtherActivities entities through the injected DbContext, with no
 * members of its own.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class OtherActivitiesService : Repository<OtherActivities>, IOtherActivitiesService, IDependency
    {
        public OtherActivitiesService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
