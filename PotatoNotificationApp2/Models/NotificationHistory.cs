/*
 * Notification record with id, title and creation time, plus three static calls forwarded to
 * MemberHttpServices: one lists all notifications, and an update and a count each take a user id
 * and return an int.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PotatoNotificationApp2.Models.Services;

namespace PotatoNotificationApp2.Models
{
    public class NotificationHistory
    {
        public int NotificationId { get; set; }
        public string NotificationTitle { get; set; }
        public string CreatedOn { get; set; }

        /// <summary>
        /// Nested list of the same type, which the static methods below do not use.
        /// </summary>
        public List<NotificationHistory> notificationlist { get; set; }

        public static async Task<List<NotificationHistory>> NotificationGetAll()
        {
            return await MemberHttpServices.NotificationGetAll();
        }

        public static async Task<int> UpdateNotificationHistory(int userid)
        {
            return await MemberHttpServices.UpdateNotificationHistory(userid);
        }

        public static async Task<int> NotificationCount(int userid)
        {
            return await MemberHttpServices.NotificationCount(userid);
        }
    }
}
