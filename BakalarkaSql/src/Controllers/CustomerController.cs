/*
 * Manager-only MVC controller that lists, shows, creates, edits and deletes customers through the
 * injected services. Reads query the customer service's queryable and project rows straight into
 * CustomerModel view models, so only the listed columns are fetched. Writes change entities
 * obtained from the services, and nothing is persisted until UnitOfWork.Save runs; after that the
 * browser is redirected to Index. Whenever Create or Edit shows a form, they rebuild the degree
 * dropdown, because DegreeList is filled only on the server.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using AutoMapper;
using DataModel;
using BakalarkaSql.Models;
using BakalarkaSql.Filters;
using Zentevel.Repository;
using Services;
using System.Globalization;
using System.Data.Entity;

namespace BakalarkaSql.Controllers
{
    /// <summary>
    /// Only authenticated users in the Manager role reach any action of this controller.
    /// </summary>
    [Authorize(Roles = "Manager")]
    [UserRoleName]
    public class CustomerController : Controller
    {
        /// <summary>
        /// Inserts, updates and deletes made through the services become permanent only after Save
        /// on the stored unit of work.
        /// </summary>
        public CustomerController(ICustomerService customerService, IUnitOfWork unitOfWork, IDegreeOfCustomerService degreeOfCustomerService, IAddressService addressService, IProjectService projectService)
        {
            this.DegreeOfCustomerService = degreeOfCustomerService;
            this.UnitOfWork = unitOfWork;
            this.CustomerService = customerService;
            this.AddressService = addressService;
            this.ProjectService = projectService;
        }

        protected ICustomerService CustomerService { get; private set; }
        protected IUnitOfWork UnitOfWork { get; private set; }
        protected IDegreeOfCustomerService DegreeOfCustomerService { get; private set; }
        protected IAddressService AddressService { get; private set; }
        protected IProjectService ProjectService { get; private set; }

        // GET: /Customer/
        public ActionResult Index(String sort, String filterName)
        {
            // The query is deferred. The sorting and filtering added below are composed into it,
            // and it runs only at ToList when the view is returned.
            IQueryable<CustomerModel> customers = CustomerService.GetQueryable().Select(c => new CustomerModel()
            {
                Name = c.Name,
                Dic = c.Dic,
                Description = c.Description,
                FormalName = c.FormalName,
                Ic = c.Ic,
                CustomerId = c.CustomerId
            });

            // A missing filter becomes empty so that ViewData always holds a string; empty means
            // no filtering.
            if (filterName == null)
            {
                filterName = String.Empty;
            }

            // A null or unrecognised sort adds no ordering, so rows come in whatever order the
            // database returns. For example, "icDesc" orders by Ic from highest to lowest.
            switch (sort)
            {
                case "name":
                    customers = customers.OrderBy(p => p.Name);
                    break;
                case "nameDesc":
                    customers = customers.OrderByDescending(p => p.Name);
                    break;
                case "originalName":
                    customers = customers.OrderBy(p => p.FormalName);
                    break;
                case "originalNameDesc":
                    customers = customers.OrderByDescending(p => p.FormalName);
                    break;
                case "ic":
                    customers = customers.OrderBy(p => p.Ic);
                    break;
                case "icDesc":
                    customers = customers.OrderByDescending(p => p.Ic);
                    break;
                case "dic":
                    customers = customers.OrderBy(p => p.Dic);
                    break;
                case "dicDesc":
                    customers = customers.OrderByDescending(p => p.Dic);
                    break;
            }

            if(!String.IsNullOrEmpty(filterName))
            {
                // This is an exact equality match on Name, not a substring search, so the filter
                // "Acme" does not match "Acme Ltd".
                customers = customers.Where(n => n.Name == filterName);
            }

            // The current sort and filter go back to the view so its links and form can keep them.
            ViewData.Add("sort", sort);
            ViewData.Add("filterName", filterName);

            return View(customers.ToList());
        }

        public ActionResult Detail(int id)
        {
            // The address and degree are read through navigation properties inside the query, so
            // they are loaded in the same round trip. SingleOrDefault yields null for an unknown
            // id, and the view then receives a null model; more than one match would throw.
            var customer = CustomerService.GetQueryable().Where(c => c.CustomerId == id)
                .Select(c => new CustomerModel()
                {
                    CustomerId = c.CustomerId,
                    Name = c.Name,
                    Description = c.Description,
                    Dic = c.Dic,
                    Ic = c.Ic,
                    FormalName = c.FormalName,
                    Street = c.Address.Street,
                    NumberOfDescriptive = c.Address.NumberOfDescriptive,
                    City = c.Address.City,
                    Zip = c.Address.Zip,
                    Country = c.Address.Country,
                    PhoneNumber = c.PhoneNumber,
                    Vat = c.Vat,
                    Type = c.Type,
                    DegreeId = c.DegreeOfCustomerId,
                    DegreeOfCustomer = new DegreeOfCustomerModel()
                    {
                        Name = c.DegreeOfCustomer.Name,
                        Description = c.DegreeOfCustomer.Description
                    }
                }).SingleOrDefault();

            return View(customer);
        }

        [HttpGet]
        public ActionResult Create()
        {
            var model = new CustomerModel();
            // ToList runs the query first, and the SelectListItems are built in memory. The
            // culture-aware ToString call cannot be translated into SQL; with InvariantCulture, id
            // 3 becomes "3".
            model.DegreeList = DegreeOfCustomerService.GetQueryable().ToList().Select(d => new SelectListItem()
            {
                Text = d.Name,
                Value = d.DegreeOfCustomerId.ToString(CultureInfo.InvariantCulture)
            });
            return View(model);
        }

        [HttpPost]
        public ActionResult Create(CustomerModel model)
        {
            // A DegreeId of 0 means no degree was chosen, because an unset int binds as 0. The
            // error makes ModelState invalid, so nothing is saved.
            if(model.DegreeId == 0)
            {
                ModelState.AddModelError("DegreeId", "Zadejte stupeň zákazníka");
            }

            if (ModelState.IsValid)
            {

                // DynamicMap copies the model's same-named properties onto both new entities. The
                // degree id and the address link are then set explicitly before Insert, and Save
                // commits the insert.
                Customer customer = CustomerService.Create();
                Address address = AddressService.Create();
                Mapper.DynamicMap(model, customer);
                Mapper.DynamicMap(model,address);
                
                customer.DegreeOfCustomerId = model.DegreeId;
                customer.Address = address;
                CustomerService.Insert(customer);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            else
            {
                // The form is shown again with the posted values and a freshly queried degree
                // list.
                model.DegreeList = DegreeOfCustomerService.GetQueryable().ToList().Select(d => new SelectListItem
                {
                    Text = d.Name,
                    Value = d.DegreeOfCustomerId.ToString(CultureInfo.InvariantCulture),
                });

                return View(model);
            }
        }

        [HttpGet]
        public ActionResult Edit(int id)
        {
            // Edit reads the same fields as Detail, apart from the degree's name and description,
            // because the form needs only DegreeId. An unknown id throws here, whereas Detail
            // passes null to its view.
            CustomerModel customer =
              CustomerService.GetQueryable()
              .Where(c => c.CustomerId == id)
              .Select(c => new CustomerModel()
              {
                  CustomerId = c.CustomerId,
                  Name = c.Name,
                  Description = c.Description,
                  Dic = c.Dic,
                  Ic = c.Ic,
                  FormalName = c.FormalName,
                  DegreeId = c.DegreeOfCustomerId,
                  Type = c.Type,
                  Vat = c.Vat,
                  PhoneNumber = c.PhoneNumber,
                  City = c.Address.City,
                  Country = c.Address.Country,
                  Street = c.Address.Street,
                  NumberOfDescriptive = c.Address.NumberOfDescriptive,
                  Zip = c.Address.Zip
              }).SingleOrDefault();

            if (customer == null)
            {
                throw new NullReferenceException("Zákazník nenalezen!");
            }
            // Selected marks the customer's current degree. The Select is evaluated lazily over
            // the already loaded list when the view enumerates it.
            customer.DegreeList = DegreeOfCustomerService.GetQueryable().ToList().Select(d => new SelectListItem
            {
                Text = d.Name,
                Value = d.DegreeOfCustomerId.ToString(CultureInfo.InvariantCulture),
                Selected = (d.DegreeOfCustomerId == customer.DegreeId)
            });

            return View(customer);
        }

        [HttpPost]
        public ActionResult Edit(CustomerModel model, int id)
        {
            if(model.DegreeId == 0)
            {
                ModelState.AddModelError("DegreeId", "Zadejte stupeň zákazníka");
            }
            if (ModelState.IsValid)
            {
                // Address is loaded together with the customer so that its fields can be assigned
                // below. Fields are copied one by one rather than mapped, so the entity's
                // CustomerId and its address entity stay the same.
                var customer = CustomerService.GetQueryable().Include(c => c.Address).SingleOrDefault(c=>c.CustomerId == id);
                if(customer == null)
                {
                    throw new NullReferenceException("Zákazník nenalezen!");
                }

                customer.Name = model.Name;
                customer.Description = model.Description;
                customer.DegreeOfCustomerId = model.DegreeId;
                customer.Dic = model.Dic;
                customer.FormalName = model.FormalName;
                customer.Ic = model.Ic;
                customer.PhoneNumber = model.PhoneNumber;
                customer.Type = model.Type;
                customer.Vat = model.Vat;
                customer.Address.City = model.City;
                customer.Address.Country = model.Country;
                customer.Address.NumberOfDescriptive = model.NumberOfDescriptive;
                customer.Address.Street = model.Street;
                customer.Address.Zip = model.Zip;

                // Update is called on the tracked entity, and Save then writes the customer and
                // address changes together.
                CustomerService.Update(customer);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            else
            {
                // The route id is put back into the model so that the redisplayed form still
                // refers to the same customer.
                model.CustomerId = id;
                model.DegreeList = DegreeOfCustomerService.GetQueryable().ToList().Select(d => new SelectListItem
                {
                    Text = d.Name,
                    Value = d.DegreeOfCustomerId.ToString(CultureInfo.InvariantCulture),
                });
                return View(model);
            }
        }

        [HttpPost]
        public ActionResult Delete(int id)
        {
            // Projects are loaded with the customer so that DeleteCustomer receives them already
            // populated.
            var customer = CustomerService.GetQueryable().Include(c=>c.Projects).SingleOrDefault(c=>c.CustomerId == id);

            if(customer==null)
            {
                throw new NullReferenceException("Zákazník nenalezen");
            }

            // The deletion is committed by the following Save. The action then answers with JSON
            // rather than a redirect, for a script caller; an unknown id throws instead.
            CustomerService.DeleteCustomer(customer);

            UnitOfWork.Save();
            return Json(new { Result = true });
        }

    }
}
