/*
 * Starts the application: makes the SQLite database from its schema when the file is absent,
 * switches off EF's initializers, builds the Autofac container for MVC, and maps the routes. On
 * each request it swaps the forms identity for the claims principal built from the ticket. When
 * the request ends, it disposes the request's Autofac scope.
 */
using System;
using System.Data.Entity;
using System.Data.SQLite;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using Autofac;
using BakalarkaSql.Controllers;
using BakalarkaSql.Filters;
using DataModel;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Zentevel.AutofacExtension;

namespace BakalarkaSql
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            CreateDatabase();
            // With the initializers nulled, EF neither creates nor checks these contexts' tables,
            // so the tables come only from Schema.sql.
            Database.SetInitializer<DataContext>(null);
            Database.SetInitializer<IdentityDbContext<IdentityUser>>(null);

            var builder = new ContainerBuilder();
            builder.RegisterModule(new RegisterDependencyModule(new HttpServerUtilityWrapper(Server)));
            builder.RegisterAssemblyTypes(typeof(MvcApplication).Assembly)
                .Where(t => typeof(IController).IsAssignableFrom(t))
                .RegisterControllerData();
            // The DataContext is shared per lifetime scope, so everything in one request that
            // takes a DbContext gets the same instance, and UnitOfWork.Save writes all their
            // changes.
            builder.RegisterType<DataContext>().As<DbContext>().InstancePerLifetimeScope();
            builder.RegisterType<IdentityDbContext<IdentityUser>>().AsSelf().InstancePerLifetimeScope();
            // UserManager and RoleManager share the request's IdentityDbContext.
            builder.Register(c => new UserManager<IdentityUser>(c.Resolve<IdentityDbContext<IdentityUser>>())).InstancePerLifetimeScope();
            builder.Register(c => new RoleManager<IdentityRole>(c.Resolve<IdentityDbContext<IdentityUser>>())).InstancePerLifetimeScope();
            DependencyResolver.SetResolver(new AutofacDependencyResolver(builder.Build()));

            GlobalFilters.Filters.Add(new HttpContextFilter());
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }

        protected void Application_PostAuthenticateRequest(object sender, EventArgs e)
        {
            // FormsAuthenticationModule sets a FormsIdentity only for a valid ticket. Only its own
            // members are used: on Mono it is no ClaimsIdentity, unlike in the reference assemblies.
            var identity = Context.User == null ? null : Context.User.Identity as FormsIdentity;
            if (identity != null)
            {
                // The ticket's "id|roles" data becomes Name, NameIdentifier and Role claims.
                // UserRoleNameAttribute and GetUserId read these claims.
                Context.User = AccountController.UserFromTicket(identity.Ticket);
            }
        }

        protected void Application_EndRequest(object sender, EventArgs e)
        {
            AutofacDependencyResolver.EndRequest(Context);
        }

        /// <summary>
        /// Makes the database from App_Data/Schema.sql when its file is missing.
        /// </summary>
        private static void CreateDatabase()
        {
            var dataDirectory = HostingEnvironment.MapPath("~/App_Data");
            var databaseFile = Path.Combine(dataDirectory, "Bakalarka.db");
            // An existing file is kept as it is, even if its tables differ from Schema.sql.
            if (File.Exists(databaseFile))
                return;

            // Foreign Keys=True turns on SQLite's foreign-key enforcement for the connection that
            // runs the schema script.
            using (var connection = new SQLiteConnection("Data Source=" + databaseFile + ";Foreign Keys=True"))
            using (var command = new SQLiteCommand(File.ReadAllText(Path.Combine(dataDirectory, "Schema.sql")), connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
