/*
 * Handles a click by fetching the most recently opened traverse view model and asking it to set a
 * closing location, doing nothing when no such view model exists.
 */
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Editing;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// Represents the command that sets the closing location of the last opened traverse.
	/// </summary>
	internal sealed class SetClosingLocationBeforeCommand : EditingButton
	{
		#region Constructors

		public SetClosingLocationBeforeCommand()
			: base(true)
		{
		}

		#endregion

		protected override Task OnClickAsync()
		{
			TraverseViewModel viewModel = TraverseCommand.GetLastTraverseViewModel();
			if (viewModel == null)
			{
				return Task.CompletedTask;
			}

			int index = viewModel.SelectedItemIndex;
			// An index of -1 selects the overload that takes no position; any other index is
			// passed through as the item position.
			if (index == -1)
			{
				viewModel.SetClosingLocation(true, true);
			}
			else
			{
				viewModel.SetClosingLocation(true, index);
			}

			return Task.CompletedTask;
		}
	}
}
