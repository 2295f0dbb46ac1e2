// Stand-in for UserManager<TUser> of ASP.NET Identity 1.x, which no registry serves: creates users
// with a salted PBKDF2 hash of their password, checks a password at sign-in, and keeps their roles,
// all through the EF6 context that it is given.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity.EntityFramework;

namespace Microsoft.AspNet.Identity
{
    public class UserManager<TUser> where TUser : IdentityUser
    {
        private const int SaltSize = 16;
        private const int HashSize = 32;
        /// <summary>
        /// ASP.NET Identity's hasher uses 1000 iterations and puts a 0x00 version byte before the
        /// salt. This stub's 48-byte hashes therefore do not match that format in either direction.
        /// </summary>
        private const int Iterations = 10000;

        public UserManager(DbContext context)
        {
            Context = context;
        }

        protected DbContext Context { get; private set; }

        public Task<IdentityResult> CreateAsync(TUser user, string password)
        {
            // Only a taken name is refused here. ASP.NET Identity also runs its user and password
            // validators first.
            if (Context.Set<TUser>().Any(u => u.UserName == user.UserName))
            {
                return Task.FromResult(IdentityResult.Failed("Uživatelské jméno " + user.UserName + " je již obsazeno."));
            }
            user.PasswordHash = HashPassword(password);
            user.SecurityStamp = Guid.NewGuid().ToString();
            Context.Set<TUser>().Add(user);
            Context.SaveChanges();
            return Task.FromResult(IdentityResult.Success);
        }

        /// <summary>
        /// The user with this name and password, or null.
        /// </summary>
        public Task<TUser> FindAsync(string userName, string password)
        {
            var user = Context.Set<TUser>().SingleOrDefault(u => u.UserName == userName);
            return Task.FromResult(user != null && VerifyPassword(user.PasswordHash, password) ? user : null);
        }

        public Task<IdentityResult> AddToRoleAsync(string userId, string role)
        {
            var identityRole = Context.Set<IdentityRole>().SingleOrDefault(r => r.Name == role);
            if (identityRole == null)
            {
                return Task.FromResult(IdentityResult.Failed("Role " + role + " neexistuje."));
            }
            // No check for an existing link here, whereas ASP.NET Identity refuses a user already
            // in the role.
            Context.Set<IdentityUserRole>().Add(new IdentityUserRole { UserId = userId, RoleId = identityRole.Id });
            Context.SaveChanges();
            return Task.FromResult(IdentityResult.Success);
        }

        public Task<bool> IsInRoleAsync(string userId, string role)
        {
            return Task.FromResult(GetRoles(userId).Contains(role));
        }

        public IList<string> GetRoles(string userId)
        {
            return (from userRole in Context.Set<IdentityUserRole>()
                    join identityRole in Context.Set<IdentityRole>() on userRole.RoleId equals identityRole.Id
                    where userRole.UserId == userId
                    select identityRole.Name).ToList();
        }

        private static string HashPassword(string password)
        {
            var salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            return Convert.ToBase64String(salt.Concat(Derive(password, salt)).ToArray());
        }

        private static bool VerifyPassword(string passwordHash, string password)
        {
            if (string.IsNullOrEmpty(passwordHash) || password == null)
                return false;
            var stored = Convert.FromBase64String(passwordHash);
            if (stored.Length != SaltSize + HashSize)
                return false;
            var hash = Derive(password, stored.Take(SaltSize).ToArray());
            var difference = 0;
            for (var i = 0; i < HashSize; i++)
                difference |= hash[i] ^ stored[SaltSize + i];
            return difference == 0;
        }

        private static byte[] Derive(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                return pbkdf2.GetBytes(HashSize);
            }
        }
    }
}
