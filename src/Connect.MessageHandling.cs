/*
 * Handles events raised by the OLAP application, the message manager and the connection manager.
 * When the application loads, custom members are loaded if the provider supports them. A
 * hierarchy-mapping request shows a dialog, and the user's choices are stored in the application's
 * hierarchy substitutions. A message request shows a box or error dialog picked by the
 * event-argument type, then writes the answer back into that argument's Result, where the raiser
 * can read it once the handler returns. The converters translate the library's severity, button
 * and result enums to and from their Windows Forms equivalents.
 */
using System;
using Conn=FPMXLClient.Connection;
using Extensibility;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;
using Microsoft.Office.Core;
using FPMXLClient.UILayer.Ribbon;
using FPMXLClient.Common.Exceptions;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.Context;
using Excel = Microsoft.Office.Interop.Excel;
using FPMXLClient.OlapUtilities;
using System.Windows;
using System.Windows.Controls;
using System.Web.UI.WebControls;
using log4net;
using FPMXLClient.Office;
using Utilities = FPMXLClient.Office.Utilities;
using System.Windows.Forms;
using System.Drawing;
using Panel = System.Windows.Forms.Panel;
using Button = System.Windows.Forms.Button;
using MessageBox = System.Windows.Forms.MessageBox;
using FPMXLClient.BOEIntegration.Providers.Interfaces;
using FPMXLClient.Migration.Interfaces;
using FPMXLClient.Migration.Entities;
using System.ComponentModel.Design;
using FPMXLClient.ReportManagement;
using Microsoft.Win32;
using FPMXLClient.Persistence.Entities;
using FPMXLClient.Books.Reader;
using FPMXLClient.Migration;
using System.Windows.Markup;
using Microsoft.Office.Tools;
using FPMXLClient.Logging;
using FPMXLClient.Migration.Migrators;
using System.Security.AccessControl;
using System.Security.Principal;
using FPMXLClient.UILayer.UI.Forms.ReportManagment.UnrecognizedMembers;

namespace FPMXLClient
{
    public partial class Connect : IDTExtensibility2, IRibbonExtensibility , ICustomTaskPaneConsumer
    {
        private void ApplicationLoaded(object sender, EventArgs e)
        {
            // Any other sender, or a null one, is ignored without loading anything.
            OlapApplication application = sender as OlapApplication;

            if (application == null)
            {
                return;
            }
            // Only ApplicationLoadedEventArg carries the connection, so other argument types also
            // end the handler quietly.
            ApplicationLoadedEventArg args = e as ApplicationLoadedEventArg;
            if (args == null)
            {
                return;
            }

            IConnection connection = args.Connection;

            // The provider name decides support: custom members are loaded only when the provider
            // reports the CUSTOM_MEMBER capability, and other providers skip this step entirely.
            if (ProviderSupport.HasCapability(connection.GetProviderName(), ProviderCapability.CUSTOM_MEMBER))
            {
                CustomMemberHelper.LoadCustomMembers(connection, application);
            }
        }

        /// <summary>
        /// Called when the application asked to user the mapping of hiearchy level in  input plan and in excel file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HierarchyMappingRequested(object sender, EventArgs e)
        {
            OlapApplication application = sender as OlapApplication;
            if (application == null)
            {
                return;
            }
            HierarchyMappingRequiredEventArg eventArgs = e as HierarchyMappingRequiredEventArg;

            // The dialog receives the application and the hierarchies that still need a
            // counterpart, and fills MappingDictionnary with the user's picks.
            HierarchyMappingDialog dialog = new HierarchyMappingDialog(application, eventArgs.HierarchiesToMap);

            // Substitutions are recorded only when the user confirms with OK; any other dialog
            // result leaves HierarchySubstitutions untouched.
            if (UIHelper.ShowDialog(dialog) == DialogResult.OK)
            {
                foreach (var item in dialog.MappingDictionnary)
                {
                    // A mapping value may be a Hierarchy or a Dimension; a hierarchy is used
                    // directly as the substitute.
                    Hierarchy h = item.Value as Hierarchy;
                    if (h != null)
                    {
                        application.HierarchySubstitutions.Add(item.Key, item.Value as Hierarchy);
                    }
                    else
                    {
                        // A dimension is reduced to its first hierarchy; a null dimension, a null
                        // hierarchy list or an empty list adds nothing, so that key stays
                        // unmapped.
                        Dimension currentDimension = item.Value as Dimension;
                        if (currentDimension != null && currentDimension.Hierarchies != null && currentDimension.Hierarchies.Count > 0)
                        {
                            application.HierarchySubstitutions.Add(item.Key, currentDimension.Hierarchies[0]);
                        }
                    }
                }


            }
            // The dialog is disposed after both the OK and the non-OK path.
            dialog.Dispose();

        }

