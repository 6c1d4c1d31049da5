// Stand-in for FPMXLClient.Common.ContextObject, part of a library of the product that the repository does not hold:
// the add-in's registry of services. Add keeps an object, Get<T> answers the last one kept that is a T (default
// when none is), Replace puts an object in the place of the ones of its kind.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.Common
{
    public partial class ContextObject
    {
        private static readonly List<object> Items = new List<object>();

        public static void Add(object contextualMenuVisiblightyMatrixWrapper)
        {
            if (contextualMenuVisiblightyMatrixWrapper == null) return;
            lock (Items) Items.Add(contextualMenuVisiblightyMatrixWrapper);
        }

        public static TItem Get<TItem>()
        {
            lock (Items) return Items.OfType<TItem>().LastOrDefault();
        }

        public static void Replace(IUIActionManager arg0)
        {
            lock (Items)
            {
                Items.RemoveAll(i => i is IUIActionManager);
                if (arg0 != null) Items.Add(arg0);
            }
        }
    }
}
