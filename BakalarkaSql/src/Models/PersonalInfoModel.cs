/*
 * Summary data with counts of messages, tasks and meetings, alongside recent messages, activities
 * and terms.
 */
using System.Collections.Generic;

namespace BakalarkaSql.Models
{
    public class PersonalInfoModel
    {
        public int MessageCount { get; set; }

        public int TaskCount { get; set; }

        public int MeetingsCount { get; set; }

        public IEnumerable<MessageModel> LastMessages { get; set; }

        public IEnumerable<OtherActivitiesModel> LastActivities { get; set; }

        /// <summary>
        /// Typed as the base term model, so fields that only subclasses add are not reachable
        /// through this list.
        /// </summary>
        public IEnumerable<OtherTermsModel> LastTerm { get; set; }

    }
}
