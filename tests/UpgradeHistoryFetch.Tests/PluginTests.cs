/*
 * Runs the upgrade history plug-in against hand-built bags whose Task_Parameter holds a JSON array
 * of JSON-encoded records. Each test checks the status, the failure reason or the
 * ActivationHistory JSON in the returned context. The tests cover field mapping under a German
 * culture, which input source is used, and both failure paths.
 */
#region using
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using EVBERO.CommissionEngine.Plugins.DataManager.UpgradeHistoryFetch;
using EVBERO.CommissionEngine.Plugins.DataManager.UpgradeHistoryFetch.Dtos;
using EVBERO.PluginHost.Common.DataContract;
using Newtonsoft.Json;
using Xunit;
#endregion

namespace UpgradeHistoryFetch.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// Each record is serialized to a JSON string first, and the strings are then serialized as
        /// an array, so records arrive double encoded.
        /// </summary>
        private static string Records(params object[] records) =>
            JsonConvert.SerializeObject(Array.ConvertAll(records, JsonConvert.SerializeObject));

        /// <summary>
        /// Builds the plug-in with null for all three constructor arguments and returns just the
        /// result bag's ContextData.
        /// </summary>
        private static async Task<Dictionary<string, object>> Run(DataBag<object> bag) =>
            (await new Plugin(null, null, null).RunAsync(bag)).ResultBag.ContextData;

        [Fact]
        public async Task MapsEachRecordIntoActivationHistory()
        {
            // German culture uses a comma as the decimal separator, so the price assertions show
            // that parsing does not follow the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var bag = new DataBag<object> { { Constant.Task_Parameter, Records(
                new { UpgradeId = "U1", OldPlan = "Basic", NewPlan = "Pro", NewPrice = 129.99, UpgradeBy = "anna", UpgradeDate = "2026-03-15T10:30:00", SoldToParty = "S1" },
                new { UpgradeId = "U2", NewPrice = "49.5", UpgradeDate = "2026-04-01" }) } };

            var context = await Run(bag);

            Assert.Equal(Constant.Plugin_Process_Status_Success, context[Constant.Plugin_Process_Status]);
            var history = JsonConvert.DeserializeObject<List<CommissionUpgradeHistoryDto>>((string)context[Constant.Plugin_Process_Key_ActivationHistory]);
            Assert.Equal(2, history.Count);
            var first = history[0];
            Assert.Equal(("U1", "Basic", "Pro", 129.99, "anna", new DateTime(2026, 3, 15, 10, 30, 0), "S1"),
                (first.UpgradeId, first.OldPlan, first.NewPlan, first.NewPrice, first.CreatedBy, first.UpgradeDate, first.SoldToParty));
            // Here NewPrice arrives as the text "49.5" and the date has no time part; they are
            // expected back as 49.5 and midnight.
            Assert.Equal((49.5, new DateTime(2026, 4, 1)), (history[1].NewPrice, history[1].UpgradeDate));
        }

        [Fact]
        public async Task ReadsPreviousPluginInputBeforeTaskParameter()
        {
            var previous = new DataBag<object> { { Constant.Task_Parameter, Records(new { UpgradeId = "P1", NewPrice = 1 }) } };
            var bag = new DataBag<object> { { Constant.Task_Parameter, "[]" }, { Constant.Previous_Plugin_Input, previous } };

            var context = await Run(bag);

            // Task_Parameter is an empty array, so finding P1 shows that the previous plug-in's
            // parameter is read.
            Assert.Contains("\"UpgradeId\":\"P1\"", (string)context[Constant.Plugin_Process_Key_ActivationHistory]);
        }

        [Fact]
        public async Task FailsWithReason()
        {
            var empty = await Run(new DataBag<object>());
            var broken = await Run(new DataBag<object> { { Constant.Task_Parameter, Records(new { UpgradeId = "U1" }) } });

            Assert.Equal(Constant.Plugin_Process_Status_Faild, empty[Constant.Plugin_Process_Status]);
            Assert.Equal("Upgrade history fetch data is empty", empty[Constant.Plugin_Process_Status_Faild_Reason]);
            Assert.Equal(Constant.Plugin_Process_Status_Faild, broken[Constant.Plugin_Process_Status]);
            // The record lacks NewPrice, and the expected reason is the message that
            // double.Parse(null) throws.
            Assert.Equal(Assert.Throws<ArgumentNullException>(() => double.Parse(null)).Message, broken[Constant.Plugin_Process_Status_Faild_Reason]);
        }
    }
}
