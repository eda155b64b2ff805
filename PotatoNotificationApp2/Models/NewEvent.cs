/*
 * Event record whose date and creation time are held as strings, plus a static lookup that passes
 * a date range to MemberHttpServices.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PotatoNotificationApp2.Models.Services;

namespace PotatoNotificationApp2.Models
{
    public class NewEvent
    {
        public int EventId { get; set; }
        public string EventName { get; set; }
        public string EventDescription { get; set; }
        public string EventVenue { get; set; }
        public string EventDate { get; set; }
        public string CreatedOn { get; set; }
        public List<NewEvent> NewEvents { get; set; }

        /// <summary>
        /// Both dates go through as the caller's strings, and nothing here parses or range-checks
        /// them.
        /// </summary>
        public static async Task<List<NewEvent>> GetAllEventByDate(string fdate, string tdate)
        {
            return await MemberHttpServices.GetAllEventByDate(fdate, tdate);
        }
    }
}
