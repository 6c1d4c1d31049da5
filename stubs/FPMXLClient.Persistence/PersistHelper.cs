// Stand-in for the persist helper of the product's persistence library, which the repository does not hold: what a
// sheet or document (an office connection container) hands out to keep what belongs to it, such as its sheet options.
// It stands for the office document it was made for (UnderlyingObject), so DocumentOptionsRepository finds that
// document's options through it.
using FPMXLClient.Common;

namespace FPMXLClient.Persistence
{
    public class PersistHelper : IPersistHelper, IOfficeDocument
    {
        public PersistHelper(object underlyingObject) { UnderlyingObject = underlyingObject; }
        public object UnderlyingObject { get; }
        public object GetOfficeDocument() => UnderlyingObject;
    }
}
