// Stand-in for FPMXLClient.Common.IConnectionDescriptor, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial interface IConnectionDescriptor
    {
        object Clone();
        string GetApplicationName();
        string GetProperty(object language);
        bool IsFireFly();
        bool IsHana();
        void SetApplicationName(string fullyQualifiedApplicationName);
    }
}
