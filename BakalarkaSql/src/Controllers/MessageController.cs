/*
 * An MVC controller for an internal message inbox, open to users in the Admin, Manager or Employee
 * roles. Each action maps the signed-in identity id to a user record through UserService. It then
 * reads or writes messages through MessageService, keyed by that record's UserDataId. On a
 * message, UserDataId is the recipient and AuthorId the sender. Changes are staged on the services
 * and persisted only by UnitOfWork.Save, so each action that changes data ends with Save.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Autofac;
using BakalarkaSql.Filters;
using Services;
using Zentevel.DataModel;
using Bakalarka.DatabaseEntry;
using Zentevel.Repository;
using Microsoft.AspNet.Identity;
using System.Data.Entity;
using AutoMapper;
using BakalarkaSql.Models;

namespace BakalarkaSql.Controllers
{
    [Authorize(Roles = "Admin,Manager,Employee")]
    [UserRoleName]
    public class MessageController : Controller
    {
        /// <summary>
        /// The services are set once by the constructor, and the private setters keep them fixed
        /// for the controller's lifetime.
        /// </summary>
        protected IMessageService MessageService { get; private set; }
        protected IUserService UserService { get; private set; }
        protected IUserDataService UserDataService { get; private set; }
        protected IUnitOfWork UnitOfWork { get; private set; }

        public MessageController(IMessageService messageService,IUserService userService,IUserDataService userDataService, IUnitOfWork unitOfWork)
        {
            UnitOfWork = unitOfWork;
            UserDataService = userDataService;
            UserService = userService;
            MessageService = messageService;
        }


        /// <summary>
        /// Inbox: lists messages whose recipient is the current user, newest first. The projection
        /// to MessageModel runs inside the query, and ToList executes it before the view renders.
        /// </summary>
        public ActionResult Index()
        {
            var loggedUserId = User.Identity.GetUserId();
            if (loggedUserId == null) throw new Exception("Uživatel nenalezen.");
            // SingleOrDefault throws if several user records share the identity id; it yields null
            // when none does, which the next line turns into an exception.
            var user = UserService.GetQueryable().SingleOrDefault(m => m.UserId == loggedUserId);
            if (user == null) throw new Exception("Uživatel nenalezena.");


            var messages = MessageService.GetQueryable().Where(m => m.UserDataId == user.UserDataId)
                .Select(m => new MessageModel()
                {
                    MessageId = m.MessageId,
                    AuthorName = m.Author.Email,
                    Date = m.Date,
                    Subject = m.Subject,
                    Text = m.Text,
                    UserDataId = m.UserDataId,
                    Readed = m.Readed

                }).OrderByDescending(m => m.Date);


            return View(messages.ToList());
        }

        /// <summary>
        /// Outbox: same shape as Index, but it filters on AuthorId and fills AddressEmail with the
        /// recipient's email instead of AuthorName.
        /// </summary>
        public ActionResult SendedMessages()
        {
            var loggedUserId = User.Identity.GetUserId();
            if (loggedUserId == null) throw new Exception("Uživatel nenalezen.");
            var user = UserService.GetQueryable().SingleOrDefault(m => m.UserId == loggedUserId);
            if (user == null) throw new Exception("Uživatel nenalezena.");


            var messages = MessageService.GetQueryable().Where(m => m.AuthorId == user.UserDataId)
                .Select(m => new MessageModel()
                {
                    MessageId = m.MessageId,
                    AddressEmail = m.UserData.Email,
                    Date = m.Date,
                    Subject = m.Subject,
                    Text = m.Text,
                    UserDataId = m.UserDataId,
                    Readed = m.Readed

                }).OrderByDescending(m => m.Date);


            return View(messages.ToList());
        }

        /// <summary>
        /// AJAX deletion: it returns JSON true only when the message id is in the current user's
        /// Message collection; otherwise it returns false and changes nothing.
        /// </summary>
        [HttpPost]
        public ActionResult DeleteMessage(int msgId)
        {

            var loggedUserId = User.Identity.GetUserId();
            // Include loads the Message collection in the same query, so the membership check
            // below runs in memory.
            var loggedUser = UserService.GetQueryable().Include(u => u.Message).SingleOrDefault(s =>s.UserId == loggedUserId);

            if (loggedUser == null) throw new Exception("User nenalezen");

            if (loggedUser.Message.Any(i => i.MessageId == msgId))
            {
                var msg = MessageService.GetById(msgId);
                if (msg == null) throw  new NullReferenceException("Zpráva nenalazena");
                MessageService.Delete(msg);
                UnitOfWork.Save();
                return Json(new JsonResultModel<bool>(true));
            }

            return Json(new JsonResultModel<bool>(false));
        }

        public ActionResult MessageDetail(int messageId)
        {

            var loggedId = User.Identity.GetUserId();
            var loggedUser = UserService.GetQueryable().SingleOrDefault(u => u.UserId == loggedId);
            if (loggedUser == null) throw new NullReferenceException("Uživatel nenalezen");

     
            // The Where clause limits the lookup to messages the user received or sent, so any
            // other message id gives null and the exception below.
            var message = MessageService.GetQueryable()
                .Where(m => m.UserDataId == loggedUser.UserDataId || m.AuthorId == loggedUser.UserDataId)
                .Select(m => new MessageModel()
            {
                MessageId = m.MessageId,
                AuthorName =  m.Author.Email,
                Date = m.Date,
                Subject = m.Subject,
                Text  =  m.Text,
                UserDataId = m.UserDataId,
                AuthorId = m.Author.UserDataId
                
            }).SingleOrDefault(m => m.MessageId == messageId);
            if (message == null) throw new NullReferenceException("Zpráva nenalazena");


            // The projected MessageModel is not tracked, so the entity is loaded again to change
            // Readed and save it.
            var dbMessage = MessageService.GetById(messageId);
            // Example: user 7 opens a message with UserDataId 7. It counts as incoming, is marked
            // read, and the view gets incomeMsg true plus a reply model addressed to the author
            // with the same subject. With AuthorId 7 and UserDataId 9, only incomeMsg false is
            // set. A message sent to oneself takes the incoming branch.
            if (dbMessage.UserDataId == loggedUser.UserDataId)
            {
                dbMessage.Readed = true;
                UnitOfWork.Save();
                ViewData.Add("incomeMsg", true);
                var reMsg = new ReplyMessageModel()
                {
                    AddressId = message.AuthorId,
                    MsgText = "",
                    Subject = message.Subject
                };
                ViewData.Add("replyModel",reMsg);
            }
            else
            {
                ViewData.Add("incomeMsg", false);
            }

            return View(message);
        }


        [HttpGet]
        public ActionResult SendMessage()
        {
            var messages = new  MessageCreateModel();
            // ToList materialises all users first, so ToString with the invariant culture runs in
            // memory rather than in the database query. The value then parses back the same way
            // whatever the server culture.
            messages.UserEmailList = UserService.GetQueryable().ToList().Select(d => new SelectListItem()
                {
                    Text = d.Email,
                    Value = d.UserDataId.ToString(System.Globalization.CultureInfo.InvariantCulture)

                });
            return View(messages);
        }


        /// <summary>
        /// Reply: creates one message to the posted AddressId. Author fields come from the
        /// logged-in user, not from the form.
        /// </summary>
        [ValidateInput(false)]
        [HttpPost]
        public ActionResult ReplyToMessage(ReplyMessageModel messageModel)
        {
            var loggedUserId = User.Identity.GetUserId();
            if (loggedUserId == null) throw new Exception("Uživatel nenalezen.");
            var user = UserService.GetQueryable().SingleOrDefault(m => m.UserId == loggedUserId);
            if (user == null) throw new Exception("Uživatel nenalezena.");

            // Validation runs only after the user lookup, and an invalid model throws rather than
            // redisplaying a form.
            if (!ModelState.IsValid) throw new Exception("Model není validní.");

            var dbMessage = MessageService.Create();
            dbMessage.UserDataId = messageModel.AddressId;
            dbMessage.Text = messageModel.MsgText;
            dbMessage.Subject = messageModel.Subject;
            dbMessage.Readed = false;
            // Server local time; both listings sort on this value.
            dbMessage.Date = DateTime.Now;
            dbMessage.AuthorName = user.Email;
            dbMessage.AuthorId = user.UserDataId;
            MessageService.Insert(dbMessage);
            UnitOfWork.Save();

            return RedirectToAction("Index");
        }



        /// <summary>
        /// Creates one message per selected recipient and stores them all with a single Save call.
        /// </summary>
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult SendMessage(MessageCreateModel messageModel)
        {
            var loggedUserId = User.Identity.GetUserId();
            if (loggedUserId == null)  throw new Exception("Uživatel nenalezen.");

            var user = UserService.GetQueryable().SingleOrDefault(m => m.UserId == loggedUserId);
            if (user == null) throw new Exception("Uživatel nenalezena.");

            // A null or empty selection becomes a model error, so the form is shown again with a
            // message instead of throwing.
            if(messageModel.SelectedUserDataId == null || !messageModel.SelectedUserDataId.Any()) ModelState.AddModelError("SelectedUserDataId", "Prosím, vyberte email"); 

            if(ModelState.IsValid){

            // Only ids that match an existing user produce a message, each user at most once.
            // Example: a selection of {3, 5, 5, 99} where only users 3 and 5 exist yields two
            // messages.
            var selectedUsers = UserService.GetQueryable().Where(u => messageModel.SelectedUserDataId.Contains(u.UserDataId)).ToList();
                foreach (var selectedUser in selectedUsers)
                {
                    var dbMessage = MessageService.Create();

                    // DynamicMap copies same-named properties from the form model onto the new
                    // entity. The assignments after it then set date, author and recipient
                    // whatever the mapping wrote.
                    Mapper.DynamicMap(messageModel, dbMessage);
                    dbMessage.Date = DateTime.Now;
                    dbMessage.AuthorName = user.Email;
                    dbMessage.AuthorId = user.UserDataId;
                    dbMessage.Text = dbMessage.Text;
                    dbMessage.UserDataId = selectedUser.UserDataId;
                    MessageService.Insert(dbMessage);
                }

                UnitOfWork.Save();
                return RedirectToAction("Index");
            }

            // A select list is not posted back with the form, so the recipient list is rebuilt
            // before the form is redisplayed with its errors.
            messageModel.UserEmailList = UserService.GetQueryable().ToList().Select(d => new SelectListItem()
            {
                Text = d.Email,
                Value = d.UserDataId.ToString(System.Globalization.CultureInfo.InvariantCulture)

            });

            return View(messageModel);

        }

    }
}
