// Stand-in for FPMXLClient.Connection.ThreadSafeDictionary, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ThreadSafeDictionary<T1, T2>
    {
        public ThreadSafeDictionary() {  }
        public void Add(string cRangeAddress, string filter) { }
        public bool ContainsKey(string cRangeAddress) => default;
        public void TryGetValue(string cellReference, out string newFilter) { newFilter = default; }
    }
}
