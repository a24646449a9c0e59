/*
 * Code-behind for a window that hosts the link attachment dialog; it only loads the layout defined
 * in markup.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses
{
	/// <summary>
	/// Interaction logic for LinkAttachmentDialogView.xaml
	/// </summary>
	internal partial class LinkAttachmentDialogView : MetroWindow
	{
		public LinkAttachmentDialogView()
		{
			InitializeComponent();
		}
	}
}
