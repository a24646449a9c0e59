/*
 * View model holding a job name and help link for display. Both properties set their values
 * through SetProperty, so bound views are notified when either value is reassigned.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Workflow.Client.HelpLinkPanel
{
	internal class HelpLinkPanelViewModel : ViewModelBase
	{
		private string jobName;
		private string helpLink;
		
		/// <summary>
		/// Assigns through the properties rather than the fields, so SetProperty also runs for the
		/// initial values.
		/// </summary>
		public HelpLinkPanelViewModel(string jobName, string helpLink)
		{
			JobName = jobName;
			HelpLink = helpLink;
		}

		public string JobName
		{
			get => jobName;
			set => SetProperty(ref jobName, value, () => JobName);
		}

		public string HelpLink
		{
			get => helpLink;
			set => SetProperty(ref helpLink, value, () => HelpLink);
		}
	}
}
