/*
 * Code-behind for the FireFly log window. The constructor binds the given view model, and
 * ShowWarnings builds a message collection from a summary and warning texts, then shows it in a
 * new instance of this view.
 */
using System;
using System.Collections.Generic;
using FPMXLClient.WPFUILayer.View.Base;
using FPMXLClient.ViewModel.TaskPane.PlanningFunctions;
using FPMXLClient.Common;

namespace FPMXLClient.Views.TaskPane
{
    /// <summary>
    /// Interaction logic for FireFlyLogView.xaml
    /// </summary>
    public partial class FireFlyLogView : ViewBase
    {
        public FireFlyLogView(IFireFlyLogViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }

        public static void ShowWarnings(string summary, List<string> warningStrings)
        {
            MessageCollection messageCollection = new MessageCollection();
            messageCollection.Warnings.Add(summary);
            // Add each warning to the log
            foreach (string warningString in warningStrings)
            {
                // Each entry repeats the summary: for summary "S" and warning "w", the text is
                // "S", a newline, then "w". The entry type is Warning with code 0.
                MessageCollection.FireFlyLogMessage message = new MessageCollection.FireFlyLogMessage(MessageCollection.LogMessageType.Warning, 0, summary + Environment.NewLine + warningString, null);
                messageCollection.AddLog(message);
            }

            // Instanciate the viewer
            FireFlyLogViewModel fireFlyLogVM = new FireFlyLogViewModel(messageCollection);
            FireFlyLogView fireFlyLogView = new FireFlyLogView(fireFlyLogVM);
            fireFlyLogView.ShowDialog(true);
        }
    }
}
