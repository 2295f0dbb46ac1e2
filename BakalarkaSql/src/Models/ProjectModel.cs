/*
 * Defines the project form model. Each field takes its label, and any required-field message, from
 * the BakalarkaResource class, so those texts are changed there rather than here. Five dates are
 * required and shown in yyyy-MM-dd form. A customer is picked from a select list, and CustomerId
 * holds the chosen customer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using BakalarkaSql.Resources;

namespace BakalarkaSql.Models
{
    public class ProjectModel
    {
        /// <summary>
        /// Hidden from scaffolded views. As an int, it starts at 0 on a new instance.
        /// </summary>
        [ScaffoldColumn(false)]
        public int ProjectId { get; set; }

        /// <summary>
        /// By default Required rejects null, empty and whitespace-only text, so a value of only
        /// spaces fails with the resource message.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectProjectNumber")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectProjectNumberRequiredErrorMessage")]
        public string ProjectNumber { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
          ErrorMessageResourceName = "ProjectNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectName")]
        public string Name { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectDescriptionRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectDescription")]
        public string Description { get; set; }

        /// <summary>
        /// Task and the text fields after it, up to CustomerFeedback, carry only a label and no
        /// Required attribute, so they may stay null.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectTask")]
        public string Task { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectDealerNote")]
        public string DealerNote { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectBusinessMethods")]
        public string BusinessMethods { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectRatingPersonResponsible")]
        public string RatingPersonResponsible { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectRatingPersonSupervising")]
        public string RatingPersonSupervising { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectCustomerFeedback")]
        public string CustomerFeedback { get; set; }

        /// <summary>
        /// DataType.Date lets MVC editors render a date input. The yyyy-MM-dd format, applied in
        /// edit mode too, is the value form that HTML date inputs read. For example, 5 March 2024
        /// is written as 2024-03-05.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectCreationDateRequiredErrorMessage")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectCreationDate")]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Same date attributes and format as CreationDate, with its own resource keys.
        /// </summary>
        [DataType(DataType.Date)]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectEndDateRequiredErrorMessage")]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectEndDate")]
        public DateTime EndDate { get; set; }

        [DataType(DataType.Date)]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectDateOfAddressing")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
           ErrorMessageResourceName = "ProjectDateOfAddressingRequiredErrorMessage")]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        public DateTime DateOfAddressing { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectDateOfSubmissionRequiredErrorMessage")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectDateOfSubmission")]
        public DateTime DateOfSubmission { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectDateOfCustomerRepliesRequiredErrorMessage")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectDateOfCustomerReplies")]
        public DateTime DateOfCustomerReplies { get; set; }

        /// <summary>
        /// Options for the customer drop-down, labelled with the CustomerCustomerList resource. It
        /// has no validation attribute; only CustomerId below is checked.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "CustomerCustomerList")]
        public IEnumerable<SelectListItem> CustomerList { get; set; }
         
        /// <summary>
        /// Required tests for null, which an int never is, so a CustomerId of 0 passes this
        /// attribute.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
          ErrorMessageResourceName = "CustomerCustomerIdRequiredErrorMessage")]
        public int CustomerId { get; set; }

        /// <summary>
        /// Nested customer details; this property has no attributes of its own.
        /// </summary>
        public CustomerModel Customer { get; set; }
    }
}
