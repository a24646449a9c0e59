/*
 * Ribbon buttons that run a command taken from the current pane with a parameter. The defaults are
 * the pane's set-tool command and a null parameter, and subclasses override either one.
 */
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal class TimelineRibbonCommandButtonBase : TimelineRibbonButtonBase
	{
		internal virtual ICommand ButtonCommand => base.CurrentTimelinePane?.SetToolTimelineCommand;

		internal virtual object ButtonCommandParameter => null;

		protected override void OnClick()
		{
			ExecuteButtonCommand(ButtonCommand, ButtonCommandParameter);
		}

		/// <summary>
		/// The command runs only when it is not null and CanExecute returns true for that same
		/// parameter. Otherwise the call does nothing and raises no error.
		/// </summary>
		protected void ExecuteButtonCommand(ICommand buttonCommand, object commandParameter = null)
		{
			if (buttonCommand != null && buttonCommand.CanExecute(commandParameter))
			{
				buttonCommand.Execute(commandParameter);
			}
		}
	}
}
