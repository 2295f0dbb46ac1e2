/*
 * Adds an activation hook to a scanned registration so that each controller it builds copies its
 * TempData and ViewData into the IControllerDataContainer of its scope.
 */
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Autofac.Features.Scanning;
using System.Web.Mvc;

namespace Zentevel.AutofacExtension
{
    public static class RegisterControllerDataExtension
    {
        /// <summary>
        /// 开启<see cref="Controller.ViewData"/>与<see cref="Controller.TempData"/>的依赖注入，必须放在<see cref="ContainerBuilder.RegisterAssemblyTypes(System.Reflection.Assembly[])"/>之后调用
        /// </summary>
        public static IRegistrationBuilder<object, ScanningActivatorData, DynamicRegistrationStyle> RegisterControllerData(this IRegistrationBuilder<object, ScanningActivatorData, DynamicRegistrationStyle> builder)
        {
            return builder.OnActivated(e =>
            {
                // The scan this is applied to must yield only Controller types, since any other
                // instance fails this cast.
                var controller = (Controller)e.Instance;
                // Resolved in the activating scope, so with per-scope registration the
                // controller's own dependencies get this same instance and see the values once
                // set.
                var dataContainer = e.Context.Resolve<IControllerDataContainer>();
                dataContainer.TempData = controller.TempData;
                dataContainer.ViewData = controller.ViewData;
            });
        }
    }
}
