/*
 * Runs a quick-launch action link: it finds or asks for a Hyperion user connection that fits the
 * link, logs on, makes that connection and its application active, and then runs the default
 * report. A saved connection is reused when its descriptor matches the link's on URL, version,
 * context, session token, user and appset; the default connection wins, and otherwise the first
 * match is taken only if an application name is set. Without a reusable connection, a connection
 * dialog is pre-filled with the link's partial descriptor. The finally block clears
 * RunQuickLaunchAction, makes sure an Office host has an open document and refreshes the ribbon
 * state, whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Connection;
using FPMXLClient.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Forms.Controls.Excel;
using FPMXLClient.Persistence;
using Microsoft.Office.Core;
using FPMXLClient.Office;
using FPMXLClient.Office.Excel;
using FPMXLClient.Common;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using FPMXLClient.UILayer.Classes;

namespace FPMXLClient
{
    public class PAKQuickLaunchActionLinkExecutor : BaseTargetActionLinkExecutor<Actions.Data.QuickLaunchActionLink>, IOfficeTargetActionLinkExecutor
    {
        public PAKQuickLaunchActionLinkExecutor(ActionsManager actionsManager, Actions.Data.QuickLaunchActionLink actionLink)
            : base(actionsManager, actionLink)
        { }

        public override void Clean()
        {
        }

        /// <summary>
        /// ApplicationName is set only when the link carries one, so an empty name leaves any
        /// existing value on the descriptor in place.
        /// </summary>
        protected override void UpdateConnectionDescriptorFromActions(ActionsManager actionsManager)
        {
            // Set the PropID_ApplicationSet to the current PAK's Appset.
            this.ConnectionDescriptor.SetProperty(Common.ConnectionProperty.ApplicationSet, this.ActionLink.Appset);

            // If the PAK contains an application, use it
            if (!string.IsNullOrEmpty(this.ApplicationName))
            {
                this.ConnectionDescriptor.SetProperty(Common.ConnectionProperty.ApplicationName, this.ApplicationName);
            }
        }

        protected override void DoExecute()
        {
            try
            {
                // Set for the whole run and cleared in finally, so other code can tell it is
                // inside a quick launch even if an exception is thrown.
                FPMXlGlobals.RunQuickLaunchAction = true;

                // try to pick up an existing connection
                IUserConnection userConnection = null;
                List<IUserConnection> existingUserConnections = UserConnectionManager.Instance.LoadUserConnections(ConnectionClass.Hyperion);
                // The properties are compared as strings, so a null value and an empty value do
                // not count as a match.
                existingUserConnections = existingUserConnections.Where<IUserConnection>(delegate(IUserConnection p)
                        {
                            return
                                (p.ConnectionDescriptor.ConnClass == this.ConnectionDescriptor.ConnClass) &&
                                (p.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.Url) == this.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.Url)) &&
                                (p.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.ConnectionVersion) == this.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.ConnectionVersion)) &&
                                (p.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.ContextName) == this.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.ContextName)) &&
                                (p.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.ContextSessionToken) == this.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.ContextSessionToken)) &&
                                (p.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.LogonUserName) == this.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.LogonUserName)) &&
                                (p.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.ApplicationSet) == this.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.ApplicationSet));
                        }).ToList();

                if (existingUserConnections.Count > 0)
                {
                    string defaultConnId = UserPreferenceHelperBase.DefaultConnectionId;
                    foreach (var reusableConnection in existingUserConnections)
                    {
                        if (reusableConnection.Id == defaultConnId)
                        {
                            userConnection = reusableConnection;
                            break;
                        }
                    }

                    // When the default connection is not among the matches and no application name
                    // is set, userConnection stays null and the dialog below is shown instead.
                    if (userConnection == null
                        && !string.IsNullOrEmpty(this.ConnectionDescriptor.GetProperty(ConnectionProperty.ApplicationName)))
                    {
                        userConnection = existingUserConnections[0];
                    }
                }

                string fileConnId = null;
                if (userConnection != null)
                {
                    var logonController = new LogonController();
                    // SSO credentials are dropped after a successful logon so they are not used
                    // again; on failure fileConnId stays null and the descriptor keeps its current
                    // full connection descriptor.
                    if (logonController.BPCInteractiveLogonWithSSO(userConnection, this.ActionsManager.SSOCredentials))
                    {
                        this.ActionsManager.SSOCredentials = null;
                        fileConnId = logonController.CurrentLogon.Connection.ConnectionDescriptor.GetProperty(ConnectionProperty.FullConnectionDescriptor);
                    }
                }
                else
                {
                    using (var form = new ConnectionManagerBasicDialog(this.ActionsManager.SSOCredentials))
                    {
                        // need to be set before showing dialog!
                        form.PartialConnectionDescriptor = this.ConnectionDescriptor;

                        if (UIHelper.ShowDialog(form) == System.Windows.Forms.DialogResult.OK)
                        {
                            // The dialog's keep-alive is stopped on both OK and cancel, before the
                            // dialog is disposed.
                            form.StopKeepAlive();

                            var logonController = new LogonController(false);
                            userConnection = form.SelectedUserConnection;

                            // Cleared before logon so that the value read back afterwards can only
                            // come from this logon.
                            userConnection.ConnectionDescriptor.SetProperty(ConnectionProperty.FullConnectionDescriptor, string.Empty);
                            logonController.BPCInteractiveLogonWithSSO(userConnection, this.ActionsManager.SSOCredentials);

                            // Stays empty rather than null when the logon yields no descriptor,
                            // which skips the copy below in the same way.
                            fileConnId = string.Empty;
                            if (logonController.CurrentLogon != null && logonController.CurrentLogon.Connection != null && logonController.CurrentLogon.Connection.ConnectionDescriptor != null)
                            {
                                fileConnId = logonController.CurrentLogon.Connection.ConnectionDescriptor.GetProperty(ConnectionProperty.FullConnectionDescriptor);
                            }
                        }
                        else
                        {
                            form.StopKeepAlive();
                        }
                    }
                }

                if (userConnection != null)
                {
                    //file connection from the PAK is NOT used
                    this.ConnectionDescriptor = userConnection.ConnectionDescriptor;

                    if (!string.IsNullOrEmpty(fileConnId))
                    {
                        this.ConnectionDescriptor.SetProperty(Common.ConnectionProperty.FullConnectionDescriptor, fileConnId);
                    }

                    this.SetActiveConnectionAndApplication();
                }

                //excel or awp
                AddIn.ExecuteDefaultReport(true, !UserPreferenceHelperBase.UseDefaultQueryLayout);
            }
            finally
            {
                FPMXlGlobals.RunQuickLaunchAction = false;

                // Only the first host found needing a document gets one: Excel without an active
                // sheet gets a new workbook, else Word with no documents gets a new document, else
                // PowerPoint with no presentations gets one with a blank slide.
                if (OfficeApplicationManager.GetExcelApplication() != null && OfficeApplicationManager.GetExcelApplication().ActiveSheet == null)
                {
                    OfficeApplicationManager.GetExcelApplication().ScreenUpdating = true;
                    OfficeApplicationManager.GetExcelApplication().Workbooks.Add();
                }
                else if (OfficeApplicationManager.GetWordApplication() != null && OfficeApplicationManager.GetWordApplication().Documents.Count == 0)
                {
                    OfficeApplicationManager.GetWordApplication().ScreenUpdating = true;
                    var missing = System.Type.Missing;
                    OfficeApplicationManager.GetWordApplication().Documents.Add(ref missing, ref missing, ref missing, ref missing);
                }
                else if (OfficeApplicationManager.GetPowerPointApplication() != null && OfficeApplicationManager.GetPowerPointApplication().Presentations.Count == 0)
                {
                    Presentation presentation = OfficeApplicationManager.GetPowerPointApplication().Presentations.Add(MsoTriState.msoTrue);
                    presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
                }

                // Activate the Excel workbook to set the appropriate Ribbon state.
                if (EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile != null
                    && OfficeApplicationManager.OfficeApplication.GetVersion() >= 15)
                {
                    OfficeApplicationManager.OfficeApplication.ActivateOfficeFile(EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile.Name);
                    EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile = null;
                }

                if (OfficeApplicationManager.GetExcelApplication() != null)
                {
                    // Calling the sheet-activate handler directly refreshes the Excel-dependent
                    // state even though no activation event was raised.
                    ExcelEvents.xlAppEvents_SheetActivate(OfficeApplicationManager.GetExcelApplication().ActiveSheet);
                }
            }
        }

        protected override void SetActiveConnectionAndApplication()
        {
            ConnectionManager.SetActiveConnectionDescriptor(this.ConnectionDescriptor);
            ConnectionManager.SetActiveApplicationName(this.ConnectionDescriptor.GetProperty(Common.ConnectionProperty.ApplicationName));
            // The file management server descriptor is copied from the active descriptor set just
            // above, so both refer to the same server.
            ConnectionManager.FilesManagementConnectedServerDescriptor = ConnectionManager.ActiveConnectionDescriptor;
        }
    }
}
