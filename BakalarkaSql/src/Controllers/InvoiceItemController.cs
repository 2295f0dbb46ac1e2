/*
 * Manager-only MVC controller that lists, shows, creates, edits and deletes invoiced items. Reads
 * go through InvoicedItemService.GetQueryable and are projected into view models, so the invoice
 * and category names come from the related Invoice and ItemCategory entities. Writes go through
 * the service, and each successful write action then commits with UnitOfWork.Save. Create and Edit
 * fill their invoice and category drop-down lists from InvoiceService and ItemCategoryService,
 * both when the form is first shown and again when a posted form fails validation. An unknown item
 * id makes the action throw a NullReferenceException instead of returning a not-found result.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BakalarkaSql.Filters;
using BakalarkaSql.Models;
using DataModel;
using Zentevel.Repository;
using Services;

namespace BakalarkaSql.Controllers
{
    /// <summary>
    /// Both attributes apply to every action, and Authorize admits only users in the Manager role.
    /// </summary>
    [UserRoleName]
    [Authorize(Roles = "Manager")]
    public class InvoiceItemController : Controller
    {
        /// <summary>
        /// All four dependencies are set once in the constructor, and the private setters keep them
        /// from being replaced later.
        /// </summary>
        protected IInvoicedItemService InvoicedItemService { get; private set; }
        protected IUnitOfWork UnitOfWork { get; private set; }
        protected IInvoiceService InvoiceService { get; private set; }
        protected IItemCategoryService ItemCategoryService { get; private set; }

        public InvoiceItemController(IInvoicedItemService invoicedItemService,
            IUnitOfWork unitOfWork,
            IInvoiceService invoiceService,
            IItemCategoryService itemCategoryService)
        {
            this.ItemCategoryService = itemCategoryService;
            this.InvoiceService = invoiceService;
            this.UnitOfWork = unitOfWork;
            this.InvoicedItemService = invoicedItemService;
        }

        public ActionResult Index(string sort, string filterName, string filterInvoiceName)
        {
            // The projection is deferred, so the sort and filters below are chained onto it and
            // nothing is read until ToList at the end.
            var items = InvoicedItemService.GetQueryable().Select(i => new InvoicedItemModel
            {
                Name = i.Name,
                Description = i.Description,
                Count = i.Count,
                InvoicedItemId = i.InvoicedItemId,
                Prize = i.Prize,
                CompanyId = i.CompanyId,
                InvoiceName = i.Invoice.Name,
                CategoryName = i.ItemCategory.Name
                
            });
            // Null filters become empty strings, so the view gets an empty string in ViewData and
            // the IsNullOrEmpty checks below skip filtering.
            if (filterName == null)
            {
                filterName = string.Empty;
            }
            if (filterInvoiceName == null)
            {
                filterInvoiceName = string.Empty;
            }
            // Only these four keys apply an ordering, and any other value, including null, leaves
            // the source order. For example, sort "prizeDesc" lists the highest Prize first.
            switch (sort)
            {
                case "name":
                    items = items.OrderBy(p => p.Name);
                    break;
                case "nameDesc":
                    items = items.OrderByDescending(p => p.Name);
                    break;
                case "prize":
                    items = items.OrderBy(p => p.Prize);
                    break;
                case "prizeDesc":
                    items = items.OrderByDescending(p => p.Prize);
                    break;
            }
            // The filter is an exact equality match, not a substring search: filterName "Desk"
            // keeps "Desk" but drops "Desk lamp".
            if (!string.IsNullOrEmpty(filterName))
            {
                items = items.Where(n => n.Name == filterName);
            }
            if (!string.IsNullOrEmpty(filterInvoiceName))
            {
                items = items.Where(n => n.InvoiceName == filterInvoiceName);
            }
            // The sort key and both normalised filters go back to the view through ViewData
            // alongside the materialised list.
            this.ViewData.Add("sort", sort);
            this.ViewData.Add("filterName", filterName);
            this.ViewData.Add("filterInvoiceName", filterInvoiceName);
            return View(items.ToList());
        }

        public ActionResult Detail(int id)
        {
            // SingleOrDefault gives null when no item has this id and throws if more than one row
            // matches.
            var item = InvoicedItemService.GetQueryable().Where(i => (i.InvoicedItemId == id)).Select(i => new InvoicedItemModel
            {
                Name = i.Name,
                Description = i.Description,
                Count = i.Count,
                InvoicedItemId = i.InvoicedItemId,
                Prize = i.Prize,
                CompanyId = i.CompanyId,
                InvoiceName = i.Invoice.Name,
                CategoryName = i.ItemCategory.Name

            }).SingleOrDefault();
            if (item == null)
            {
                throw new NullReferenceException("Položka nenalezena!");
            }
            return View(item);
        }

        public ActionResult Create()
        {
            var model = new InvoiceItemCreateModel();
            // ToList loads every invoice before the in-memory Select builds the options. The ids
            // are formatted with the invariant culture, so option values are plain digit strings
            // that bind back to the int InvoiceId.
            model.InvoiceList = this.InvoiceService.GetQueryable().ToList().Select(d => new SelectListItem()
            {
                Text = d.Name,
                Value = d.InvoiceId.ToString(System.Globalization.CultureInfo.InvariantCulture)
            });
            model.InvoicedItemCategory = this.ItemCategoryService.GetQueryable().ToList().Select(c => new SelectListItem()
            {
                Text = c.Name,
                Value = c.ItemCategoryId.ToString(System.Globalization.CultureInfo.InvariantCulture)
            });
            return View(model);
        }

        [HttpPost]
        public ActionResult Create(InvoiceItemCreateModel model)
        {
            // A zero id is treated as nothing selected. Each zero adds a model error, which makes
            // IsValid false below, so the item is not saved.
            if (model.InvoiceId == 0)
            {
                ModelState.AddModelError("InvoiceId", "Zadejte fakturu");
            }
            if (model.ItemCategoryId == 0)
            {
                ModelState.AddModelError("ItemCategoryId", "Zadejte kategorii");
            }
            if (ModelState.IsValid)
            {
                // The service supplies a new entity, and AutoMapper copies the model's matching
                // properties onto it. Insert on its own does not commit; Save does.
                var invoiceItem = InvoicedItemService.Create();
                AutoMapper.Mapper.DynamicMap(model, invoiceItem);

                InvoicedItemService.Insert(invoiceItem);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            // The drop-down lists are not part of the posted values, so they are rebuilt before
            // the form is shown again with its errors.
            model.InvoiceList = this.InvoiceService.GetQueryable().ToList().Select(d => new SelectListItem()
            {
                Text = d.Name,
                Value = d.InvoiceId.ToString(System.Globalization.CultureInfo.InvariantCulture)
            });
            model.InvoicedItemCategory = this.ItemCategoryService.GetQueryable().ToList().Select(c => new SelectListItem()
            {
                Text = c.Name,
                Value = c.ItemCategoryId.ToString(System.Globalization.CultureInfo.InvariantCulture)
            });
            return View(model);
        }

        public ActionResult Edit(int id)
        {
            // The item is loaded into the create model with raw InvoiceId and ItemCategoryId, not
            // names, so the lists below can mark the current choices.
            var invoice = InvoicedItemService.GetQueryable().Where(f => f.InvoicedItemId == id).Select(i => new InvoiceItemCreateModel
            {
                Name = i.Name,
                Description = i.Description,
                Count = i.Count,
                InvoicedItemId = i.InvoicedItemId,
                Prize = i.Prize,
                InvoiceId = i.InvoiceId,
                ItemCategoryId = i.ItemCategoryId,
                CompanyId = i.CompanyId,
                
            }).SingleOrDefault();
            if (invoice == null)
            {
                throw new NullReferenceException("Položka nenalezena!");
            }
            // Selected is set on the option whose id matches the item's current invoice, and the
            // category list below does the same.
            invoice.InvoiceList = this.InvoiceService.GetQueryable().ToList().Select(d => new SelectListItem()
            {
                Text = d.Name,
                Value = d.InvoiceId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Selected = (d.InvoiceId == invoice.InvoiceId)
            });
            invoice.InvoicedItemCategory = this.ItemCategoryService.GetQueryable().ToList().Select(c => new SelectListItem()
            {
                Text = c.Name,
                Value = c.ItemCategoryId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Selected = c.ItemCategoryId == invoice.ItemCategoryId
            });
            return View(invoice);
        }

        [HttpPost]
        public ActionResult Edit(int id, InvoiceItemCreateModel model)
        {
            // On a valid post the entity is looked up again by the route id, not by the id in the
            // model, then each editable field is copied from the model before Update and Save.
            if (ModelState.IsValid)
            {
                InvoicedItem invoice = this.InvoicedItemService.GetQueryable().Where(c => c.InvoicedItemId == id).SingleOrDefault();
                if (invoice == null)
                {
                    throw new NullReferenceException("Položka nenalezena!");
                }
                invoice.Name = model.Name;
                invoice.InvoiceId = model.InvoiceId;
                invoice.ItemCategoryId = model.ItemCategoryId;
                invoice.Description = model.Description;
                invoice.Count = model.Count;
                invoice.CompanyId = model.CompanyId;
                invoice.Prize = model.Prize;

                this.InvoicedItemService.Update(invoice);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            // The route id is written back onto the model before the form is shown again, and the
            // drop-down lists are rebuilt as in Create.
            model.InvoicedItemId = id;
            model.InvoiceList = this.InvoiceService.GetQueryable().ToList().Select(d => new SelectListItem()
            {
                Text = d.Name,
                Value = d.InvoiceId.ToString(System.Globalization.CultureInfo.InvariantCulture)
            });
            model.InvoicedItemCategory = this.ItemCategoryService.GetQueryable().ToList().Select(c => new SelectListItem()
            {
                Text = c.Name,
                Value = c.ItemCategoryId.ToString(System.Globalization.CultureInfo.InvariantCulture)
            });
            return View(model);
        }

        [HttpPost]
        public ActionResult Delete(int id)
        {
            // Delete accepts only POST. It finds the entity by id, deletes it, commits, and
            // returns JSON wrapping true instead of a view.
            var invoiceItem = InvoicedItemService.GetById(id);
            if (invoiceItem == null)
            {
                throw new NullReferenceException("Položka nenalezena");
            }
            this.InvoicedItemService.Delete(invoiceItem);
            this.UnitOfWork.Save();
            return this.Json(new JsonResultModel<bool>(true));
        }
    }
}
