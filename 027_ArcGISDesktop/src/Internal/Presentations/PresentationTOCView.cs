/*
 * Provides two WPF helpers for the presentation contents tree. A style selector looks up
 * PresTOCTreeViewItemStyle from each item's container. A one-way converter picks a TreeViewItem's
 * context menu by the type of its data context, and only when the item sits inside a
 * PresentationContentsView whose DataContext is a PresentationTOCViewModel.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal class PresentationTreeViewItemStyleSelector : System.Windows.Controls.StyleSelector
	{
		public override System.Windows.Style SelectStyle(object item, System.Windows.DependencyObject container)
		{
			//overrides style selection in Chrome to support Pros TOCView
			FrameworkElement feContainer = container as FrameworkElement;
			if (feContainer == null)
				return null;

			// TryFindResource returns null when the key is not found, which leaves the default
			// style in place.
			return feContainer.TryFindResource("PresTOCTreeViewItemStyle") as Style;
		}
		TreeViewItemStyleSelector _mappingStyleSelector = new TreeViewItemStyleSelector();
	}

  [ValueConversion(typeof(TreeViewItem), typeof(ContextMenu))]
  internal class PresentationTreeViewItemMenuConverter : IValueConverter
  {
    #region IValueConverter members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      //get the tvi by binding
      TreeViewItem tvi = value as TreeViewItem;
      if (tvi == null)
        return null;

      //check to see whether its the Presentation itself. 
      PresentationContentsView view = Internal.Mapping.Utilities.FindVisualParent<PresentationContentsView>(tvi);
      if (view == null)
        return null;
      if (!(view.DataContext is PresentationTOCViewModel))
        return null;
      // Presentation, page and map nodes get menus by their registered id. Any other data context
      // yields null, meaning no menu.
      ContextMenu contextMenu = null;
      if (tvi.DataContext is PresentationTOCViewModel)
        contextMenu = FrameworkApplication.CreateContextMenu("esri_presentations_presentationContextMenu");
      else if (tvi.DataContext is PresentationTOCPageViewModel)
        contextMenu = FrameworkApplication.CreateContextMenu("esri_presentations_presentationPageContextMenu");
      else if (tvi.DataContext is Internal.Mapping.TOC.TOCMapViewModel)
        contextMenu = FrameworkApplication.CreateContextMenu("esri_presentations_presentationMapNodeContextMenu");

      // Checked last, so an element view model's own menu replaces anything chosen above.
      PresentationTOCElementViewModel elemModel = tvi.DataContext as PresentationTOCElementViewModel;
      if (elemModel != null)
        contextMenu = elemModel.ElementContextMenu;

      return contextMenu;
    }

    /// <summary>
    /// Binding.DoNothing leaves the source value untouched.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // we don't allow this conversion
      return Binding.DoNothing;
    }
    #endregion IValueConverter members
  }
}
