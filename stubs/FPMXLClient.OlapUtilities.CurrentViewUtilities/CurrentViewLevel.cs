// Stand-in for FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.CurrentViewUtilities
{
    public enum CurrentViewLevel
    {
        Active,
        Application,
        Complete,
        Default,
        Environment,
        File,
        Local,
        Parent,
        Sheet,
        TaskPane,
        WorkbookContext,
        Derived,
        PREF,
        BoOnly,
        ApplicationForFileContext,
        Base,
        Book,
        Context,
        Display,
        Full,
        Leaf,
        Member,
        Selected,
        Worksheet,
    }
}
