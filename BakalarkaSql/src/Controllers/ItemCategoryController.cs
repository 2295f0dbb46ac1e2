/*
 * Serves pages to list, create, edit and delete item categories, using an injected category
 * service and unit of work. Reads project entities into ItemCategoryModel objects. Writes change
 * entities through the service and reach storage only when UnitOfWork.Save runs, so each write
 * action calls Save before it redirects or answers.
 */
using AutoMapper;
using BakalarkaSql.Filters;
using BakalarkaSql.Models;
using System.Linq;
using System.Web.Mvc;
using DataModel;
using Zentevel.Repository;
using Services;

namespace BakalarkaSql.Controllers
{
    [UserRoleName]
    public class ItemCategoryController : Controller
    {
        public ItemCategoryController(IItemCategoryService itemCategoryService, IUnitOfWork unitOfWork)
        {
            UnitOfWork = unitOfWork;
            ItemCategoryService = itemCategoryService;
        }

        protected IItemCategoryService ItemCategoryService { get; private set; }
        protected IUnitOfWork UnitOfWork { get; private set; }

        public ActionResult Index()
        {
            // The projection stays an IQueryable, so the query runs only when the view enumerates
            // it.
            IQueryable<ItemCategoryModel> itemCategories =
                ItemCategoryService.GetQueryable().Select(i => new ItemCategoryModel
                {
                    Name = i.Name,
                    Description = i.Description,
                    ItemCategoryId = i.ItemCategoryId
                });
            return View(itemCategories);
        }

        [HttpGet]
        public ActionResult Create()
        {
            ItemCategoryModel model = new ItemCategoryModel();
            return View(model);
        }

        [HttpPost]
        public ActionResult Create(ItemCategoryModel model)
        {
            if (ModelState.IsValid)
            {
                // The service supplies a new entity, and DynamicMap copies the form's properties
                // onto it by matching names.
                ItemCategory result = ItemCategoryService.Create();
                Mapper.DynamicMap(model, result);
                ItemCategoryService.Insert(result);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            // Invalid input shows the form again with the entered values and validation messages.
            return View(model);
        }

        [HttpGet]
        public ActionResult Edit(int id)
        {
            // SingleOrDefault gives null when no category has this id, and throws if more than one
            // matches.
            ItemCategoryModel result = ItemCategoryService
                .GetQueryable()
                .Where(p => p.ItemCategoryId == id)
                .Select(p => new ItemCategoryModel
                {
                    Name = p.Name,
                    Description = p.Description,
                    ItemCategoryId = p.ItemCategoryId
                }).OrderBy(p => p.ItemCategoryId)
                .SingleOrDefault();
            if (result == null)
            {
                throw new System.NullReferenceException("Kategorie nenalezena!");
            }

            return View(result);
        }

        [HttpPost]
        public ActionResult Edit(ItemCategoryModel model, int id)
        {
            if (ModelState.IsValid)
            {
                // The tracked entity is loaded by the route id, and only Name and Description are
                // copied from the form, so a posted ItemCategoryId has no effect.
                ItemCategory item = ItemCategoryService.GetQueryable()
                    .SingleOrDefault(c => c.ItemCategoryId == id);
                if (item == null)
                {
                    throw new System.NullReferenceException("Kategorie nenalezena!");
                }
                item.Name = model.Name;
                item.Description = model.Description;
                ItemCategoryService.Update(item);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            // Setting the id again keeps the redisplayed form tied to the category being edited.
            model.ItemCategoryId = id;
            return View(model);
        }

        [HttpPost]
        public ActionResult Delete(int id)
        {
            // An unknown id answers not found; otherwise the category is deleted.
            var item = ItemCategoryService.GetById(id);
            if (item == null)
                return HttpNotFound();
            ItemCategoryService.Delete(item);
            UnitOfWork.Save();
            // The caller gets a JSON object instead of a redirect.
            return Json(new { success = true });
        }
    }
}
