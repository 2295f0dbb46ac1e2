/*
 * Serves the signed-in user's dashboard, two static pages, and an anonymous action that creates
 * the single admin account. Index loads the current user's record with its messages, activities
 * and terms through UserService, then counts and picks items in memory to build a
 * PersonalInfoModel. AddAdmin asks UserDataService whether the fixed admin email exists, builds
 * user data with UserService.Create, creates the account with a password from app settings, and
 * then calls Save on the unit of work. The three services arrive through the constructor and can't
 * be replaced from outside.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using BakalarkaSql.Models;
using Microsoft.AspNet.Identity;
using Zentevel.DataModel;
using DataModel;
using Services;
using System.Data.Entity;
using Bakalarka.DatabaseEntry;

namespace BakalarkaSql.Controllers
{
    /// <summary>
    /// Authorize covers every action except those marked AllowAnonymous, which here is only
    /// AddAdmin.
    /// </summary>
    [Filters.UserRoleName]
    [Authorize(Roles = "Admin,Manager,Employee")]
    public class HomeController : Controller
    {
        /// <summary>
        /// Initialize this with constructor.
        /// </summary>
        public HomeController(IUserDataService userDataService, IUserService userService, Zentevel.Repository.IUnitOfWork unitOfWork)
        {
            UnitOfWork = unitOfWork;
            UserService = userService;
            UserDataService = userDataService;
        }

        /// <summary>
        /// Returns or sets UserDataService
        /// </summary>
        protected IUserDataService UserDataService { get; private set; }

        /// <summary>
        /// Returns or sets UserService
        /// </summary>
        protected IUserService UserService { get; private set; }

        /// <summary>
        /// Return UnitOfWork
        /// </summary>
        protected Zentevel.Repository.IUnitOfWork UnitOfWork { get; private set; }

        public ActionResult Index()
        {    
            // Authorize ensures a signed-in user, so the id comes from the authenticated identity.
            string userId = User.Identity.GetUserId();
            // Include eager-loads the three collections, so the counts after AsEnumerable run over
            // loaded data in memory, as does DateTime.Now. SingleOrDefault yields null when no row
            // matches and throws if several share the id. MeetingsCount uses strictly after now,
            // but LastTerm uses at-or-after, so a term dated exactly now is listed but not
            // counted. Messages come newest first and activities in id order, each capped at three
            // unread or undone items. The Take results are deferred and are only enumerated when
            // the view reads them.
            var info = UserService.GetQueryable().Include(u => u.Message).Include(u => u.OtherActivities).Include(u => u.OtherTerms)
                .Where(u => u.UserId == userId)
                .AsEnumerable()
                .Select(u => new PersonalInfoModel()
                    {
                        MeetingsCount = u.OtherTerms.Count(a => a.Date > DateTime.Now),
                        MessageCount = u.Message.Count(m => m.Readed == false),
                        TaskCount = u.OtherActivities.Count(a=> a.Done==false),
                        LastMessages = u.Message.OrderByDescending(m => m.Date).Where(m=>m.Readed==false).Select(m => new MessageModel
                                                                                                                {
                                                                                                                AuthorName = m.AuthorName,
                                                                                                                Subject = m.Subject
                                                                                                                }).Take(3),
                        LastActivities = u.OtherActivities.OrderBy(m => m.OtherActivitiesId).Where(m=>m.Done==false).Select(m => new OtherActivitiesModel
                                                                                                                {
                                                                                                                Name=m.Name,
                                                                                                                Estimate = m.Estimate
                                                                                                                }).Take(3),
                        LastTerm = u.OtherTerms.OrderBy(m => m.Date).Where(m=>m.Date>=DateTime.Now).Select(m => new OtherTermsModel
                                                                                                                {
                                                                                                                Name = m.Name,
                                                                                                                Date = m.Date
                                                                                                                }).Take(3)
                    })
                    .SingleOrDefault();
            // The model may be null if the user has no matching record.
            return View(info);
        }

        /// <summary>
        /// About and Contact only pass a fixed message through ViewBag.
        /// </summary>
        public ActionResult About()
        {
            ViewBag.Message = "Your application description page.";

            return View();
        }

        public ActionResult Contact()
        {
            ViewBag.Message = "Your contact page.";

            return View();
        }

        /// <summary>
        /// Action for add new admin.
        /// </summary>
        /// <returns></returns>
        [AllowAnonymous]
        public async Task<ActionResult> AddAdmin()
        {
            // The outer try covers the existence check and Create; the inner one covers account
            // creation and saving. Both return the exception message as plain content.
            try
            {
                Zentevel.DataModel.UserData newUserData;

                //Look if admin exist, if exist show error message else creat new user
                if (UserDataService.UserExist("admin@admin.example") == true)
                {
                    return Content("Adminitrátor již existuje a nelze vytvořit druhého.");
                }
                else
                {
                    newUserData = UserService.Create();
                    newUserData.Email = "admin@admin.example";
                    newUserData.FirstName = "Admin";
                    newUserData.LastName = "Admin";
                    newUserData.PhoneNumber = "000";

                }

                try
                {

                    // The password is read from the AdminPassword app setting at call time, and
                    // the account gets the Admin role.
                    await UserDataService.CreateUser("admin@admin.example", System.Web.Configuration.WebConfigurationManager.AppSettings["AdminPassword"], newUserData, UserRole.Admin);
                    // Save runs only if CreateUser completed without throwing.
                    UnitOfWork.Save();
                }
                catch (Exception ex)
                {
                    return Content(ex.Message);
                }

                // The Czech reply gives the login email and says the password is whatever
                // AdminPassword is set to in Web.config.
                return Content("Adminitrátor byl vytvořen. Přihlašovací údaje: admin@admin.example heslo: podle nastavení AdminPassword ve Web.config");
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

    }
}
