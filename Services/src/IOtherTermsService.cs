/*
 * Repository contract for OtherTerms entities, marked IDependency for container registration.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IOtherTermsService : IRepository<OtherTerms>, IDependency
    {
    }
}
