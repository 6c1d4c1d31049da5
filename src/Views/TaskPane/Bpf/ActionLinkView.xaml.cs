/*
 * Loads the control's XAML and, only in a design tool, asks AppManager to ensure design-time
 * application resources.
 */
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using WPFUILayer;

namespace FPMXLClient.Views.TaskPane.Bpf
{
	public partial class ActionLinkView : UserControl
	{
		public ActionLinkView()
		{
			InitializeComponent();
			if (ViewModelBase.IsInDesignModeStatic)
			{
				AppManager.EnsureDesignTimeApplicationResources();
			}
		}
	}
}
