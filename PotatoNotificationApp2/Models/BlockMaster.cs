/*
 * Describes one block's rate entry (block name, bond, average, dala values and creator) and
 * exposes static calls that each await the matching MemberHttpServices method. No reading or
 * saving happens here: every fetch and save is handed to that service with its arguments
 * unchanged. The save methods return the service's string result as is. The UP potato-rate methods
 * call separate service methods from the general potato-rate ones, so the two sets of rates travel
 * by different calls.
 */
using PotatoNotificationApp2.Models.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Models
{
    public class BlockMaster
    {
        public int BlockWithStateId { get; set; }
        public string BlockName { get; set; }
        public string Bond { get; set; }
        public string Avg { get; set; }
        public string Dala { get; set; }
        public int CreatedBy { get; set; }
        public string MemberName { get; set; }
        /// <summary>
        /// A list of the same type, which no method shown here sets or reads.
        /// </summary>
        public List<BlockMaster> blockmarkets { get; set; }
        public static async Task<List<BlockMaster>> GetAllBlocks()
        {
            return await MemberHttpServices.GetAllBlocks();
        }

        /// <summary>
        /// The block id is passed through unchanged, so any handling of an unknown id is left to
        /// the service.
        /// </summary>
        public static async Task<List<BlockMaster>> BlockMasterMarketRate_Get_ByBlockId(int BlockId)
        {
            return await MemberHttpServices.BlockMasterMarketRate_Get_ByBlockId(BlockId);
        }
        public static async Task<string> BlockMasterMarketRate_Save(BlockMaster obj)
        {
            return await MemberHttpServices.BlockMasterMarketRate_Save(obj);
        }


        /// <summary>
        /// The id is forwarded as is, and its meaning is set by the service.
        /// </summary>
        public static async Task<List<BlockMaster>> GetAllPotatoRateBlocks(int id)
        {
            return await MemberHttpServices.GetAllPotatoRateBlocks(id);
        }

        public static async Task<string> AddPotatoRate_Save(BlockMaster obj)
        {
            return await MemberHttpServices.AddPotatoRate_Save(obj);
        }

        public static async Task<string> AddUPPotatoRate_Save(BlockMaster obj)
        {
            return await MemberHttpServices.AddUPPotatoRate_Save(obj);
        }

        public static async Task<List<BlockMaster>> GetAllUPPotatoRateBlocks(int id)
        {
            return await MemberHttpServices.GetAllUPPotatoRateBlocks(id);
        }
    }
}
