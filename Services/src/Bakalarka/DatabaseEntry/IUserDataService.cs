/*
 * Declares asynchronous operations for creating, checking and deleting users, together with their
 * role and their UserData record; the file gives only the signatures.
 */
using System.Threading.Tasks;
using Zentevel.DataModel;
using Zentevel.DependencyInterface;
using Microsoft.AspNet.Identity.EntityFramework;

namespace Bakalarka.DatabaseEntry
{
    public interface IUserDataService : IDependency
    {
        /// <summary>
        /// Joins a login and password to a UserData record and one of the three UserRole values.
        /// </summary>
        Task<IdentityUser> CreateUser(string login, string password, UserData userData, Services.UserRole userRole);
        void Insert(UserData entity);
        UserData CreateUserData();
        bool UserExist(string email);
        Task<bool> IsInRole(string userId, string role);
        Task<string> GetRoleName(string userId);
        Task<Microsoft.AspNet.Identity.IdentityResult> DeleteUser(string userId);
        Task<bool> AdminExist(); 
    }
}
