/*
 * Admin-only MVC controller for listing, viewing, creating, editing and deleting user profile
 * records, which also drives the linked identity accounts and roles. Index and the GET actions
 * project profile rows into view models through UserService queries. Create builds a UserData and
 * an account with the chosen role through UserDataService. Edit updates profile fields and
 * division, and Delete removes the account by its identity id. Each write action calls
 * UnitOfWork.Save after its service calls, and the form actions rebuild the role and division
 * lists whenever they redisplay the form.
 */
using Bakalarka.DatabaseEntry;
using BakalarkaSql.Filters;
using BakalarkaSql.Models;
using Zentevel.DataModel;
using Zentevel.Repository;
using Microsoft.AspNet.Identity.EntityFramework;
using Services;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using Microsoft.AspNet.Identity;
using System.Data;

namespace BakalarkaSql.Controllers
{
    [UserRoleName]
    [Authorize(Roles = "Admin")]
    public class UserDataController : Controller
    {
        #region Properties
        protected IUserDataService UserDataService { get; private set; }

        protected IUserService UserService { get; private set; }

        protected IUnitOfWork UnitOfWork { get; private set; }

        protected IDivisionService DivisionService { get; private set; }


        #endregion Properties

        #region Constructors
        /// <summary>
        /// Takes all its collaborators from the caller and keeps them for the controller's
        /// lifetime; the setters are private, so nothing outside the constructor replaces them.
        /// </summary>
        public UserDataController(IUserDataService userDataService, IUnitOfWork unitOfWork, IUserService userService,IDivisionService divisionService)
        {
            this.DivisionService = divisionService;
            this.UserService = userService;
            this.UnitOfWork = unitOfWork;
            this.UserDataService = userDataService;
        }
        #endregion Constructors

        // GET: UserData
        public ActionResult Index(string sort, string filterFirstName, string filterLastName, string filterEmail)
        {
            // The signed-in admin's own identity id is taken here so that the list that follows
            // leaves out the current user.
            var userId = User.Identity.GetUserId();
            // The projection stays an IQueryable, so the later ordering and filters join into one
            // database query that runs only at ToList.
            var query = UserService.GetQueryable().Where(u => u.UserId != userId).Select(u => new UserRegisterModel
            { FirstName = u.FirstName, LastName = u.LastName, Description = u.Description, Email = u.Email, PhoneNumber = u.PhoneNumber, UserDataId = u.UserDataId });
           
            #region filtering
           
            // Null filters from a missing query-string value become empty strings, so ViewData
            // always gets a string and the later IsNullOrEmpty checks skip them.
            if (filterFirstName == null)
            {
                filterFirstName = string.Empty;
            }

            if (filterLastName == null)
            {
                filterLastName = string.Empty;
            }

            if (filterEmail == null)
            {
                filterEmail = string.Empty;
            }

            #endregion filtering

            #region sorting
            // Only the eight listed keys apply an order; a null or unknown sort leaves the query
            // unordered. For example, sort="emailDesc" orders rows by Email from Z to A.
            switch (sort)
            {
                #region descending
                case "firstNameDesc":
                    query = query.OrderByDescending(p => p.FirstName);
                    break;
                case "lastNameDesc":
                    query = query.OrderByDescending(p => p.LastName);
                    break;
                case "emailDesc":
                    query = query.OrderByDescending(p => p.Email);
                    break;
                case "phoneDesc":
                    query = query.OrderByDescending(p => p.PhoneNumber);
                    break;
                #endregion descending

                //one way sorting
                case "firstName":
                    query = query.OrderBy(p => p.FirstName);
                    break;
                case "lastName":
                    query = query.OrderBy(p => p.LastName);
                    break;
                case "email":
                    query = query.OrderBy(p => p.Email);
                    break;
                case "phone":
                    query = query.OrderBy(p => p.PhoneNumber);
                    break;
            }
            #endregion sorting

            #region fill

            // Filters are exact equality, not substring matches: filterFirstName="Jan" keeps "Jan"
            // but not "Jana". Adding Where after OrderBy keeps the chosen order.
            if (!string.IsNullOrEmpty(filterFirstName))
            {
                query = query.Where(n => n.FirstName == filterFirstName);
            }

            if (!string.IsNullOrEmpty(filterLastName))
            {
                query = query.Where(n => n.LastName == filterLastName);
            }

            if (!string.IsNullOrEmpty(filterEmail))
            {
                query = query.Where(n => n.Email == filterEmail);
            }

            // The current sort and filter values are passed back to the view so it can keep them
            // in its links and inputs.
            ViewData.Add("sort", sort);
            ViewData.Add("filterFirstName", filterFirstName);
            ViewData.Add("filterLastName", filterLastName);
            ViewData.Add("filterEmail", filterEmail);

            #endregion fill

            // ToList runs the combined query against the database.
            return View(query.ToList());
        }

