// Stand-in for FPMXLClient.Common.AutoUpdate.IAutoUpdateController, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.AutoUpdate
{
    public partial interface IAutoUpdateController
    {
        void CheckNewUpdate(object connectionObj, bool userAction);
        void DisconnectAndClear();
        void InstallUpdate();
        global::FPMXLClient.Common.AutoUpdateState State { get; }
    }
}
