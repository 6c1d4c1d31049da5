// Stand-in for FPMXLClient.Common.ProviderCapability, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; src/ combines them with |, so each is a flag of its own.
using System;

namespace FPMXLClient.Common
{
    [Flags]
    public enum ProviderCapability
    {
        AccurateHierarchySiblings = 1 << 0,
        AllowBookMarkConnections = 1 << 1,
        AllowBpcConnections = 1 << 2,
        AllowContentManager = 1 << 3,
        AllowQlikViewConnections = 1 << 4,
        AuthWebserviceSSoToken = 1 << 5,
        CalculationSupport = 1 << 6,
        CUSTOM_MEMBER = 1 << 7,
        CustomDimension = 1 << 8,
        CustomMember = 1 << 9,
        CustomMembers = 1 << 10,
        DisableRelations = 1 << 11,
        DynamicContainer = 1 << 12,
        ExecuteMDXQuerySupport = 1 << 13,
        PageHeaderDynamic = 1 << 14,
        PlanningFunctions = 1 << 15,
        PlanningSequences = 1 << 16,
        REUSE_CREDENTIALS_FROM_CONNECTION_STRING = 1 << 17,
        ScenarioWorkflow = 1 << 18,
        SubmitPackageFiltering = 1 << 19,
        SupportMDXQueriesWithoutParams = 1 << 20,
        SupportsBOE = 1 << 21,
    }
}
