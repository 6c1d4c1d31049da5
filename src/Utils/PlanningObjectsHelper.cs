/*
 * Lets the user recover a planning object from a connection by either logging on to that
 * connection again or moving the object to another connected connection.
 * InteractiveReconnectPlanningObject asks a Yes/No/Cancel question. Yes runs an interactive logon.
 * No opens a connection picker and passes the chosen descriptor to
 * TryChangePlanningFunctionConnection. That method checks that the target connection has an object
 * of the same name, then moves the object within the manager of the active Office file. Both
 * successful paths end by calling EnsurePlanningObjectReady.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Interface;
using FPMXLClient.Office;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.Views.TaskPane;

namespace FPMXLClient.Utils
{
    public static partial class PlanningObjectsHelper
    {
        public static IEpmPlanningObjectManager Manager
        {
            get
            {
                // The manager is looked up on every access, so it always belongs to whichever
                // Office file is active at that moment.
                return ContextObject.Get<IEpmPlanningObjectManagerRepository>().
                    GetPlanningObjectManager(OfficeApplicationManager.OfficeApplication.ActiveOfficeFile);
            }
        }

        /// <summary>
        /// Returns true only after a successful logon or a successful move; Cancel falls through to
        /// false. onConnectionChanged is called only after a successful move, never after a logon.
        /// </summary>
        public static bool InteractiveReconnectPlanningObject(ConnectionDescriptor originalConnectionDescriptor, IPlanningObject planningObject, Action onConnectionChanged)
        {
            string message = String.Format(Common.Properties.Resources.PlanningObjectConnectionReconnectQuestion, System.Environment.NewLine, planningObject.Name, System.Environment.NewLine + originalConnectionDescriptor.GetDisplayName());

            var dr = System.Windows.Forms.MessageBox.Show(message, Common.Properties.Resources.PlanningObjectReconnectHeader,
                                           System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);

            if (dr == System.Windows.Forms.DialogResult.Yes)
            {
                //relog original connection
                Forms.Classes.LogonController logonController = new Forms.Classes.LogonController();
                var loginResult = logonController.InteractiveLogon(originalConnectionDescriptor);
                if (loginResult)
                {
                    EnsurePlanningObjectReady(planningObject);
                }
                return loginResult;
            }
            else if (dr == System.Windows.Forms.DialogResult.No)
            {

                //move to other connection
                var connMan = new Forms.ConnectionManagerLightDialog(
                    "NonExclusiveConnectionId");
                // Only connected user connections whose descriptor reports IsFireFly are offered
                // as move targets.
                connMan.UserConnectionsSource = UserConnectionManager.Instance.ConnectedUserConnections.Where(
                                                                     el => el.ConnectionDescriptor.IsFireFly()).
                    ToList();

                UIHelper.ShowDialog(connMan);

                // The dialog is disposed on both exits; the chosen descriptor is read before
                // disposal so it stays usable afterwards.
                if (connMan.DialogResult != System.Windows.Forms.DialogResult.OK || connMan.SelectedUserConnection == null)
                {
                    connMan.Dispose();
                    return false;
                }

                var connectionDescriptorToMoveTo = connMan.SelectedUserConnection.ConnectionDescriptor;
                connMan.Dispose();

                var result = TryChangePlanningFunctionConnection(originalConnectionDescriptor, planningObject,
                                                                 connectionDescriptorToMoveTo);

                if (result)
                {

                    //reload connections
                    if (onConnectionChanged != null)
                    {
                        onConnectionChanged();
                    }
                }
                else
                {
                    // After a failed move the object is still registered under its original
                    // connection, because the existence check fails before anything is removed.
                    var message2 = string.Format(Common.Properties.Resources.PlanningObjectIsNotAvailableOnConnection, planningObject.Name, connectionDescriptorToMoveTo.GetDisplayName());

                    FireFlyLogView.ShowWarnings(Common.Properties.Resources.PlanningObjectsCouldNotBeMoved, new List<string>() { message2 });
                }
                return result;
            }

            return false;
        }


        public static bool TryChangePlanningFunctionConnection(ConnectionDescriptor connectionDescriptorToRemoveFrom, IPlanningObject planningObject, ConnectionDescriptor connectionDescriptorToMoveTo)
        {
            // A PlanningSequence is checked with ExistsPlanningSequence; every other planning
            // object is checked as a planning function by name.
            if (planningObject is PlanningSequence)
            {
                var conn = (IPlanningSequenceConnection) ConnectionManager.GetConnection(connectionDescriptorToMoveTo);
                if (!conn.ExistsPlanningSequence(planningObject.Name)) return false;
            }
            else
            {
                var conn = (IPlanningFunctionConnection) ConnectionManager.GetConnection(connectionDescriptorToMoveTo);
                if (!conn.ExistsPlanningFunction(planningObject.Name)) return false;
            }

            // The object is removed and then added only after the name check passes, so a missing
            // object leaves the manager unchanged.
            Manager.RemovePlanningObject(connectionDescriptorToRemoveFrom, planningObject);
            Manager.AddPlanningObject(connectionDescriptorToMoveTo, planningObject);
            EnsurePlanningObjectReady(planningObject);

            return true;
        }
    }
}
