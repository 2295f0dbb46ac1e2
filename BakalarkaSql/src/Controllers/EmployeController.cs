/*
 * An MVC controller for managing employees, open only to users in the Manager role. Index lists
 * them, Detail shows one, Create and Edit handle the form posts, and Delete removes one. Each
 * action reads through the injected employee, customer and address services. Every change is
 * committed by a single UnitOfWork.Save call after the service operation. Both Create and Edit
 * have a GET and a POST action, and each rebuilds the customer drop-down whenever it returns the
 * form view.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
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
    [Authorize(Roles = "Manager")]
    public class EmployeController : Controller
    {
        /// <summary>
        /// Backing fields for the protected properties below; each is assigned once, by the
        /// constructor, and never replaced afterwards.
        /// </summary>
        private IEmployeeService _employeeService;
        private ICustomerService _customerService;
        private IUnitOfWork _unitOfWork;
        private IAddressService _addressService;

        /// <summary>
        /// Dependencies arrive through the constructor and are stored through the private setters,
        /// so no subclass or caller can swap them later.
        /// </summary>
        public EmployeController(IEmployeeService employeeService, IUnitOfWork unitOfWork,ICustomerService customerService,IAddressService addressService)
        {
            AddressService = addressService;
            CustomerService = customerService;
            UnitOfWork = unitOfWork;
            EmployeeService = employeeService;
        }

        protected IEmployeeService EmployeeService
        {
            get { return _employeeService; }
            private set { _employeeService = value; }
        }

        protected ICustomerService CustomerService
        {
            get { return _customerService; }
            private set { _customerService = value; }
        }

        protected IUnitOfWork UnitOfWork
        {
            get { return _unitOfWork; }
            private set { _unitOfWork = value; }
        }

        protected IAddressService AddressService
        {
            get { return _addressService; }
            private set { _addressService = value; }
        }

        public ActionResult Index(string sort, string filterFirstName, string filterLastName,string filterEmail)
        {
            var query = EmployeeService.GetQueryable().Select(e => new EmployeeModel()
            {
                FirstName = e.FirstName,
                Email = e.Email,
                LastName = e.LastName,
                Function = e.Function,
                Phone = e.Phone,
                Rights = e.Rights,
                EmployeeId = e.EmployeeId
            }); 

            // Null filters become empty strings so the values written to ViewData are never null;
            // an empty filter is skipped below exactly like a missing one.
            if (filterFirstName == null) { filterFirstName = string.Empty; }
            if (filterLastName == null) { filterLastName = string.Empty; }
            if (filterEmail == null) { filterEmail = string.Empty; }

            //Řazeni
            switch (sort)
            {
                // A null sort or any value not listed here leaves the query without an OrderBy, so
                // rows come back in whatever order the store returns them.
                case "firstName":
                    query = query.OrderBy(p => p.FirstName);
                    break;
                case "firstNameDesc":
                    query = query.OrderByDescending(p => p.FirstName);
                    break;
                case "lastName":
                    query = query.OrderBy(p => p.LastName);
                    break;
                case "lastNameDesc":
                    query = query.OrderByDescending(p => p.LastName);
                    break;
                case "email":
                    query = query.OrderBy(p => p.Email);
                    break;
                case "emailDesc":
                    query = query.OrderByDescending(p => p.Email);
                    break;
                case "phone":
                    query = query.OrderBy(p => p.Phone);
                    break;
                case "phoneDesc":
                    query = query.OrderByDescending(p => p.Phone);
                    break;
            }
 
            //filtrování
            if (!string.IsNullOrEmpty(filterFirstName))
            {
                // Matching is exact equality, not a prefix or substring search, and several
                // filters combine with AND.
                query = query.Where(n => n.FirstName == filterFirstName);
            }

            if (!string.IsNullOrEmpty(filterLastName))
            {
                query = query.Where(n => n.LastName == filterLastName);
            }

            if (!string.IsNullOrEmpty(filterEmail))
            {
                query = query.Where(n => n.Email == filterEmail);
            }
            // The current sort and filter values go back to the view so it can render them again.
            // ViewData.Add would throw if a key were already present.
            ViewData.Add("sort", sort);
            ViewData.Add("filterFirstName", filterFirstName);
            ViewData.Add("filterLastName", filterLastName);
            ViewData.Add("filterEmail", filterEmail);

            return View(query.ToList());
        }

        public ActionResult Detail(int id)
        {
            var query = EmployeeService.GetQueryable().Where(e => e.EmployeeId == id).Select(e => new EmployeeDetailModel()
            {
                EmployeeId = e.EmployeeId,
                FirstName = e.FirstName,
                Email = e.Email,
                LastName = e.LastName,
                Function = e.Function,
                Phone = e.Phone,
                Rights = e.Rights,
                CustomerId = e.CustomerId,
                City = e.Address.City,
                Country = e.Address.Country,
                Street = e.Address.Street,
                NumberOfDescriptive = e.Address.NumberOfDescriptive,
                Zip = e.Address.Zip,
                CustomerName = e.Customer.Name
            });
            // SingleOrDefault yields null when no employee has this id, and the view then receives
            // a null model. It throws if more than one row matches.
            EmployeeDetailModel employee = query.SingleOrDefault();
            return View(employee);
        }

        [HttpGet]
        public ActionResult Create()
        {
            EmployeeModel model = new EmployeeModel();
            // ToList loads every customer into memory first, so the SelectListItem projection and
            // the ToString call run in memory rather than in the database query.
            model.CustomerList = CustomerService.GetQueryable().ToList().Select(d => new SelectListItem()
                {
                    Text = d.Name,
                    Value = d.CustomerId.ToString(),
                }
                );
            return View(model);
        }

        [HttpPost]
        public ActionResult Create(EmployeeModel model)
        {
            // A CustomerId of 0 is the int default, meaning no customer was chosen. The error is
            // added before the IsValid check so that this case fails validation.
            if (model.CustomerId == 0)
            {
                ModelState.AddModelError("CustomerId", "Zadejte zaměstnance");
            }

            if (ModelState.IsValid)
            {
                // AutoMapper's DynamicMap copies properties with matching names from the one form
                // model onto both new entities. The address is then attached to the employee, so
                // inserting the employee together with one Save persists both.
                Employee employee = EmployeeService.Create();
                Address address = AddressService.Create();
                Mapper.DynamicMap(model, employee);
                Mapper.DynamicMap(model, address);
                employee.CustomerId = model.CustomerId;
                employee.Address = address;

                EmployeeService.Insert(employee);
                UnitOfWork.Save();

                return RedirectToAction("Index");
            }
            // The customer list is not part of the posted form, so it has to be rebuilt before the
            // form is shown again with its validation errors.
            model.CustomerList = CustomerService.GetQueryable().ToList().Select(d => new SelectListItem()
                {
                    Text = d.Name,
                    Value = d.CustomerId.ToString(),
                }
                );
            return View(model);
        }

        [HttpGet]
        public ActionResult Edit(int id)
        {
            var query = EmployeeService.GetQueryable().Where(c => c.EmployeeId == id).Select(c => new EmployeeModel()
            {
                EmployeeId = c.EmployeeId,
                FirstName = c.FirstName,
                Email = c.Email,
                LastName = c.LastName,
                Function = c.Function,
                Phone = c.Phone,
                Rights = c.Rights,
                CustomerId = c.CustomerId,
                City = c.Address.City,
                Country = c.Address.Country,
                Street = c.Address.Street,
                NumberOfDescriptive = c.Address.NumberOfDescriptive,
                Zip = c.Address.Zip
            });
            EmployeeModel employee = query.SingleOrDefault();
            if (employee == null)
            {
                // A missing employee is reported by throwing rather than by returning a not-found
                // result.
                throw new NullReferenceException("Zaměstnanec nenalezen!");
            }
            // Selected marks the employee's current customer, so the drop-down opens on that
            // customer.
            employee.CustomerList = CustomerService.GetQueryable().ToList().Select(d => new SelectListItem()
                {
                    Text = d.Name,
                    Value = d.CustomerId.ToString(),
                    Selected = d.CustomerId == employee.CustomerId
                });
            return View(employee);
        }

        [HttpPost]
        public ActionResult Edit(EmployeeModel model, int id)
        {
            if (model.CustomerId == 0)
            {
                ModelState.AddModelError("CustomerId", "Zadejte zaměstnance");
            }
            if (ModelState.IsValid)
            {
                // Include loads the Address in the same query, so the address assignments below
                // modify the loaded entity. Fields are copied one by one, and EmployeeId is never
                // taken from the posted model.
                Employee employee = EmployeeService.GetQueryable().Include(c => c.Address).SingleOrDefault(c => c.EmployeeId == id);
                if (employee == null)
                {
                    throw new NullReferenceException("Zaměstnanec nenalezen!");
                }
                employee.FirstName = model.FirstName;
                employee.Email = model.Email;
                employee.LastName = model.LastName;
                employee.Function = model.Function;
                employee.Phone = model.Phone;
                employee.Rights = model.Rights;
                employee.CustomerId = model.CustomerId;
                employee.Address.City = model.City;
                employee.Address.Country = model.Country;
                employee.Address.NumberOfDescriptive = model.NumberOfDescriptive;
                employee.Address.Street = model.Street;
                employee.Address.Zip = model.Zip;

                EmployeeService.Update(employee);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            // The id comes from the route and is copied back so that the form shown again still
            // refers to this employee.
            model.EmployeeId = id;
            model.CustomerList = CustomerService.GetQueryable().ToList().Select(d => new SelectListItem()
                {
                    Text = d.Name,
                    Value = d.CustomerId.ToString(),
                }
                );
            return View(model);
        }

        [HttpPost]
        public ActionResult Delete(int id)
        {
            // Delete accepts only POST. It looks up the employee by primary key and throws if none
            // is found.
            Employee employee = EmployeeService.GetById(id);
            if (employee == null)
            {
                throw new NullReferenceException("Zaměstnanec nenalezen");
            }

            EmployeeService.Delete(employee);
            UnitOfWork.Save();
            // The action answers with a JSON object instead of redirecting; the object holds
            // success = true whenever the delete and Save complete without throwing.
            return Json(new { success = true });
        }
	}
}
