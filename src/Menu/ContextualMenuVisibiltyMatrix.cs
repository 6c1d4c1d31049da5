/*
 * Decides whether a native context-menu item should be shown for a given contextual state by
 * treating both as bit masks. Each item id maps to a required mask, built once on first use
 * through the lazy MapVisibility property. IsMenuVisible checks that the state is in range and
 * that the id has a mask. It then reports the item visible only when the state contains every bit
 * of that mask.
 */
using System;
using System.Collections.Generic;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.Menu
{
    
    /// <summary>
    /// Manage a visibility matrix to display native context menu.
    /// </summary>
    public static class ContextualMenuVisibiltyMatrix
    {
        #region Variables

        /// <summary>
        /// Contextual bit-logic analysis to known if we have to hide the native menu items
        /// </summary>
        private static Dictionary<NativeContextualMenuItemId, int> _mapVisibility;
        /// <summary>
        /// Gets the map visibility.
        /// </summary>
        /// <value>The map visibility.</value>
        private static Dictionary<NativeContextualMenuItemId, int> MapVisibility
        {
            get
            {
                // The map is built on the first read of MapVisibility and reused by all later
                // calls; IsMenuVisible reads only through this property, so the map exists before
                // any lookup.
                if (_mapVisibility == null)
                {
                    CreateVisibilityMap();
                }
                return _mapVisibility;
            }
        }
        #endregion
        #region methods

        /// <summary>
        /// Create the visibility map
        /// </summary>
        private static void CreateVisibilityMap()
        {
            // Each value is a mask over the eight bits accepted for contextualState, and
            // Dictionary.Add throws on a repeated key, so each id can be listed only once.
            _mapVisibility = new Dictionary<NativeContextualMenuItemId, int>();
            _mapVisibility.Add(NativeContextualMenuItemId.Anchor, 2);
            _mapVisibility.Add(NativeContextualMenuItemId.AnchorIn, 2);
            _mapVisibility.Add(NativeContextualMenuItemId.AnchorInHierarchy, 2);
            _mapVisibility.Add(NativeContextualMenuItemId.AnchorList, 2);
            _mapVisibility.Add(NativeContextualMenuItemId.Filter, 2);
            _mapVisibility.Add(NativeContextualMenuItemId.FilterList, 2);
            // Fold requires 18 = 16 + 2, so bits 16 and 2 must both be set; Unfold requires 10 = 8
            // + 2.
            _mapVisibility.Add(NativeContextualMenuItemId.Fold, 18);
            _mapVisibility.Add(NativeContextualMenuItemId.Unfold, 10);

            _mapVisibility.Add(NativeContextualMenuItemId.FoldMembers, 2);
            _mapVisibility.Add(NativeContextualMenuItemId.FoldList, 2);
            _mapVisibility.Add(NativeContextualMenuItemId.InferiorMembers, 2);
            _mapVisibility.Add(NativeContextualMenuItemId.InferiorList, 2);
            _mapVisibility.Add(NativeContextualMenuItemId.LevelAdjustment, 2);
            _mapVisibility.Add(NativeContextualMenuItemId.LevelAdjustmentList, 2);
            _mapVisibility.Add(NativeContextualMenuItemId.Links, 2);
            _mapVisibility.Add(NativeContextualMenuItemId.LinksList, 2);

            // Keep requires 17 = 16 + 1, combining bit 1 with the bit 16 that Fold also uses.
            _mapVisibility.Add(NativeContextualMenuItemId.Keep, 17);
            _mapVisibility.Add(NativeContextualMenuItemId.ToKeepList, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.Exclude, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.ToExcludeList, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.KeepOnly, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.KeepOnlyList, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.KeepLeaves, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.LeavesList, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.KeepLevel, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.LevelList, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.KeepByAttribute, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.AttributesList, 1);

            // Subset and Versions require 33 = 32 + 1, while the SubsetBy entries below require
            // bit 4 alone.
            _mapVisibility.Add(NativeContextualMenuItemId.Subset, 33);
            _mapVisibility.Add(NativeContextualMenuItemId.SubsetByTag, 4);
            _mapVisibility.Add(NativeContextualMenuItemId.SubsetByValue, 4);
            _mapVisibility.Add(NativeContextualMenuItemId.SubsetByIputter, 4);
            _mapVisibility.Add(NativeContextualMenuItemId.SubSetByStatus, 4);
            _mapVisibility.Add(NativeContextualMenuItemId.SubsetByEntityCurrency, 4);
            _mapVisibility.Add(NativeContextualMenuItemId.Versions, 33);
            _mapVisibility.Add(NativeContextualMenuItemId.spread, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.TopDown, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.Annotations, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.AcquireData, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.PublishData, 1);
            _mapVisibility.Add(NativeContextualMenuItemId.Sheets, 1);
            // ReadAccess requires 65 = 64 + 1 and WriteAccess requires 129 = 128 + 1; bit 128 is
            // the highest bit any mask uses.
            _mapVisibility.Add(NativeContextualMenuItemId.ReadAccess, 65);
            _mapVisibility.Add(NativeContextualMenuItemId.WriteAccess, 129);
            _mapVisibility.Add(NativeContextualMenuItemId.RefreshCalcData, 1);
        }


        /// <summary>
        /// Determines whether the specified itemId is visible.
        /// </summary>
        /// <param name="itemId">The itemId.</param>
        /// <param name="contextualState">State of the contextual.</param>
        /// <returns>
        /// 	<c>true</c> if the specified itemId is visible; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsMenuVisible(NativeContextualMenuItemId itemId, int contextualState)
        {
            // The state must be non-zero and fit in eight bits (1 to 255), which covers every mask
            // bit up to 128.
            if (contextualState < 1 || contextualState >= 256)
            {
                throw new ArgumentException("contextualState");
            }
            // An id with no entry throws instead of defaulting to visible or hidden, so new ids
            // must be added to the map.
            if (!MapVisibility.ContainsKey(itemId))
            {
                throw new ArgumentException("itemId");
            }
            // Visible only when every bit of the mask is present in the state, and extra bits are
            // ignored: for Fold (18), state 19 gives 18 & 19 = 18, so it is visible; state 2 gives
            // 2, which is not 18, so it is hidden.
            return (MapVisibility[itemId] & contextualState) == MapVisibility[itemId];
        }

        #endregion
    }
}
