// Stand-in for FPMXLClient.DataManager.Business.V10_BusinessContext, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.Business
{
    public partial class V10_BusinessContext
    {
        public enum Instance { V10_AddPackage, V10_AddPackageGroup, V10_CopyMovePackage, V10_CreatePackageLinkPlan, V10_DeletePackage, V10_DeletePackageGroup, V10_GetMacro, V10_GetPackageLinkDetails, V10_GetPackageLinkList, V10_GetPackageList, V10_GetPackagePrompt, V10_ModifyPackage, V10_ModifyPackageGroup, V10_RunMacro, V10_RunPackage, V10_RunPackageLink }
    }
}
