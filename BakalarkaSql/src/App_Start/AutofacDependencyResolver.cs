/*
 * Opens one Autofac lifetime scope per request on first use, keeps it in HttpContext.Items under
 * ScopeKey, and resolves every MVC service from it. EndRequest disposes that scope, so instances
 * registered per lifetime scope, such as the DbContext, last one request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Autofac;

namespace BakalarkaSql
{
    /// <summary>
    /// MVC's dependency resolver over the Autofac container, with one lifetime scope per request,
    /// disposed when the request ends.
    /// </summary>
    public class AutofacDependencyResolver : IDependencyResolver
    {
        private const string ScopeKey = "AutofacRequestScope";
        private readonly IContainer container;

        public AutofacDependencyResolver(IContainer container)
        {
            this.container = container;
        }

        public object GetService(Type serviceType)
        {
            return RequestScope.ResolveOptional(serviceType);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            // Resolving IEnumerable<T> gives every registration of the type, and an empty sequence
            // when there is none.
            return (IEnumerable<object>)RequestScope.Resolve(typeof(IEnumerable<>).MakeGenericType(serviceType));
        }

        public static void EndRequest(HttpContext context)
        {
            var scope = context.Items[ScopeKey] as IDisposable;
            if (scope != null)
                scope.Dispose();
        }

        private ILifetimeScope RequestScope
        {
            get
            {
                var items = HttpContext.Current.Items;
                var scope = items[ScopeKey] as ILifetimeScope;
                // The first call in a request creates the scope; later calls in the same request
                // reuse it.
                if (scope == null)
                    items[ScopeKey] = scope = container.BeginLifetimeScope();
                return scope;
            }
        }
    }
}
