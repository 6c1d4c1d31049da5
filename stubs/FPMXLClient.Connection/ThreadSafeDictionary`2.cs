// Stand-in for FPMXLClient.Connection.ThreadSafeDictionary, part of a library of the product that the repository does not hold.
// A dictionary whose calls take a lock, as worksheet functions and events reach it from Excel's calculation and its events
// (EPMContextMember keeps its filter by the address of its cell).
using System;
using System.Collections.Generic;

namespace FPMXLClient.Connection
{
    public partial class ThreadSafeDictionary<T1, T2>
    {
        private readonly Dictionary<T1, T2> _items = new Dictionary<T1, T2>();

        public ThreadSafeDictionary() {  }
        public void Add(T1 key, T2 value) { lock (_items) _items.Add(key, value); }
        public bool ContainsKey(T1 key) { lock (_items) return _items.ContainsKey(key); }
        public bool TryGetValue(T1 key, out T2 value) { lock (_items) return _items.TryGetValue(key, out value); }
    }
}
