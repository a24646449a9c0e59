/*
 * Provides the split-feature dialog to a command-hosted embeddable control; construction only
 * passes the options element and can-change flag to the base class.
 */
using System.Threading.Tasks;
using System.Xml.Linq;

using HostDialog = ArcGIS.Desktop.Framework.Contracts.HostDialog;

namespace ArcGIS.Desktop.Editing
{
	internal sealed class SplitEmbeddableControlViewModel : HostDialogEmbeddableControlViewModel
	{
		/// <summary>
		/// EditingModule.TheMap is read each time the factory runs, not when the control is built,
		/// so the dialog binds to whatever map is current then.
		/// </summary>
		protected override async Task<HostDialog> factory() => await SplitFeatureViewModel.CreateSplitViewModel
			(EditingModule.TheMap);

		/// <summary>
		/// Command Embeddable Control constructor
		/// </summary>
		/// <param name="options"></param>
		/// <param name="canChangeOptions"></param>
		public SplitEmbeddableControlViewModel(XElement options, bool canChangeOptions) : base(options, canChangeOptions)
		{
		}
	}
}
