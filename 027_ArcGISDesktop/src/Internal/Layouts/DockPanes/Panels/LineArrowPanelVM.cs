/*
 * Adds one help command on top of the general panel, and the command opens a fixed help topic.
 */
using ArcGIS.Desktop.Framework;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class LineArrowPanelVM : GeneralPanelVM
	{
		#region Create/Dispose

		internal override void Create()
		{
			base.Create();
			this.ShowHelpCmd = new RelayCommand(() => 
								this.OnShowHelp(), true);
		}

		internal override void Dispose()
		{
			// Here the base teardown runs first, and only then is the help command disconnected
			// and cleared.
			base.Dispose();
			if (this.ShowHelpCmd != null)
			{
				this.ShowHelpCmd.Disconnect();
				this.ShowHelpCmd = null;
			}
		}
		#endregion

		#region Commands

		public RelayCommand ShowHelpCmd { get; private set; }

		internal void OnShowHelp()
		{
			FrameworkApplication.ShowHelpTopic("120002829");
		}

		#endregion
	}
}
