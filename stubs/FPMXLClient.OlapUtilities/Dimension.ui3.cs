// Stand-in for FPMXLClient.OlapUtilities.Dimension, part of a library of the product that the repository does not hold.
// This part holds the member reload for a key date: without a server there are no members to reload, so the key date is kept.
namespace FPMXLClient.OlapUtilities
{
    public partial class Dimension
    {
        public object MembersKeyDate { get; private set; }

        public void UpdateMembers(object keyDate)
        {
            MembersKeyDate = keyDate;
        }
    }
}
