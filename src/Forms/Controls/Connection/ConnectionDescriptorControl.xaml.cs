/*
 * Pairs a cube name with its description and orders cubes by their display text, "Description
 * (Name)", so a sorted list is ordered by description first.
 */
using System;

namespace FPMXLClient.Forms.Controls.Connection
{
    class CubeItem : IComparable
    {
        public CubeItem(string name, string description)
        {
            CubeName = name;
            CubeDescription = description;
        }

        public string CubeName { get; set; }
        public string CubeDescription { get; set; }

        public override string ToString()
        {
            return CubeDescription + " (" + CubeName + ")";
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            CubeItem otherItem = obj as CubeItem;

            if (otherItem == null)
            {
                // Null or not a cube member - any cube member is greater...
                return 1;
            }

            // Compares the two display texts with culture-sensitive string comparison: "Budget
            // (C1)" against "Sales (C2)" gives -1.
            if (ToString().CompareTo(otherItem.ToString()) > 0)
            {
                return 1;
            }

            if (ToString().CompareTo(otherItem.ToString()) < 0)
            {
                return -1;
            }

            return 0;  // Strings are equal...
        }

        #endregion

    }
}
