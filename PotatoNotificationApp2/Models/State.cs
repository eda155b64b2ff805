/*
 * State record with a string id and name and its nested district list, plus a static call that
 * fetches all states through MemberHttpServices.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PotatoNotificationApp2.Models.Services;

namespace PotatoNotificationApp2.Models
{
    public class State
    {
        public string id { get; set; }
        public string state { get; set; }
        public List<District> districtData { get; set; }

        public static async Task<List<State>> GetAllStates()
        {
            return await MemberHttpServices.GetAllStates();
        }
    }
}
