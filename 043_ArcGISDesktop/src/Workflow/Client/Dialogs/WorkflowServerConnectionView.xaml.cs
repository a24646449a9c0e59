/*
 * On load, puts the caret at the end of the URL box, scrolls there and focuses it for typing.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Workflow.Client.Dialogs
{
	internal partial class WorkflowServerConnectionView : MetroWindow
	{
		public WorkflowServerConnectionView()
		{
			InitializeComponent();
			this.Loaded += (sender, args) =>
			{
				URL.CaretIndex = URL.Text.Length;
				URL.ScrollToEnd();
				URL.Focus();
			};
		}
	}
}
