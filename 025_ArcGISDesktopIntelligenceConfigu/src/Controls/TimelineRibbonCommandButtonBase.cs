/*
 * Base for timeline buttons that run an ICommand on click; subclasses override ButtonCommand and
 * ButtonCommandParameter, which default to the pane's SetToolTimelineCommand with a null
 * parameter.
 */
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class TimelineRibbonCommandButtonBase : TimelineRibbonButtonBase
    {
        internal virtual ICommand ButtonCommand => CurrentTimelinePane?.SetToolTimelineCommand;

        internal virtual object ButtonCommandParameter => null;

        protected override void OnClick()
        {
            ExecuteButtonCommand(ButtonCommand, ButtonCommandParameter);
        }

        protected void ExecuteButtonCommand(ICommand buttonCommand, object commandParameter = null)
        {
            if (buttonCommand == null) return;
            var command = buttonCommand;
            // Execute runs only after CanExecute accepts the same parameter.
            if (command.CanExecute(commandParameter))
                command.Execute(commandParameter);
        }
    }
}
