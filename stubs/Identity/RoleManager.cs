// Stand-in for RoleManager<TRole> of ASP.NET Identity 1.x, which no registry serves: finds and
// creates roles through the EF6 context that it is given.
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity.EntityFramework;

namespace Microsoft.AspNet.Identity
{
    public class RoleManager<TRole> where TRole : IdentityRole
    {
        public RoleManager(DbContext context)
        {
            Context = context;
        }

        protected DbContext Context { get; private set; }

        public Task<TRole> FindByNameAsync(string roleName)
        {
            return Task.FromResult(Context.Set<TRole>().SingleOrDefault(r => r.Name == roleName));
        }

        public Task<bool> RoleExistsAsync(string roleName)
        {
            return Task.FromResult(Context.Set<TRole>().Any(r => r.Name == roleName));
        }

        public Task<IdentityResult> CreateAsync(TRole role)
        {
            Context.Set<TRole>().Add(role);
            Context.SaveChanges();
            return Task.FromResult(IdentityResult.Success);
        }
    }
}
