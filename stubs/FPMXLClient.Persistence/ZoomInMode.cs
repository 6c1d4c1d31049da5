// Stand-in for FPMXLClient.Persistence.ZoomInMode, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence
{
    public enum ZoomInMode
    {
        Children,
        ChildrenAndMember,
        Descendants,
        DescendantsAndMember,
        LevelDescendantsAndMember,
        Off,
        ZoomInIncludeChildrenAndMemberName,
        ZoomInIncludeDescendants,
        ZoomInIncludeDescendantsAndMemberName,
        ZoomInIncludeLevelDescendantsAndMemberName,
        ZoomInKeepAll,
        ZoomOnChildren,
        ZoomOnChildrenAndMember,
        ZoomOnDescendants,
        ZoomOnDescendantsAndMember,
        ZoomOnDescendantsAtLevel,
    }
}
