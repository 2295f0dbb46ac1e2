/*
 * Carries one project for display and editing: identification, free-text business notes, five
 * milestone dates, the owning customer and its finance records. Labels and validation messages
 * come from resource keys. Number, name, description, every date and the customer id are required,
 * while the remaining notes are optional. All dates use yyyy-MM-dd so HTML date inputs can show
 * them. CustomerName and Finances are read-side extras set beside the required CustomerId.
 */
using BakalarkaSql.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace BakalarkaSql.Models
{
    public class ProjectDetailModel
    {
        /// <summary>
        /// Excluded from scaffolded forms but still bound from posted data, so edit views need a
        /// hidden field for it, otherwise the id binds as zero.
        /// </summary>
        [ScaffoldColumn(false)]
        public int ProjectId { get; set; }


        /// <summary>
        /// Kept as a string, so leading zeros and letters survive. Required rejects empty and
        /// whitespace-only input, because empty strings are not allowed by default.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectProjectNumber")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectProjectNumberRequiredErrorMessage")]
        public string ProjectNumber { get; set; }


        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectName")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectNameRequiredErrorMessage")]
        public string Name { get; set; }


        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectDescription")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectDescriptionRequiredErrorMessage")]
        public string Description { get; set; }


        /// <summary>
        /// Task through CustomerFeedback have no Required attribute, so any of them may be null and
        /// views must cope with missing text.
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
        /// Non-nullable, so an unset date holds DateTime.MinValue, which this format renders as
        /// 0001-01-01. The remaining four dates follow the same pattern.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectCreationDate")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectCreationDateRequiredErrorMessage")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        public DateTime CreationDate { get; set; }


        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectEndDate")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectEndDateRequiredErrorMessage")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        public DateTime EndDate { get; set; }


        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectDateOfAddressing")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectDateOfAddressingRequiredErrorMessage")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        public DateTime DateOfAddressing { get; set; }


        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectDateOfSubmission")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectDateOfSubmissionRequiredErrorMessage")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        public DateTime DateOfSubmission { get; set; }


        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectDateOfCustomerReplies")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ProjectDateOfCustomerRepliesRequiredErrorMessage")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        public DateTime DateOfCustomerReplies { get; set; }


        /// <summary>
        /// Foreign key to the owning customer; CustomerName below is display text only and carries
        /// no validation.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
        ErrorMessageResourceName = "CustomerCustomerIdRequiredErrorMessage")]
        public int CustomerId { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "ProjectCustomerName")]
        public string CustomerName { get; set; }

        /// <summary>
        /// Auto-properties start null, so this stays null unless a caller fills it, and views
        /// should check before iterating.
        /// </summary>
        public IEnumerable<FinanceDetailModel> Finances { get; set; }

    }
}
