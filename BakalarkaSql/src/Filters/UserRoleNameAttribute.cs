using System.Security.Claims;
using System.Web.Mvc;

namespace BakalarkaSql.Filters
{
    /// <summary>
    /// Admits signed-in users (anyone where the action or controller is marked [AllowAnonymous])
    /// and hands the user's role name to the layout in ViewBag.UserRoleName, which shows that
    /// role's menu.
    /// </summary>
    public class UserRoleNameAttribute : AuthorizeAttribute
    {
        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            base.OnAuthorization(filterContext);
            var identity = filterContext.HttpContext.User.Identity as ClaimsIdentity;
            var role = identity == null ? null : identity.FindFirst(ClaimTypes.Role);
            filterContext.Controller.ViewBag.UserRoleName = role == null ? null : role.Value;
        }
    }
}
