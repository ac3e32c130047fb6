/*
 * Turns a JSON list of upgrade records from the plugin's data bag into typed upgrade-history
 * objects and returns them as one JSON string in the result's context data. RunAsync picks the
 * request text from the bag, parses each item's fields into a CommissionUpgradeHistoryDto, and
 * serializes the whole list with a success status. Any exception becomes a failure status plus its
 * message, so callers read the outcome from the context data rather than from a thrown error.
 */
#region using
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EVBERO.PluginHost.Common.DataContract;
using EVBERO.PluginHost.Common.DataContract.Plugin;
using EVBERO.CommissionEngine.Core.Persistence.Interfaces;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using EVBERO.PluginHost.Common.DataContract.Adapter;
using EVBERO.Utilities;
using System.Globalization;
using EVBERO.CommissionEngine.Plugins.DataManager.UpgradeHistoryFetch.Dtos;
#endregion

namespace EVBERO.CommissionEngine.Plugins.DataManager.UpgradeHistoryFetch
{
    public class Plugin : IBasePluginAsync
    {
        #region dependency region
        private readonly IUnitOfWork unitOfWork;
        #endregion

        private int _pluginID;
        public Plugin(IUnitOfWork unitOfWork, ILogger<Plugin> logger, IMapper mapper)
        {
            this.unitOfWork = unitOfWork;
            _logger = logger;
        }

        public int PluginID { get => _pluginID; set => _pluginID = value; }





        #region class properties
        public ILogger _logger { get; }

        #endregion



        /// <summary>
        /// This method parses the upgrade history data and returns it as JSON in the result bag.
        /// </summary>
        public async Task<AdapterResult> RunAsync(DataBag<object> AdapterDataBag)
        {


            var result = new AdapterResult();
            #region MyRegion
            try
            {
                List<CommissionUpgradeHistoryDto> upgradeHistory = new List<CommissionUpgradeHistoryDto>();
                dynamic requestData;

                // When both keys exist, the request text is read from the Task_Parameter entry
                // nested inside the previous plugin's input, not from the top-level Task_Parameter
                // entry.
                if (AdapterDataBag.ContainsKey(Constant.Previous_Plugin_Input)
                 && AdapterDataBag.ContainsKey(Constant.Task_Parameter))
                {
                    requestData = JsonConvert.DeserializeObject<List<object>>(AdapterDataBag[Constant.Previous_Plugin_Input][Constant.Task_Parameter]);
                }
                else if (AdapterDataBag.ContainsKey(Constant.Task_Parameter))
                {
                    string request = AdapterDataBag[Constant.Task_Parameter];
                    // A null request leaves requestData null, so the loop is skipped and the
                    // result is an empty JSON array "[]" with success status.
                    requestData = request != null ? JsonConvert.DeserializeObject<List<object>>(request) : null;
                }
                else
                {
                    result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status, Constant.Plugin_Process_Status_Faild);
                    result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status_Faild_Reason, "Upgrade history fetch data is empty");
                    return result;

                }

                if (requestData != null)
                {
                    foreach (var item in requestData)
                    {
                        // Each list element is parsed a second time, so every element must itself
                        // be a JSON string; a non-string element fails at runtime and lands in the
                        // catch block.
                        dynamic itemData = JsonConvert.DeserializeObject(item);
                        string UpgradeDateString = itemData.UpgradeDate;
                        // The return value of TryParseExact is ignored: a date matching none of
                        // DateUtils.DATE_FORMATS leaves UpgradeDate at DateTime.MinValue.
                        DateTime.TryParseExact(UpgradeDateString, DateUtils.DATE_FORMATS, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime UpgradeDate);
                        string SoldToParty = itemData.SoldToParty;
                        string NewServicePrice = itemData.NewPrice;

                        // The DTO's CreatedBy comes from the item's UpgradeBy field.
                        string CreatedBy = itemData.UpgradeBy;
                        string NewServiceType = itemData.NewPlan;
                        string OldServiceType = itemData.OldPlan;
                        string UpgradeId = itemData.UpgradeId;


                        // NewPrice is parsed with the invariant culture, so "12.5" gives 12.5 on
                        // any server locale; a missing or non-numeric price throws and fails the
                        // whole run, discarding records already parsed.
                        var info = new CommissionUpgradeHistoryDto
                        {
                            NewPrice = double.Parse(NewServicePrice, CultureInfo.InvariantCulture),
                            CreatedBy = CreatedBy,
                            NewPlan = NewServiceType,
                            OldPlan = OldServiceType,
                            SoldToParty = SoldToParty,
                            UpgradeDate = UpgradeDate,
                            UpgradeId = UpgradeId,

                        };
                        upgradeHistory.Add(info);

                    }
                }
                await LongRunningOperationAsync();
                string jsonString = JsonConvert.SerializeObject(upgradeHistory);


                result.ResultBag.ContextData.Add(Constant.Plugin_Process_Key_ActivationHistory, jsonString);
                result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status, Constant.Plugin_Process_Status_Success);
            }
            catch (Exception ex)
            {
                // Failures from parsing, dynamic binding or deserialization all end here, with the
                // exception message as the failure reason.
                result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status, Constant.Plugin_Process_Status_Faild);
                result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status_Faild_Reason, ex.Message);
            }
            return result;
            #endregion
        }



        /// <summary>
        /// Only awaits a one-millisecond Task.Delay; RunAsync awaits it once, after all items are
        /// parsed.
        /// </summary>
        public async Task LongRunningOperationAsync()
        {
            await Task.Delay(1);
        }
    }
}
