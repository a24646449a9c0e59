/*
 * Wraps one recent project as a command whose string parameter picks the action: "Open" opens the
 * project, and "RemoveFromList" removes it from the list.
 */
using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Core
{
	internal class RecentProjectCommand : ICommand
	{
		private RecentProject _recentProject;
		public RecentProjectCommand(RecentProject rp)
		{
			_recentProject = rp;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public async void Execute(object parameter)
		{
			// Any other parameter, including null, does nothing.
			if (Object.Equals(parameter, "Open"))
			{
				await _recentProject.Open();
			}
			else if (Object.Equals(parameter, "RemoveFromList"))
			{
				CoreModule.Current.RemoveProjectFromList(_recentProject, false, false);
			}
		}

		public event EventHandler CanExecuteChanged;
	}
}
