/*
 * Models a complaint from filing to resolution: who raised it, its status and body, and who solved
 * it and when, with string forms of the dates for display. Complaints are sent and fetched through
 * MemberHttpServices. Both static methods await that service and return its result untouched.
 */
using PotatoNotificationApp2.Models.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Models
{
    public class ComplaintMasterModel
    {
        public int ComplaintId { get; set; }
        public string ComplaintNo { get; set; }
        public int ComplaintBy { get; set; }
        public string ComplaintByName { get; set; }
        public string ComplaintDate { get; set; }
        public string ComplaintDateFormat { get; set; }
        public int ComplaintStatus { get; set; }
        public string ComplaintBody { get; set; }
        public string ComplaintStatusName { get; set; }
        public int ComplaintSolvedBy { get; set; }
        public string ComplaintSolvedByName { get; set; }
        /// <summary>
        /// This is a DateTime, unlike ComplaintDate, so an unset value is DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime ComplaintSolvedDate { get; set; }
        public string ComplaintSolvedDateFormat { get; set; }
        public int ComplanitType { get; set; }
        public string Remarks { get; set; }

        public List<ComplaintMasterModel> complaints { get; set; }

        public static async Task<string> PostComplaint(ComplaintMasterModel obj)
        {
            return await MemberHttpServices.PostComplaint(obj);
        }

        public static async Task<List<ComplaintMasterModel>> ComplaintMasterGetByUserId(int UserId)
        {
            return await MemberHttpServices.ComplaintMasterGetByUserId(UserId);
        }
    }
}
