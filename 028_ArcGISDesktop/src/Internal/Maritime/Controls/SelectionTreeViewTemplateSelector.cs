/*
 * Chooses ParentTemplate for SelectionTreeViewObjectViewModel items that have at least one child,
 * ChildTemplate for those with null or empty Children, and null for any other item.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Maritime.ViewModels;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
	internal class SelectionTreeViewTemplateSelector : DataTemplateSelector
	{

		public DataTemplate ParentTemplate { get; set; }
		public DataTemplate ChildTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (!(item is SelectionTreeViewObjectViewModel))
				return null;

			var category = item as SelectionTreeViewObjectViewModel;
			if (category != null)
				return category.Children != null && 0 < category.Children.Count()
						? ParentTemplate
						: ChildTemplate;
			else
				return null;
		}
	}
}
