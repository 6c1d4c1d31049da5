// Stand-in for FPMXLClient.Common.EpmTuple, part of a library of the product that the repository does not hold.
// A tuple: the members of a cell, one per dimension; src/ enumerates it, searches it and reads the member of a dimension.
using System;
using System.Linq;

namespace FPMXLClient.Common
{
    public partial class EpmTuple : System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>
    {
        /// <summary>The member of the given dimension (the dimension itself or its ID), null when the tuple has none.</summary>
        public global::FPMXLClient.OlapUtilities.Member this[object dimension]
        {
            get
            {
                return this.FirstOrDefault(m =>
                {
                    object memberDimension = m.Dimension;
                    return memberDimension != null && (memberDimension.Equals(dimension)
                        || (memberDimension is global::FPMXLClient.OlapUtilities.Dimension
                            && Equals(((global::FPMXLClient.OlapUtilities.Dimension)memberDimension).ID, dimension as string)));
                });
            }
        }
    }
}
