/*
 * Payment row with transaction id, financial year, subscription category, amount and date, plus a
 * static lookup that fetches one user's payments through MemberHttpServices.
 */
using PotatoNotificationApp2.Models.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Models
{
    public class PaymentDetailsViewModel
    {
        public int TransactionId { get; set; }
        public string FinancialYear { get; set; }
        public string SubscriptionCategoryName { get; set; }
        /// <summary>
        /// Amount is a decimal while the date is a string, so only the amount can be summed without
        /// parsing.
        /// </summary>
        public Decimal Amount { get; set; }
        public string TransactionDate { get; set; }

        public List<PaymentDetailsViewModel> payments { get; set; }

        #region Static Method
        public static async Task<List<PaymentDetailsViewModel>> PaymentDetailsGetByUserId(int UserId)
        {
            return await MemberHttpServices.PaymentDetailsGetByUserId(UserId);
        }

        #endregion

    }
}
