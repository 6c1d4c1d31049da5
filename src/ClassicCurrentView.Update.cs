/*
 * Keeps the current-view toolbar in line with the active application. The bar is cleared when
 * there is no application or no preferences, and rebuilt when forced or when the application
 * object changed. Then one combo is ensured per dimension, keyed by dimension ID in _commandCVs,
 * and CreateItems refills each one. Nothing happens while the toolbar itself does not exist.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient
{
    // Fills the Office 2003 current-view toolbar: one combo per dimension of the active application's current view.
    internal partial class ClassicCurrentView
    {
        public static void UpdateCurrentView(bool forceRebuild)
        {
            if (_currentViewBar == null)
            {
                return;
            }

            OlapApplication application = ActiveApplication;
            if (application == null || application.CurrentViewPreferences == null)
            {
                ClearCurrentView(false);
                return;
            }

            // ReferenceEquals compares object identity, so a different application object triggers
            // a rebuild even if its contents match.
            if (forceRebuild || !ReferenceEquals(application, _previousApplication))
            {
                ClearCurrentView(false);
                _previousApplication = application;
            }

            foreach (CurrentViewDimensionPreferences dimensionPreferences in ((System.Collections.Generic.IEnumerable<CurrentViewDimensionPreferences>)application.CurrentViewPreferences.DimensionPreferences).OrderBy(vs))
            {
                // Preferences without a dimension get no combo.
                if (dimensionPreferences.Dimension == null)
                {
                    continue;
                }

                string dimensionId = dimensionPreferences.Dimension.ID;
                CommandBarControl control;
                // An existing combo for the ID is reused and only its items are refilled, so
                // controls are not recreated on each update.
                if (!_commandCVs.TryGetValue(dimensionId, out control))
                {
                    var dimCombo = (CommandBarComboBox)_currentViewBar.Controls.Add(MsoControlType.msoControlDropdown, Type.Missing, dimensionId, Type.Missing, true);
                    dimCombo.Style = MsoComboStyle.msoComboLabel;
                    dimCombo.Caption = dimensionPreferences.Dimension.Caption;
                    dimCombo.Parameter = dimensionId;
                    dimCombo.Tag = CV_TOOLBAR_ID + "|" + dimensionId;
                    dimCombo.Change += dimCombo_Change;
                    _commandCVs.Add(dimensionId, dimCombo);
                    control = dimCombo;
                }

                CreateItems((CommandBarComboBox)control, dimensionPreferences);
            }

            // The bar is hidden when no combo was created, for example when every preference
            // lacked a dimension.
            _currentViewBar.Visible = _commandCVs.Count > 0;
        }
    }
}
