// Stand-in for the plug-in host's data contracts, which are not part of this project:
// only the members that the plug-in uses.
#region using
using System.Collections.Generic;
using System.Threading.Tasks;
using EVBERO.PluginHost.Common.DataContract.Adapter;
#endregion

namespace EVBERO.PluginHost.Common.DataContract
{
    public static class Constant
    {
        public const string Previous_Plugin_Input = "Previous_Plugin_Input";
        public const string Task_Parameter = "Task_Parameter";
        public const string Plugin_Process_Status = "Plugin_Process_Status";
        public const string Plugin_Process_Status_Success = "Success";
        public const string Plugin_Process_Status_Faild = "Failed";
        public const string Plugin_Process_Status_Faild_Reason = "Plugin_Process_Status_Faild_Reason";
        public const string Plugin_Process_Key_ActivationHistory = "ActivationHistory";
    }

    /// <summary>
    /// The bag the host hands to a plug-in; its values are read as dynamic.
    /// </summary>
    public class DataBag<T> : Dictionary<string, T>
    {
        public new dynamic this[string key] => base[key];
    }
}

namespace EVBERO.PluginHost.Common.DataContract.Adapter
{
    public class AdapterResult
    {
        public ResultBag ResultBag { get; } = new ResultBag();
    }

    public class ResultBag
    {
        public Dictionary<string, object> ContextData { get; } = new Dictionary<string, object>();
    }
}

namespace EVBERO.PluginHost.Common.DataContract.Plugin
{
    public interface IBasePluginAsync
    {
        int PluginID { get; set; }

        Task<AdapterResult> RunAsync(DataBag<object> AdapterDataBag);
    }
}
