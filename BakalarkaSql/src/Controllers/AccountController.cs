/*
 * Checks the e-mail and password through UserManager and writes a forms cookie whose ticket user
 * data holds the user's id and roles as "id|role1,role2". On each request, Global.asax passes that
 * ticket to UserFromTicket, which turns it back into a claims principal. Signing out only clears
 * the forms cookie.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.Security;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;

namespace BakalarkaSql.Controllers
{
    /// <summary>
    /// Sign-in and sign-out with the forms cookie, whose ticket carries the user's id and roles.
    /// </summary>
    public class AccountController : Controller
    {
        public AccountController(UserManager<IdentityUser> userManager)
        {
            UserManager = userManager;
        }

        protected UserManager<IdentityUser> UserManager { get; private set; }

        [HttpGet]
        public ActionResult Login(string returnUrl)
        {
            ViewData["returnUrl"] = returnUrl;
            return View();
        }

        [HttpPost]
        public async Task<ActionResult> Login(string email, string password, string returnUrl)
        {
            var user = await UserManager.FindAsync(email, password);
            if (user == null)
            {
                ModelState.AddModelError(string.Empty, "Neplatný e-mail nebo heslo.");
                ViewData["returnUrl"] = returnUrl;
                ViewData["email"] = email;
                return View();
            }

            var cookie = FormsAuthentication.GetAuthCookie(user.UserName, false);
            // The issued ticket is decrypted and then encrypted again, so it keeps its name,
            // dates, persistence and path while only the user data is replaced.
            var issued = FormsAuthentication.Decrypt(cookie.Value);
            // A user with id u7 and the single role Manager gets user data "u7|Manager".
            // UserFromTicket splits it on '|' first and then on ','.
            var roles = string.Join(",", UserManager.GetRoles(user.Id));
            cookie.Value = FormsAuthentication.Encrypt(new FormsAuthenticationTicket(issued.Version, issued.Name,
                issued.IssueDate, issued.Expiration, issued.IsPersistent, user.Id + "|" + roles, issued.CookiePath));
            Response.Cookies.Add(cookie);

            // Only a local returnUrl is followed. Anything else, including an empty one, goes to
            // Home/Index.
            if (Url.IsLocalUrl(returnUrl))
                return Redirect(returnUrl);
            return RedirectToAction("Index", "Home");
        }

        public ActionResult LogOff()
        {
            FormsAuthentication.SignOut();
            return RedirectToAction("Login");
        }

        /// <summary>
        /// The request's user from the ticket that Login wrote: the user's id as the
        /// NameIdentifier claim and a Role claim for each role.
        /// </summary>
        public static ClaimsPrincipal UserFromTicket(FormsAuthenticationTicket ticket)
        {
            var data = ticket.UserData.Split('|');
            var identity = new ClaimsIdentity("Forms");
            identity.AddClaim(new Claim(ClaimTypes.Name, ticket.Name));
            identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, data[0]));
            // With no roles the text after '|' is empty, and RemoveEmptyEntries then adds no Role
            // claim.
            identity.AddClaims(data[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(role => new Claim(ClaimTypes.Role, role)));
            return new ClaimsPrincipal(identity);
        }
    }
}
