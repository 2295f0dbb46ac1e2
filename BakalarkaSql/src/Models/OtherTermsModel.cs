/*
 * Base term fields shared by the create, detail and add-to-user models. Resource keys supply
 * labels and validation messages, and the id is kept out of generated forms.
 */
using BakalarkaSql.Resources;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace BakalarkaSql.Models
{
    public class OtherTermsModel
    {        

        /// <summary>
        /// Hidden from scaffolded editors and displays but still model-bound, so edit views must
        /// carry it in a hidden field or it binds as zero.
        /// </summary>
        [ScaffoldColumn(false)]
        public int OtherTermsId { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherTermsName")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "OtherTermsNameRequiredErrorMessage")]
        public string Name { get; set; }



        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherTermsDescription")]
        public string Description { get; set; }


        /// <summary>
        /// yyyy-MM-dd is the value format HTML date inputs accept, so with ApplyFormatInEditMode an
        /// existing date fills the picker; any time of day is dropped.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherTermsDate")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "OtherTermsDateRequiredErrorMessage")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        public DateTime Date { get; set; }
        
       
    }
}
