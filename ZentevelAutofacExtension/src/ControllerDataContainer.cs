/*
 * Holds a controller's TempData and ViewData so other dependencies can reach them.
 */
using System.Web.Mvc;

namespace Zentevel.AutofacExtension
{
    public class ControllerDataContainer : IControllerDataContainer
    {
        public TempDataDictionary TempData { get; set; }

        /// <summary>
        /// 获取或设置与此操作关联的视图数据字典。
        /// </summary>
        public ViewDataDictionary ViewData { get; set; }
    }
}
