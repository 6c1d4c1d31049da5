// Stand-in for FPMXLClient.Common.ProviderCapability, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public enum ProviderCapability
    {
        AccurateHierarchySiblings,
        AllowBookMarkConnections,
        AllowBpcConnections,
        AllowContentManager,
        AllowQlikViewConnections,
        AuthWebserviceSSoToken,
        CalculationSupport,
        CUSTOM_MEMBER,
        CustomDimension,
        CustomMember,
        CustomMembers,
        DisableRelations,
        DynamicContainer,
        ExecuteMDXQuerySupport,
        PageHeaderDynamic,
        PlanningFunctions,
        PlanningSequences,
        REUSE_CREDENTIALS_FROM_CONNECTION_STRING,
        ScenarioWorkflow,
        SubmitPackageFiltering,
        SupportMDXQueriesWithoutParams,
        SupportsBOE,
    }
}
