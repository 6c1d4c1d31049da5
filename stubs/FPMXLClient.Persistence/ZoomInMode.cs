// Stand-in for FPMXLClient.Persistence.ZoomInMode, part of a library of the product that the repository does not hold.
// The expansion mode of a sheet: src/ names each mode three ways (the mode, the ribbon's ZoomOn... action and the
// ZoomIn... state its toggle shows), so the names of one mode share its value.
using System;

namespace FPMXLClient.Persistence
{
    public enum ZoomInMode
    {
        Children = 0,
        ZoomOnChildren = Children,
        ZoomInKeepAll = Children,
        ChildrenAndMember = 1,
        ZoomOnChildrenAndMember = ChildrenAndMember,
        ZoomInIncludeChildrenAndMemberName = ChildrenAndMember,
        Descendants = 2,
        ZoomOnDescendants = Descendants,
        ZoomInIncludeDescendants = Descendants,
        DescendantsAndMember = 3,
        ZoomOnDescendantsAndMember = DescendantsAndMember,
        ZoomInIncludeDescendantsAndMemberName = DescendantsAndMember,
        LevelDescendantsAndMember = 4,
        ZoomOnDescendantsAtLevel = LevelDescendantsAndMember,
        ZoomInIncludeLevelDescendantsAndMemberName = LevelDescendantsAndMember,
        Off = 5,
    }
}
