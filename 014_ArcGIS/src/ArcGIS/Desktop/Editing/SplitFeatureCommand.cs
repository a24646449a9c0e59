using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// Split Command
	/// </summary>
	internal sealed class SplitFeatureCommand : EditingButton
	{
		/// <summary>
		/// Checked
		/// </summary>
		/// <returns></returns>
		protected override bool Checked()
		{
			return FrameworkApplication.CurrentTool == @"esri_editing_SplitFeatureTool";
		}

		/// <summary>
		/// OnClickAsync
		/// </summary>
		/// <returns></returns>
		protected override Task OnClickAsync()
		{
			return Execute();
		}

		/// <summary>
		/// Execute
		/// </summary>
		/// <returns></returns>
		public static async Task<SplitFeatureViewModel> Execute()
		{
			// Save the current pane so the dialog can open in the proper place
			string currentPane = EditingModule.CurrentDialogPane;
			// Waits for the editing module to be ready before the view model reads TheMap.
			await EditingModule.Task;

			SplitFeatureViewModel vm = await SplitFeatureViewModel.CreateSplitViewModel(EditingModule.TheMap);
			await EditingModule.ShowDialogInPane(currentPane, vm);

			return vm;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public SplitFeatureCommand() : base(true)
		{
		}
	}
}
