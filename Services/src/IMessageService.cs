/*
 * Repository contract for Message entities, marked IDependency for container registration.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IMessageService : IRepository<Message>, IDependency
    {
    }
}