        /// <summary>
        /// Looks up one profile by UserDataId; SingleOrDefault throws if more than one row matches,
        /// and a missing id raises an exception instead of returning a not-found result.
        /// </summary>
        public ActionResult Detail(int id)
        {
            var user = UserService.GetQueryable().Where(u => u.UserDataId == id).Select(u => new UserRegisterModel
            { FirstName = u.FirstName, LastName = u.LastName, Description = u.Description, Email = u.Email, PhoneNumber = u.PhoneNumber, UserDataId = u.UserDataId })
                .SingleOrDefault();
            if (user == null)
            {
                throw new NullReferenceException("Uživatel nenalezen!");
            }
            return View(user);
        }

        /// <summary>
        /// Creates new user and his user data
        /// </summary>
        [HttpGet]
        public ActionResult Create()
        {
            var model = new UserWithRolesModel();
            FillRoleList(model);
            // ToList runs before Select so that ToString with InvariantCulture runs in memory
            // rather than inside the database query.
            model.DivisionList = DivisionService.GetQueryable().ToList().Select(d => new SelectListItem() { Text = d.Name, Value = d.DivisionId.ToString(CultureInfo.InvariantCulture) });
            return View(model);
        }

        /// <summary>
        /// Creates new user and his user data
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        public async Task<ActionResult> Create(UserWithRolesModel model)
        {
            #region validation

            // A duplicate e-mail only adds a model error, so the form is shown again instead of an
            // account being created.
            if (UserDataService.UserExist(model.Email))
            {
                ModelState.AddModelError("Email", "Uživatel s tímto emailem již existuje");
            }

            // ListValue carries the role chosen from the list that FillRoleList builds; an empty
            // value fails validation.
            if (string.IsNullOrEmpty(model.ListValue))
            {
                ModelState.AddModelError("ListValue", "Vyberte roli uživatele");
            }

            #endregion validation

            if (ModelState.IsValid)
            {
                // The new profile object is filled from the form before it is passed to CreateUser
                // together with the password and role.
                UserData userData = UserDataService.CreateUserData();
                userData.Email = model.Email;
                userData.FirstName = model.FirstName;
                userData.LastName = model.LastName;
                userData.PhoneNumber = model.PhoneNumber;
                userData.Description = model.Description;
                userData.DivisionId = model.DivisionId;

                try
                {
                    // The posted ListValue strings are compared with "Employee" and "Manager",
                    // which match the enum names that FillRoleList puts in the option values.
                    IdentityUser user;

                    //ovlivňujici prava uzivatele
                    if (model.ListValue == "Employee")
                    {
                        user = await UserDataService.CreateUser(userData.Email, model.Password, userData, UserRole.Employee);
                    }
                    else if (model.ListValue == "Manager")
                    {
                        user = await UserDataService.CreateUser(userData.Email, model.Password, userData, UserRole.Manager);
                    }

                    // The save comes after CreateUser so the profile and account changes are
                    // committed together before the redirect.
                    UnitOfWork.Save();
                    return RedirectToAction("Index");
                }
                catch (Exception ex)
                {
                    // Any failure from account creation or saving is shown as a form-level error,
                    // and the code below redisplays the form with its lists.
                    ModelState.AddModelError(string.Empty, ex.Message);
                }
            }

            // Select lists are not posted back, so they have to be built again before the view is
            // returned.
            FillRoleList(model);
            model.DivisionList = DivisionService.GetQueryable().ToList().Select(d => new SelectListItem() { Text = d.Name, Value = d.DivisionId.ToString(CultureInfo.InvariantCulture) });
            return View(model);
        }

