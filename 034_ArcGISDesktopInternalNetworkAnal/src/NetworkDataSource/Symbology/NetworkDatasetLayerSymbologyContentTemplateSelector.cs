/*
 * Chooses the WPF data template for network dataset layer symbology content by testing the bound
 * view model's runtime type and returning one of six template properties assigned by the caller. A
 * null item, or any item matching none of the tested types, gets no template.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology
{
	internal sealed class NetworkDatasetLayerSymbologyContentTemplateSelector : DataTemplateSelector
	{
		public DataTemplate SymbolPickerTemplate
		{
			get;
			set;
		}

		public DataTemplate SymbologyOptionsTemplate
		{
			get;
			set;
		}

		public DataTemplate NoActiveRendererTemplate
		{
			get;
			set;
		}

		public DataTemplate SimpleRendererTemplate
		{
			get;
			set;
		}

		public DataTemplate TrafficRendererTemplate
		{
			get;
			set;
		}

		public DataTemplate RestrictionStatusRendererTemplate
		{
			get;
			set;
		}

		/// <summary>
		/// Tests run in order and the first match wins. Each symbolizer test matches only a view
		/// model built over the named CIM renderer type. A matched type whose template property was
		/// never set also yields null.
		/// </summary>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item == null)
			{
				return null;
			}
			if (item is SymbolPickerViewModel)
			{
				return SymbolPickerTemplate;
			}
			if (item is NetworkDatasetLayerSymbologyOptionsViewModel)
			{
				return SymbologyOptionsTemplate;
			}
			if (item is NetworkDatasetLayerNoActiveSymbolizerViewModel)
			{
				return NoActiveRendererTemplate;
			}
			if (item is NetworkDatasetLayerSimpleSymbolizerViewModel<ArcGIS.Core.CIM.CIMNetworkDatasetSimpleRenderer>)
			{
				return SimpleRendererTemplate;
			}
			if (item is NetworkDatasetLayerTrafficSymbolizerViewModel<ArcGIS.Core.CIM.CIMNetworkDatasetTrafficRenderer>)
			{
				return TrafficRendererTemplate;
			}
			if (item is NetworkDatasetLayerRestrictionStatusSymbolizerViewModel<ArcGIS.Core.CIM.CIMRestrictionStatusRenderer>)
			{
				return RestrictionStatusRendererTemplate;
			}
			return null;
		}
	}

}
