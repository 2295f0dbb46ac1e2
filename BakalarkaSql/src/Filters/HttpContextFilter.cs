using System.Web;
using System.Web.Mvc;

namespace BakalarkaSql.Filters
{
    /// <summary>
    /// Mono's System.Web has no ASP.NET synchronization context, so after an await in an async
    /// action HttpContext.Current is null and the view is not found; this global filter puts the
    /// request's context back.
    /// </summary>
    public class HttpContextFilter : IActionFilter, IResultFilter
    {
        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
        }

        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
            Restore(filterContext.HttpContext);
        }

        public void OnResultExecuting(ResultExecutingContext filterContext)
        {
            Restore(filterContext.HttpContext);
        }

        public void OnResultExecuted(ResultExecutedContext filterContext)
        {
        }

        private static void Restore(HttpContextBase context)
        {
            if (HttpContext.Current == null)
                HttpContext.Current = context.ApplicationInstance.Context;
        }
    }
}