        /// <summary>
        /// Loads the profile plus its identity UserId, which is then used to read the current role
        /// name.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> Edit(int id)
        {
            //ziskani userdat
            var user = UserService.GetQueryable().Where(p => p.UserDataId == id).Select(u => new UserWithRolesModel
            { FirstName = u.FirstName, LastName = u.LastName, Description = u.Description, Email = u.Email, PhoneNumber = u.PhoneNumber, UserDataId = u.UserDataId,UserId = u.UserId,DivisionId = u.DivisionId })
                .SingleOrDefault();

            if (user == null)
            {
                throw new NullReferenceException("Uživatel nenalezen!");
            }

            user.RoleName = await UserDataService.GetRoleName(user.UserId);

            // Marks the user's current division as selected so the dropdown opens on it.
            user.DivisionList = DivisionService.GetQueryable().ToList()
                .Select(d => new SelectListItem()
                {
                    Text = d.Name,
                    Value = d.DivisionId.ToString(CultureInfo.InvariantCulture),
                    Selected = d.DivisionId == user.DivisionId
                }
            );

            return View(user);
        }

        /// <summary>
        /// Removing these keys drops any validation errors for them, so only the editable profile
        /// fields decide IsValid.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult> Edit(UserWithRolesModel model, int id)
        {
            // The e-mail, password and role are set at creation and not edited here.
            foreach (var field in new[] { "Email", "Password", "ConfirmPassword", "ListValue" })
                ModelState.Remove(field);
            if (ModelState.IsValid)
            {
                // The stored record is loaded and only the listed fields are overwritten, so Email
                // and the account stay as they were.
                UserData userData = UserService.GetById(id);
                if (userData == null)
                    return HttpNotFound();

                userData.FirstName = model.FirstName;
                userData.LastName = model.LastName;
                userData.PhoneNumber = model.PhoneNumber;
                userData.Description = model.Description;

                // Both null and 0 mean no division. For example, posting DivisionId=0 stores null,
                // while posting 3 stores 3.
                if (model.DivisionId != null && model.DivisionId != 0)
                {
                    userData.DivisionId = model.DivisionId;
                }
                else
                {
                    userData.DivisionId = null;
                }

                // Update is followed by Save because the change is committed only when the unit of
                // work saves.
                UserService.Update(userData);
                UnitOfWork.Save();

                return RedirectToAction("Index");
            }

            var divisionId = User.Identity.GetUserId();
            // Rebuilding the list for the redisplayed form selects an entry only when the posted
            // DivisionId is not null and equals that division's id.
            model.DivisionList = DivisionService.GetQueryable().ToList()
                .Select(d => new SelectListItem()
                {
                    Text = d.Name,
                    Value = d.DivisionId.ToString(CultureInfo.InvariantCulture),
                    Selected = d.DivisionId == model.DivisionId && model.DivisionId != null
                }
            );


            // The route id is copied into the model so the redisplayed form keeps pointing at the
            // same record.
            model.UserDataId = id;

            return View(model);
        }

        [HttpPost]
        public ActionResult Delete(int id)
        {
            // The profile is looked up by UserDataId; DeleteUser then needs the linked identity
            // UserId.
            UserData userData = UserService.GetQueryable().SingleOrDefault(u => u.UserDataId == id);

            if (userData == null)
            {
                throw new NullReferenceException("Tento uživatel nebyl nalezen");
            }

            // The delete is keyed by the identity UserId, and the following Save commits it.
            UserDataService.DeleteUser(userData.UserId);    //  odstranit z asp tables
            UnitOfWork.Save();

            // Returns JSON rather than a view, so this action is meant for a script caller that
            // reads the success flag.
            return Json(new
            {
                success = true
            });
        }

        /// <summary>
        /// Naplneni listu pro roly
        /// </summary>
        /// <param name="model"></param>
        private void FillRoleList(UserWithRolesModel model)
        {

            // Option values are the enum names, which are the exact strings that the POST Create
            // action compares ListValue against.
            model.RoleList = new List<SelectListItem>()
            {
                new SelectListItem(){ Text = "Zaměstanec", Value = UserRole.Employee.ToString()},
                new SelectListItem(){ Text = "Manažer", Value = UserRole.Manager.ToString()},
            };
        }
    }
}
