// Stand-in for FPMXLClient.Common.DataToSubmit, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class DataToSubmit
    {
        public DataToSubmit() {  }
        public DataToSubmit(bool transferOnly, bool checkDataCache) {  }
        public bool ConfirmSubmit() => default;
        public int DataCount { get; set; }
        public bool ForTransferOnly { get; set; }
        public void GetConfirmationMessage(out bool hasData) { hasData = default; }
        public static event System.EventHandler<global::FPMXLClient.Common.CustomEventArgs.LoadBoxEventArgs> LoadingUIHide;
        public static event System.EventHandler<global::FPMXLClient.Common.CustomEventArgs.LoadBoxEventArgs> LoadingUIShow;
        // The report engine computes no data, so no cell holds a value to send: the submission has no result.
        public System.Collections.ObjectModel.ReadOnlyCollection<Extensions.SubmitResult> SubmitData() => new System.Collections.ObjectModel.ReadOnlyCollection<Extensions.SubmitResult>(new System.Collections.Generic.List<Extensions.SubmitResult>());
        public void UpdateEVFunctionDataCaches() { }
    }
}
