/*
 * Loads each assembly from the site's bin folder and registers every concrete type assignable to
 * IDependency under all its implemented interfaces, one instance per lifetime scope. The server
 * utility given to the constructor maps the bin path when Load runs, so it is needed then.
 */
using System;
using System.Web;
using System.Reflection;
using System.Linq;
using System.IO;
using Autofac;
using Zentevel.DependencyInterface;

namespace Zentevel.AutofacExtension
{
    public class RegisterDependencyModule : Autofac.Module
    {
        public RegisterDependencyModule(HttpServerUtilityBase httpServerUtility)
        {
            HttpServerUtility = httpServerUtility;
        }

        protected HttpServerUtilityBase HttpServerUtility { get; private set; }

        protected override void Load(ContainerBuilder builder)
        {
            var webBinPath = HttpServerUtility.MapPath("~/bin");
            // Only the top level of bin is searched, and an empty folder registers nothing.
            var assemblyFiles = Directory.GetFiles(webBinPath, "*.dll");
            foreach (var assemblyFile in assemblyFiles)
            {
                var assemblyName = Path.GetFileNameWithoutExtension(assemblyFile);
                // A file named only ".dll" yields an empty name and is skipped.
                if (string.IsNullOrWhiteSpace(assemblyName))
                    continue;

                // Loads by file name, so the assembly's simple name must match it. A file that
                // does not load (one whose name does not match, or a native library) is skipped.
                Assembly assembly;
                try
                {
                    assembly = Assembly.Load(assemblyName);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                catch (IOException)
                {
                    continue;
                }

                // Each assembly is scanned on its own, so one interface may get several
                // implementations; Autofac resolves the one registered last.
                builder.RegisterAssemblyTypes(assembly)
                    .Where(t => typeof(IDependency).IsAssignableFrom(t))
                    .AsImplementedInterfaces()
                    .InstancePerLifetimeScope();
            }
        }
    }
}
