/*
 * Manages invoice item categories for users in the Manager role. Index projects categories into
 * view models that include how many invoiced items use each, applies optional name sorting and
 * exact-name filtering, and hands the sort and filter values back to the view. Create, Edit and
 * Delete change entities through the category service, and nothing is stored until UnitOfWork.Save
 * is called. Delete refuses any category still in use and answers with JSON.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Web.Mvc;
using AutoMapper;
using BakalarkaSql.Filters;
using BakalarkaSql.Models;
using DataModel;
using Zentevel.Repository;
using Services;

namespace BakalarkaSql.Controllers
{
    [UserRoleName]
    [Authorize( Roles = "Manager" )]
    public class InvoiceItemCategoryController : Controller
    {
        public InvoiceItemCategoryController( IItemCategoryService itemCategoryService, IUnitOfWork unitOfWork, IInvoicedItemService invoicedItemService )
        {
            InvoicedItemService = invoicedItemService;
            UnitOfWork = unitOfWork;
            ItemCategoryService = itemCategoryService;
    }

        protected IItemCategoryService ItemCategoryService { get; private set; }
        protected IUnitOfWork UnitOfWork { get; private set; }
        protected IInvoicedItemService InvoicedItemService { get; private set; }

        public ActionResult Index( string sort, string filterName )
        {
            // This only builds a query. UsageCount is computed from the related items' count when
            // ToList runs at the end.
            var itemCategories = ItemCategoryService.GetQueryable().Select( c => new ItemCategoryModel
            {
                Name = c.Name,
                Description = c.Description,
                ItemCategoryId = c.ItemCategoryId,
                UsageCount = c.InvoicedItem.Count
            } );

            // A null filter becomes empty, so ViewData always holds a string and an empty value
            // means no filtering.
            if ( filterName == null )
                filterName = String.Empty;

            // Any other sort value, including null, leaves the query unordered.
            switch ( sort )
            {
                case( "name" ):
                    itemCategories = itemCategories.OrderBy( p => p.Name );
                    break;
                case( "nameDesc" ):
                    itemCategories = itemCategories.OrderByDescending( p => p.Name );
                    break;
            }

            // The match is exact, not partial: filter "Tools" matches a category named "Tools" but
            // not "Power Tools".
            if ( !String.IsNullOrEmpty( filterName ) )
                itemCategories = itemCategories.Where( n => n.Name == filterName  );

            ViewData.Add( "sort", sort );
            ViewData.Add( "filterName", filterName );

            return View( itemCategories.ToList() );
        }

        public ActionResult Create()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Create( ItemCategoryModel model )
        {
            if ( ModelState.IsValid )
            {
                // DynamicMap copies the model's matching properties onto the new entity before it
                // is inserted.
                var invoicedItem = ItemCategoryService.Create();
                Mapper.DynamicMap( model, invoicedItem );
                ItemCategoryService.Insert( invoicedItem );
                UnitOfWork.Save();
                return RedirectToAction( "Index" );
            }

            return View( model );
        }

        public ActionResult Edit( int id )
        {
            var category = ItemCategoryService.GetQueryable().Where( p => p.ItemCategoryId == id ).Select( p => new ItemCategoryModel
            {
                Name = p.Name,
                Description = p.Description,
                ItemCategoryId = p.ItemCategoryId
            } ).SingleOrDefault();

            // A missing category throws instead of returning a not-found result.
            if ( category == null )
                throw new NullReferenceException( "Kategorie nenalezena!" );

            return View( category );
        }

        [HttpPost]
        public ActionResult Edit( int id, ItemCategoryModel model )
        {
            if ( ModelState.IsValid )
            {
                // Only Name and Description are copied, so the route id, not the posted model,
                // decides which category changes.
                var category = ItemCategoryService.GetQueryable().SingleOrDefault( c => c.ItemCategoryId == id );

                if ( category == null )
                    throw new NullReferenceException( "Divize nenalezena!" );

                category.Name = model.Name;
                category.Description = model.Description;

                ItemCategoryService.Update( category );
                UnitOfWork.Save();
                return RedirectToAction( "Index" );
            }
            else
            {
                // The route id is restored on the model so the redisplayed form still targets the
                // same category.
                model.ItemCategoryId = id;
                return View(model);
            }
        }

        [HttpPost]
        public ActionResult Delete( int id )
        {
            // Include loads the related items so the usage check below sees them.
            var category = ItemCategoryService.GetQueryable().Include( c => c.InvoicedItem).SingleOrDefault( c => c.ItemCategoryId == id );

            if ( category == null )
                throw new NullReferenceException( "Kategorie nenalezena!" );

            // A category with even one invoiced item throws, so no delete or save happens.
            if ( category.InvoicedItem.Count > 0 )
                throw new Exception( "Tuto kategorii nelze smazat, je používána prvky faktury." );

            ItemCategoryService.Delete( category );
            UnitOfWork.Save();

            // Success is reported as JSON wrapping true; failures surface as exceptions.
            return Json( new JsonResultModel<bool>( true ) );
        }
    }
}
