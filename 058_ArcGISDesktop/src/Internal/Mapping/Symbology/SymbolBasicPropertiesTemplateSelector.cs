/*
 * Chooses a data template for the basic symbol properties. It walks up the visual tree from the
 * container to the nearest ContentControl and tests the runtime type of that control's Content
 * against the four view model kinds. Null is returned, meaning default template selection, when no
 * ContentControl is found or the content matches none of them.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	public class SymbolBasicPropertiesTemplateSelector : DataTemplateSelector
	{
		public DataTemplate BasicPointSymbolTemplate
		{
			get;
			set;
		}

		public DataTemplate BasicLineSymbolTemplate
		{
			get;
			set;
		}

		public DataTemplate BasicPolygonSymbolTemplate
		{
			get;
			set;
		}

		public DataTemplate BasicMeshSymbolTemplate
		{
			get;
			set;
		}

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			DependencyObject parent = container;
			// The item argument isn't used; the ancestor's Content decides the template.
			while (parent is not null && !(parent is ContentControl))
			{
				parent = VisualTreeHelper.GetParent(parent);
			}

			ContentControl contentControl = parent as ContentControl;
			if (contentControl is null)
				return null;

			SymbolBasicPropertiesViewModel symbolBasicPropertiesVM = contentControl.Content as SymbolBasicPropertiesViewModel;
			if (symbolBasicPropertiesVM is null)
				return null;

			// Tested in order, so a type that matches more than one check gets the first template.
			if (symbolBasicPropertiesVM is PointSymbolBasicPropertiesViewModel)
				return BasicPointSymbolTemplate;

			if (symbolBasicPropertiesVM is LineSymbolBasicPropertiesViewModel)
				return BasicLineSymbolTemplate;

			if (symbolBasicPropertiesVM is PolygonSymbolBasicPropertiesViewModel)
				return BasicPolygonSymbolTemplate;

			if (symbolBasicPropertiesVM is MeshSymbolBasicPropertiesViewModel)
				return BasicMeshSymbolTemplate;

			// Anything else, use the default DataTemplate selection mechanism
			return null;
		}
	}
}
