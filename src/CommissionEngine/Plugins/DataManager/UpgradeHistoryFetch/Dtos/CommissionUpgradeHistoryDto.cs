/*
 * Holds one upgrade record, which the fetch plugin fills from a request item and then serializes
 * as part of its JSON result list.
 */
#region using
using System;
#endregion

namespace EVBERO.CommissionEngine.Plugins.DataManager.UpgradeHistoryFetch.Dtos
{
    public class CommissionUpgradeHistoryDto
    {
        public string UpgradeId { get; set; }   
        public string OldPlan { get; set; }
        public string NewPlan { get; set; }
        public double NewPrice { get; set; }
        public string CreatedBy { get; set; }

        public DateTime UpgradeDate { get; set; }
        public string SoldToParty { get; set; }



    }
}
