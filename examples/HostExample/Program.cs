#region using
using System;
using System.IO;
using System.Threading.Tasks;
using EVBERO.CommissionEngine.Plugins.DataManager.UpgradeHistoryFetch;
using EVBERO.PluginHost.Common.DataContract;
#endregion

namespace HostExample
{
    /// <summary>
    /// Plays the plug-in host's part: hands the plug-in a bag built from the files named and prints its result bag.
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            // With no arguments the bag stays empty and the plug-in reports failure.
            var bag = new DataBag<object>();
            if (args.Length > 0)
                bag.Add(Constant.Task_Parameter, File.ReadAllText(args[0]));
            // The second file goes in as previous plug-in input, read ahead of the task parameter.
            if (args.Length > 1)
                bag.Add(Constant.Previous_Plugin_Input, new DataBag<object> { { Constant.Task_Parameter, File.ReadAllText(args[1]) } });

            var result = await new Plugin(null, null, null).RunAsync(bag);
            foreach (var entry in result.ResultBag.ContextData)
                Console.WriteLine($"{entry.Key}: {entry.Value}");
        }
    }
}
