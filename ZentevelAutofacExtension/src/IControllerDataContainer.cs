/*
 * Contract for the controller data holder; deriving from IDependency lets the bin-folder scan
 * register implementations per lifetime scope.
 */
using System.Web.Mvc;
using Zentevel.DependencyInterface;

namespace Zentevel.AutofacExtension
{
    public interface IControllerDataContainer : IDependency
    {
        /// <summary>
        /// 获取或设置与此操作关联的临时数据字典。
        /// </summary>
        TempDataDictionary TempData { get; set; }
        
        /// <summary>
        /// 获取或设置与此操作关联的视图数据字典。
        /// </summary>
        ViewDataDictionary ViewData { get; set; }
    }
}
