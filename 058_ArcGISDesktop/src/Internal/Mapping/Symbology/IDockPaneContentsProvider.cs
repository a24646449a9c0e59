/*
 * Declares the contract for content hosted in a dock pane: asynchronous initialize and refresh, a
 * symbol picker opened for a layer and legend class, and reading or applying a color ramp for
 * them.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Inheriting INotifyPropertyChanged lets WPF bindings observe changes to members such as
	/// CaptionOverride.
	/// </summary>
	public interface IDockPaneContentsProvider : INotifyPropertyChanged
	{
		string CaptionOverride { get; set; }

		bool IsActiveContentProvider { get; set; }

		bool Initialized { get; }

		bool CanShowSymbolPicker { get; }

		DataTemplate ContentPropertiesView { get; }

		OperationManager OperationManager {get;}

		Task Initialize();

		Task Refresh();

		Task ShowSymbolPicker(Layer selectedLayer, LegendClass selectedLegendClass, int symbolIndex = -1, RendererTarget target = RendererTarget.Default);

		Task ShowSymbolPickerParentContent();

		Task<CIMColorRamp> GetActiveColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass);

		Task ApplyColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass, CIMColorRamp colorRamp);

		/// <summary>
		/// The interface does not extend IDisposable, so holders of this type call Dispose
		/// explicitly rather than through a using block.
		/// </summary>
		void Dispose();

		void OnDockPaneHidden();
	}
}
