/*
 * Carries a subscription category with its amount and a selection flag, plus transaction fields,
 * and sends the whole model to MemberHttpServices to get a transaction id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PotatoNotificationApp2.Models.Services;

namespace PotatoNotificationApp2.Models
{
    public class SubscriptionMaster
    {
        public int SubscriptionCategoryId { get; set; }
        public string SubscriptionCategoryName { get; set; }
        public decimal Amount { get; set; }
        public bool IsSelected { get; set; }

        /// <summary>
        /// The merchant, transaction, message and total fields share the class with the category
        /// fields, because GetTransactionId takes and returns this same type.
        /// </summary>
        public int MerchantId { get; set; }
        public int TransactionId { get; set; }
        public string Message { get; set; }
        public decimal TotalAmount { get; set; }
        public List<SubscriptionMaster> subdetails { get; set; }

        public static async Task<SubscriptionMaster> GetTransactionId(SubscriptionMaster model)
        {
            return await MemberHttpServices.GetTransactionId(model);
        }
    }
}
