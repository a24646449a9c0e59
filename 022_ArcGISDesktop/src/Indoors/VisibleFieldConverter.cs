/*
 * Returns the default collection view of the bound collection, filtered to AttributeViewModel
 * items whose IsFieldVisible() is true.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.ComponentModel;

namespace ArcGIS.Desktop.Indoors
{
  class VisibleFieldConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var collView = CollectionViewSource.GetDefaultView(value);

      // Commits any pending add or edit first, because a collection view rejects a new Filter
      // while either is open.
      if(collView is IEditableCollectionView editableCollectionView)
      {
        if (editableCollectionView.IsAddingNew) editableCollectionView.CommitNew();
        if (editableCollectionView.IsEditingItem) editableCollectionView.CommitEdit();
      }

      if (collView != null)
        collView.Filter = o =>
        {
          var data = o as AttributeViewModel;
          return data != null && data.IsFieldVisible();
        };
    
      return collView;
    }

    public object ConvertBack(object value, Type targetType,object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
