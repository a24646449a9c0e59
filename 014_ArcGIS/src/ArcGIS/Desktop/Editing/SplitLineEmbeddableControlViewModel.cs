/*
 * Provides the split-line dialog to a command-hosted embeddable control; construction only passes
 * the options element and can-change flag to the base class.
 */
using System.Threading.Tasks;
using System.Xml.Linq;

using HostDialog = ArcGIS.Desktop.Framework.Contracts.HostDialog;

namespace ArcGIS.Desktop.Editing
{
	internal sealed class SplitLineEmbeddableControlViewModel : HostDialogEmbeddableControlViewModel
	{
		/// <summary>
		/// No map argument is passed, so the split-line view model is created with its map left at
		/// the default null.
		/// </summary>
		protected override async Task<HostDialog> factory() => await SplitLineViewModel.CreateSplitViewModel();

		/// <summary>
		/// Command Embeddable Control constructor
		/// </summary>
		/// <param name="options"></param>
		/// <param name="canChangeOptions"></param>
		public SplitLineEmbeddableControlViewModel(XElement options, bool canChangeOptions) : base(options, canChangeOptions)
		{
		}
	}
}