        /// <summary>
        /// Shows the message carried by the event arguments and stores the user's answer in them.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MessageRequested(object sender, EventArgs e)
        {
            // The argument types are tested by separate if statements rather than else-if, so an
            // argument object that is an instance of several of these types is handled by each
            // matching block in turn.
            if (e is WarningMessageEventArgs)
            {
                WarningMessageEventArgs warningArgs = e as WarningMessageEventArgs;
                string message = warningArgs.Message;
                // A null or empty title falls back to the localized Warning resource.
                string title = !String.IsNullOrEmpty(warningArgs.Title) ? warningArgs.Title : Common.Properties.Resources.Warning;
                System.Windows.Forms.MessageBoxIcon icon = ConvertSeverityIcon(warningArgs.MessageBoxIcon);
                System.Windows.Forms.MessageBoxButtons buttons = ConvertMessageButtons(warningArgs.Buttons);
                // Buttons and icon are first converted to Windows Forms values, and the clicked
                // button is converted back, so the raiser sees a MessageResult such as DIALOG_YES.
                System.Windows.Forms.DialogResult result = MessageBoxControler.Show(message, title, buttons, icon);
                warningArgs.Result = ConvertDialogResult(result);
            }

            if (e is ErrorMessageEventArgs)
            {
                // MessageManager is asked to hide the loading box before the error dialog is
                // shown.
                MessageManager.ProcessMessage(null, new HideLoadBoxMessageEventArgs());
                ErrorMessageEventArgs errorArgs = e as ErrorMessageEventArgs;
                SeverityIcon icon = errorArgs.MessageBoxIcon;
                string message = errorArgs.Message;
                string title = errorArgs.Title;
                string details = errorArgs.Details;
                // The NONE icon selects the overload without an icon parameter; any other severity
                // is passed through.
                if (icon == SeverityIcon.NONE)
                {
                    ErrorMessageHelper.ShowErrorDialog(title, message, details);
                }
                else
                {
                    ErrorMessageHelper.ShowErrorDialog(icon, title, message, details);
                }
                // Result is set to DIALOG_OK whatever way the error dialog was closed.
                errorArgs.Result = MessageResult.DIALOG_OK;
            }

            if (e is ExceptionMessageEventArgs)
            {
                // As with plain errors, the loading box is hidden first.
                MessageManager.ProcessMessage(null, new HideLoadBoxMessageEventArgs());
                ExceptionMessageEventArgs exceptionArgs = e as ExceptionMessageEventArgs;
                SeverityIcon icon = exceptionArgs.MessageBoxIcon;
                string title = exceptionArgs.Title;
                Exception exception = exceptionArgs.Exception;
                // Two tests, icon set and title non-empty, choose among four overloads; for
                // example, a USER_WARNING icon with an empty title calls ShowErrorDialog(icon,
                // exception).
                if (icon != SeverityIcon.NONE && !String.IsNullOrEmpty(title))
                {
                    ErrorMessageHelper.ShowErrorDialog(icon, title, exception);
                }
                else if (icon != SeverityIcon.NONE && String.IsNullOrEmpty(title))
                {
                    ErrorMessageHelper.ShowErrorDialog(icon, exception);
                }
                else if (icon == SeverityIcon.NONE && !String.IsNullOrEmpty(title))
                {
                    ErrorMessageHelper.ShowErrorDialog(title, exception);
                }
                else
                {
                    ErrorMessageHelper.ShowErrorDialog(exception);
                }
                // As with error messages, Result is always DIALOG_OK.
                exceptionArgs.Result = MessageResult.DIALOG_OK;
            }

            if (e is BooleanWarningMessageEventArgs)
            {
                MessageManager.ProcessMessage(null, new HideLoadBoxMessageEventArgs());
                BooleanWarningMessageEventArgs booleanArgs = e as BooleanWarningMessageEventArgs;
                // MessageType selects the dialog class; both branches report the "don't show
                // again" choice instead of a button.
                switch (booleanArgs.MessageType)
                {
                    case MessageType.MultiLine:
                        // The multi-line box takes the localized warning title in addition to the
                        // argument's own title and message, and the argument decides whether the
                        // auto-hide check box appears.
                        using (MultiLineAutoHideMessageBox multiLineBox = new MultiLineAutoHideMessageBox(Common.Properties.Resources.IDSE_ERR_TITLE_WARNING, booleanArgs.Title, booleanArgs.Message, booleanArgs.ShowAutoHideCheckBox))
                        {
                            if (UIHelper.ShowDialog(multiLineBox) == DialogResult.OK)
                            {
                                // On OK, Result holds the check box state; on any other dialog
                                // result it becomes null, which lets the caller tell a cancel
                                // apart from an unchecked box.
                                booleanArgs.Result = multiLineBox.DontShowAgain;
                            }
                            else
                            {
                                booleanArgs.Result = null;
                            }
                        }
                        break;

                    case MessageType.Standard:
                        // The callback passed here does nothing, so the user's choice reaches the
                        // caller only through Result.
                        using (UserPreferenceAutoHideMessageBox preferenceBox = new UserPreferenceAutoHideMessageBox(booleanArgs.Message, booleanArgs.Title, false, new Action<bool>(b => { })))
                        {
                            // Cancel is made visible so the user can decline, which yields the
                            // null Result below.
                            preferenceBox.CancelVisible = true;
                            if (UIHelper.ShowDialog(preferenceBox) == DialogResult.OK)
                            {
                                booleanArgs.Result = preferenceBox.DontShowAgain;
                            }
                            else
                            {
                                booleanArgs.Result = null;
                            }
                        }
                        break;

                    // Any other message type returns without setting Result.
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Convert FPMXLClient.Common.SeverityIcon to std Icon.
        /// </summary>
        /// <param name="messageBoxIcon"></param>
        /// <returns></returns>
        private System.Windows.Forms.MessageBoxIcon ConvertSeverityIcon(SeverityIcon messageBoxIcon)
        {
            // Several severities share one Windows icon; for example, USER_INFO, SYSTEM_HALT and
            // PROCESS_ERROR all produce MessageBoxIcon.Error, and unlisted values fall back to
            // None.
            switch (messageBoxIcon)
            {
                case SeverityIcon.NONE:
                    return System.Windows.Forms.MessageBoxIcon.None;

                case SeverityIcon.USER_INFO:
                case SeverityIcon.SYSTEM_RECOVERABLE:
                case SeverityIcon.SYSTEM_HALT:
                    return System.Windows.Forms.MessageBoxIcon.Error;

                case SeverityIcon.USER_QUESTION:
                    return System.Windows.Forms.MessageBoxIcon.Question;

                case SeverityIcon.USER_WARNING:
                case SeverityIcon.SYSTEM_WARNING:
                    return System.Windows.Forms.MessageBoxIcon.Warning;

                case SeverityIcon.TASK_ERROR:
                case SeverityIcon.PROCESS_ERROR:
                    return System.Windows.Forms.MessageBoxIcon.Error;

                default:
                    return System.Windows.Forms.MessageBoxIcon.None;
            }

        }

        /// <summary>
        /// Convert std dialog result to FPMXL.Common.MessageResult
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private MessageResult ConvertDialogResult(System.Windows.Forms.DialogResult result)
        {
            // This is a one-to-one mapping of the standard dialog results, and any value outside
            // those listed is reported as DIALOG_NONE.
            switch (result)
            {
                case System.Windows.Forms.DialogResult.None:
                    return MessageResult.DIALOG_NONE;
                case System.Windows.Forms.DialogResult.OK:
                    return MessageResult.DIALOG_OK;
                case System.Windows.Forms.DialogResult.Cancel:
                    return MessageResult.DIALOG_CANCEL;
                case System.Windows.Forms.DialogResult.Abort:
                    return MessageResult.DIALOG_ABORT;
                case System.Windows.Forms.DialogResult.Retry:
                    return MessageResult.DIALOG_RETRY;
                case System.Windows.Forms.DialogResult.Ignore:
                    return MessageResult.DIALOG_IGNORE;
                case System.Windows.Forms.DialogResult.Yes:
                    return MessageResult.DIALOG_YES;
                case System.Windows.Forms.DialogResult.No:
                    return MessageResult.DIALOG_NO;
                default:
                    return MessageResult.DIALOG_NONE;
            }
        }

        /// <summary>
        /// Convert FPMXL.Common.MessageButtons to std MessageBoxButtons
        /// </summary>
        /// <param name="buttons"></param>
        /// <returns></returns>
        private System.Windows.Forms.MessageBoxButtons ConvertMessageButtons(MessageButtons buttons)
        {
            // Each library button set has a Windows Forms equivalent, and an unlisted value falls
            // back to a single OK button.
            switch (buttons)
            {
                case MessageButtons.OK:
                    return System.Windows.Forms.MessageBoxButtons.OK;
                case MessageButtons.OKCancel:
                    return System.Windows.Forms.MessageBoxButtons.OKCancel;
                case MessageButtons.AbortRetryIgnore:
                    return System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore;
                case MessageButtons.YesNoCancel:
                    return System.Windows.Forms.MessageBoxButtons.YesNoCancel;
                case MessageButtons.YesNo:
                    return System.Windows.Forms.MessageBoxButtons.YesNo;
                case MessageButtons.RetryCancel:
                    return System.Windows.Forms.MessageBoxButtons.RetryCancel;
                default:
                    return System.Windows.Forms.MessageBoxButtons.OK;
            }
        }

        private void ConnectionManager_ActiveConnectionChanged(object sender, EventArgs e)
        {
            // When the change leaves no active connection, the stored user name is left as it is.
            if (ConnectionManager.HasActiveConnection())
            {
                IConnection conn = ConnectionManager.GetActiveConnection();
                conn.GetConnectionDescriptor();
                
                // The login comes from the decrypted credentials user; missing credentials or an
                // empty result fall back to the connection's UserName before the name is stored.
                Credentials credentials = conn.GetCredentials();
                string login = null;
                if (credentials != null)
                    login = credentials.GetUserDecrypt();
                if(String.IsNullOrEmpty(login))
                    login = conn.UserName;
                // The chosen login, which may still be null or empty if both sources are empty, is
                // stored as the current user name through ConfigurationFileHelper.
                ConfigurationFileHelper.SetCurrentUserName(login);
            }
        }

    }
}
