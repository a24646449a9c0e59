/*
 * Computes, for a WPF multi-binding, how much width is left for an overlay text element inside a
 * tree view item. Convert reads the available parent width from the first bound value and the
 * TreeViewItem from the last one. It finds the item's first ContentPresenter and looks up named
 * parts of its data template. It then subtracts the icon, the toolbar's children, a fixed margin
 * and 5 more, and never returns less than 15.
 */
using ArcGIS.Desktop.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DataFormats = System.Windows.DataFormats;

namespace ArcGIS.Desktop.Mapping
{
  internal class OverlayTextBlockWidthConverter : IMultiValueConverter
  {
    /// <summary>
    /// Walks the visual tree depth-first, yielding each matching child before any matches among its
    /// descendants.
    /// </summary>
    private static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj)
        where T : DependencyObject
    {
      if (depObj != null)
      {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
        {
          DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
          if (child != null && child is T)
          {
            yield return (T)child;
          }

          foreach (T childOfChild in FindVisualChildren<T>(child))
          {
            yield return childOfChild;
          }
        }
      }
    }

    /// <summary>
    /// Returns the first match of that depth-first walk, or null when none exists.
    /// </summary>
    private static childItem FindVisualChild<childItem>(DependencyObject obj)
        where childItem : DependencyObject
    {
      foreach (childItem child in FindVisualChildren<childItem>(obj))
      {
        return child;
      }

      return null;
    }

    /// <summary>
    /// An element not yet laid out has an ActualWidth of 0, so its MaxWidth is used instead, plus
    /// its left and right margins.
    /// </summary>
    private static double GetElementWidth(FrameworkElement element)
    {
      return (element.ActualWidth > 0 ? element.ActualWidth : element.MaxWidth) + element.Margin.Left + element.Margin.Right;
    }

    public object Convert(
        object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // Without a TreeViewItem as the last value, the width is reported as 0.
      TreeViewItem treeViewItem = values[values.Length - 1] as TreeViewItem;
      if (treeViewItem == null)
        return 0;

      // The first value must be a boxed double, or this cast throws.
      double parentWidth = (double)values[0];
      ContentPresenter contentPresenter = FindVisualChild<ContentPresenter>(treeViewItem);
      if (contentPresenter == null)
        return 0;

      DataTemplate dataTemplate = contentPresenter.ContentTemplate;
      var overlayIcon = (Image)dataTemplate.FindName("OverlayIcon", contentPresenter);
      var overlayTextBlock = (TextBlock)dataTemplate.FindName("OverlayTextBlock", contentPresenter);
      var overlayTextBox = (TextBox)dataTemplate.FindName("OverlayTextBox", contentPresenter);
      var overlayToolbar = (StackPanel)dataTemplate.FindName("OverlayToolbar", contentPresenter);

      int margin = 16;
      double overlayToolbarWidth = 0;
      for (int i = 0; i < overlayToolbar.Children.Count; i++)
      {
        overlayToolbarWidth += GetElementWidth((System.Windows.FrameworkElement)overlayToolbar.Children[i]);
      }

      // For example, a parent of 300, an icon of 20 and a toolbar of 60 give 300 − 16 − 20 − 60 −
      // 5 = 199.
      double mnWidth = parentWidth - margin - GetElementWidth(overlayIcon) - overlayToolbarWidth - 5;
      if (mnWidth < 15)
        mnWidth = 15;

      return mnWidth;
    }

    public object[] ConvertBack(
        object value, Type[] targetType, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
