/*
 * Links application user records (UserData) to ASP.NET Identity accounts and roles. CreateUser
 * creates the identity account, makes sure the chosen role exists and assigns it, then fills the
 * UserData with the login and new identity Id and passes it to the repository. DeleteUser works in
 * the other direction. It removes the user's messages and detaches their other activities and
 * terms, then deletes the UserData and saves through the unit of work. After that it removes the
 * identity claims, logins and account in a second save on the identity context.
 */
using Bakalarka.DatabaseEntry;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using Zentevel.DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;

namespace Services
{
	public class UserDataService: IUserDataService, IDependency
	{
		protected UserManager<IdentityUser> UserManager { get; private set; }
		protected RoleManager<IdentityRole> RoleManager { get; private set; }
		protected IRepository<UserData> UserDataRepository { get; private set; }
		protected IUnitOfWork UnitOfWork { get; private set; }
		protected IMessageService MessageService { get; private set; }
		protected IdentityDbContext<IdentityUser> IdentityDbContext { get; private set; }
		public UserDataService(
			UserManager<IdentityUser> userManager, 
			RoleManager<IdentityRole> roleManager,
			IRepository<UserData> userDataRepository,
			IUnitOfWork unitOfWork,
			IMessageService messageService,
			IdentityDbContext<IdentityUser> identityDbContext)
		{
			IdentityDbContext = identityDbContext;
			MessageService = messageService;
			UnitOfWork = unitOfWork;
			UserDataRepository = userDataRepository;
			RoleManager = roleManager;
			UserManager = userManager;
		}

		public UserData CreateUserData()
		{
			return UserDataRepository.Create();
		}

		public async Task<bool> IsInRole(string userId, string role)
		{
			return await UserManager.IsInRoleAsync(userId, role);
		}

		public async Task<string> GetRoleName(string userId)
		{
			// SingleOrDefault returns null when the user has no role and throws when the user has
			// two or more roles.
			var role = UserManager.GetRoles(userId).SingleOrDefault();
			return role;
		}
		public void Insert(UserData entity)
		{
			UserDataRepository.Insert(entity);
		}
		public bool UserExist(string email)
		{
			// Passed to Queryable.Any as an expression tree, so the repository's query provider
			// evaluates the email comparison.
			Expression<Func<UserData, bool>> hasEmail = s => s.Email == email;
			return UserDataRepository.GetQueryable().Any(hasEmail);
		}
		public async Task<IdentityUser> CreateUser(string login, string password, UserData userData, UserRole userRole)
		{
			var identityUser = new IdentityUser(login);

			// Identity validates the password here. On failure the method throws with the joined
			// error messages, and no role or UserData is touched.
			var result = await UserManager.CreateAsync(identityUser, password);

			if(!result.Succeeded) {
				throw new InvalidOperationException(string.Join(" ", result.Errors));
			}

			IdentityRole iR = null;

			// Each case finds its role by name, creates it the first time it is needed, then adds
			// the user to it. A UserRole value outside these three cases leaves the user with no
			// role. A throw from here on leaves the account from CreateAsync in place.
			switch (userRole)
			{
				case UserRole.Admin:
					{
						iR = await RoleManager.FindByNameAsync("Admin");
						if (iR == null)
						{
							iR = new IdentityRole("Admin");
							result = await RoleManager.CreateAsync(iR);
							if (!result.Succeeded)
							{
								throw new InvalidOperationException(string.Join(" ", result.Errors));
							}
						}
						result = await UserManager.AddToRoleAsync(identityUser.Id, "Admin");
						if (!result.Succeeded)
						{
							throw new InvalidOperationException(string.Join(" ", result.Errors));
						}
					}
					break;
				case UserRole.Employee:
					{
						iR = await RoleManager.FindByNameAsync("Employee");
						if (iR == null)
						{
							iR = new IdentityRole("Employee");
							result = await RoleManager.CreateAsync(iR);
							if (!result.Succeeded)
							{
								throw new InvalidOperationException(string.Join(" ", result.Errors));
							}
						}
						result = await UserManager.AddToRoleAsync(identityUser.Id, "Employee");
						if (!result.Succeeded)
						{
							throw new InvalidOperationException(string.Join(" ", result.Errors));
						}
					}
					break;
				case UserRole.Manager:
					{
						iR = await RoleManager.FindByNameAsync("Manager");
						if (iR == null)
						{
							iR = new IdentityRole("Manager");
							result = await RoleManager.CreateAsync(iR);
							if (!result.Succeeded)
							{
								throw new InvalidOperationException(string.Join(" ", result.Errors));
							}
						}
						result = await UserManager.AddToRoleAsync(identityUser.Id, "Manager");
						if (!result.Succeeded)
						{
							throw new InvalidOperationException(string.Join(" ", result.Errors));
						}
					}
					break;
			}
			
			// The UserData is tied to the account through the generated identity Id. This method
			// never calls UnitOfWork.Save after Insert.
			userData.UserName = login;
			userData.UserId = identityUser.Id;
			Insert(userData);
			return identityUser;
		}
		public async Task<IdentityResult> DeleteUser(string userId)
		{
			// Eager-loads the four collections handled below. Single throws if no UserData has
			// this UserId.
			var userData = UserDataRepository.GetQueryable().Include(a=>a.SendMessages).Include(a=>a.Message).Include(a=>a.OtherActivities).Include(a=>a.OtherTerms).Single(d => d.UserId == userId);
			if (userData.SendMessages.Any())
			{
				// Loops over a copy, so the live navigation collection is not enumerated while its
				// messages are deleted.
				foreach (var item in userData.SendMessages.ToList())
				{
					MessageService.Delete(item);
				}
			}
			if (userData.Message.Any())
			{
				foreach (var item in userData.Message.ToList())
				{
					MessageService.Delete(item);
				}
			}
			if (userData.OtherActivities.Any())
			{
				foreach (var item in userData.OtherActivities.ToList())
				{
					// Activities and terms are kept but unlinked by clearing their foreign key
					// before the UserData row is deleted.
					item.UserDataId = null;
				}
			}
			if (userData.OtherTerms.Any())
			{
				foreach (var item in userData.OtherTerms.ToList())
				{
					item.UserDataId = null;
				}
			}
			UserDataRepository.Delete(userData);
			// Commits the message deletions, the unlinking and the UserData removal before any
			// identity data is touched.
			UnitOfWork.Save();

			var userClaim = IdentityDbContext.Set<IdentityUserClaim>();
			var userLogins = IdentityDbContext.Set<IdentityUserLogin>();

			// Claims and logins are queued for removal alongside the user row and committed
			// together by the SaveChanges below.
			userClaim.RemoveRange(userClaim.Where(c => c.User.Id == userData.UserId));
			userLogins.RemoveRange(userLogins.Where(l => l.UserId == userData.UserId));

			var user = IdentityDbContext.Users.Single(u => u.Id == userData.UserId);
			this.IdentityDbContext.Users.Remove(user);
			IdentityDbContext.SaveChanges();

			return IdentityResult.Success;
		}
		public async Task<bool> AdminExist()
		{
			// Checks only that the Admin role exists, not that any user holds it.
			return await RoleManager.RoleExistsAsync("Admin");
		}
	}

}
