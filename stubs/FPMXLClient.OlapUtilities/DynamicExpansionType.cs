// Stand-in for FPMXLClient.OlapUtilities.DynamicExpansionType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public enum DynamicExpansionType
    {
        AllLevels,
        Dimension,
        DynAttribHorz,
        DynMbrHorz,
        HierarchyUp,
        Member,
        MEMBER_ONLY,
        MemberOnly,
        MemberProperty,
        MemberRecognition,
        NamedSet,
        NO,
        NoDynamicExpansion,
        None,
        ONLY_PRIMARY,
        POST,
        PropertyValues,
        Self,
        Sibling,
    }
}
