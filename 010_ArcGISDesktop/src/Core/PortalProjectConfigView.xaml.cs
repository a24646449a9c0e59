using ArcGIS.Desktop.Framework;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for PortalProjectConfigView.xaml
  /// </summary>
  internal partial class PortalProjectConfigView : UserControl
  {
    /// <summary>
    /// Set only when PreviewDragEnter sees exactly one dropped file. PreviewDragOver reads it to
    /// keep offering Copy, and Drop and DragLeave clear it.
    /// </summary>
    private bool _draggingFolder = false;
    private bool _draggingGeodatabase = false;
    private bool _draggingToolbox = false;

    public PortalProjectConfigView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Clears the flag before anything else, so the next drag starts clean even when there is no
    /// view model. Drops with zero or several paths are ignored.
    /// </summary>
    private void HomeFolderTextBox_Drop(object sender, DragEventArgs e)
    {
      _draggingFolder = false;
      var vm = this.DataContext as PortalProjectConfigViewModel;
      if (vm != null)
      {
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
          string[] folders = e.Data.GetData(DataFormats.FileDrop) as string[];

          //Only accept a single dropped item
          if (folders != null && folders.Length == 1)
          {
            vm.HomeFolder = folders[0];
          }
        }
      }
    }

    /// <summary>
    /// The preview event is marked handled so the TextBox's own text drag handling does not replace
    /// the effect chosen here. Anything but a single file path shows the no-drop cursor.
    /// </summary>
    private void HomeFolderTextBox_PreviewDragEnter(object sender, DragEventArgs e)
    {
      e.Handled = true;
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        string[] folders = e.Data.GetData(DataFormats.FileDrop) as string[];
        if (folders != null && folders.Length == 1)
        {
          e.Effects = DragDropEffects.Copy;
          _draggingFolder = true;
        }
        else
        {
          e.Effects = DragDropEffects.None;
        }
      }
      else
      {
        e.Effects = DragDropEffects.None;
      }
    }

    /// <summary>
    /// Reuses the decision made on enter instead of reading the drag data again on every mouse
    /// move.
    /// </summary>
    private void HomeFolderTextBox_PreviewDragOver(object sender, DragEventArgs e)
    {
      e.Handled = true;
      if (_draggingFolder)
      {
        e.Effects = DragDropEffects.Copy;
      }
      else
      {
        e.Effects = DragDropEffects.None;
      }
    }

    private void HomeFolderTextBox_DragLeave(object sender, DragEventArgs e)
    {
      _draggingFolder = false;
    }

    private void GeodatabaseTextBox_Drop(object sender, DragEventArgs e)
    {
      _draggingGeodatabase = false;
      var vm = this.DataContext as PortalProjectConfigViewModel;
      if (vm != null)
      {
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
          string[] folders = e.Data.GetData(DataFormats.FileDrop) as string[];

          //Only accept a single dropped item
          if (folders != null && folders.Length == 1)
          {
            vm.Geodatabase = folders[0];
            // Re-reads the view model value into the box after the property is set from the drop.
            var bindingExp = GeodatabaseTextBox.GetBindingExpression(TextBox.TextProperty);
            bindingExp.UpdateTarget();
          }
        }
      }
    }

    private void GeodatabaseTextBox_PreviewDragEnter(object sender, DragEventArgs e)
    {
      e.Handled = true;
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        string[] folders = e.Data.GetData(DataFormats.FileDrop) as string[];
        if (folders != null && folders.Length == 1)
        {
          e.Effects = DragDropEffects.Copy;
          _draggingGeodatabase = true;
        }
        else
        {
          e.Effects = DragDropEffects.None;
        }
      }
      else
      {
        e.Effects = DragDropEffects.None;
      }
    }

    private void GeodatabaseTextBox_PreviewDragOver(object sender, DragEventArgs e)
    {
      e.Handled = true;
      if (_draggingGeodatabase)
      {
        e.Effects = DragDropEffects.Copy;
      }
      else
      {
        e.Effects = DragDropEffects.None;
      }
    }

    private void GeodatabaseTextBox_DragLeave(object sender, DragEventArgs e)
    {
      _draggingGeodatabase = false;
    }

    private void ToolboxTextBox_Drop(object sender, DragEventArgs e)
    {
      _draggingToolbox = false;
      var vm = this.DataContext as PortalProjectConfigViewModel;
      if (vm != null)
      {
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
          string[] folders = e.Data.GetData(DataFormats.FileDrop) as string[];

          //Only accept a single dropped item
          if (folders != null && folders.Length == 1)
          {
            vm.Toolbox = folders[0];
            var bindingExp = ToolboxTextBox.GetBindingExpression(TextBox.TextProperty);
            bindingExp.UpdateTarget();
          }
        }
      }
    }

    private void ToolboxTextBox_PreviewDragEnter(object sender, DragEventArgs e)
    {
      e.Handled = true;
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        string[] folders = e.Data.GetData(DataFormats.FileDrop) as string[];
        if (folders != null && folders.Length == 1)
        {
          e.Effects = DragDropEffects.Copy;
          _draggingToolbox = true;
        }
        else
        {
          e.Effects = DragDropEffects.None;
        }
      }
      else
      {
        e.Effects = DragDropEffects.None;
      }
    }

    private void ToolboxTextBox_PreviewDragOver(object sender, DragEventArgs e)
    {
      e.Handled = true;
      if (_draggingToolbox)
      {
        e.Effects = DragDropEffects.Copy;
      }
      else
      {
        e.Effects = DragDropEffects.None;
      }
    }

    private void ToolboxTextBox_DragLeave(object sender, DragEventArgs e)
    {
      _draggingToolbox = false;
    }

    /// <summary>
    /// Strips double quotes, e.g. a pasted "C:\Data" becomes C:\Data. Setting Text raises this
    /// handler again, but the second pass finds no quote and stops.
    /// </summary>
    private void HomeFolderTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (HomeFolderTextBox.Text.Contains("\""))
      {
        HomeFolderTextBox.Text = HomeFolderTextBox.Text.Replace("\"", null);
      }
    }

    private void GeodatabaseTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (GeodatabaseTextBox.Text.Contains("\""))
      {
        GeodatabaseTextBox.Text = GeodatabaseTextBox.Text.Replace("\"", null);
      }
    }

    private void ToolboxTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (ToolboxTextBox.Text.Contains("\""))
      {
        ToolboxTextBox.Text = ToolboxTextBox.Text.Replace("\"", null);
      }
    }

    /// <summary>
    /// The SharingGroups error indexer is read only for what evaluating it does, and the returned
    /// text is thrown away. It is skipped until the info view model is initialized.
    /// </summary>
    private void CheckBox_Checked(object sender, RoutedEventArgs e)
    {
      var vm = this.DataContext as PortalProjectConfigViewModel;
      if (vm != null)
      {
        if (vm.PortalProjectInfoViewModel.IsInitialized)
        {
          _ = ((IDataErrorInfo)vm.PortalProjectInfoViewModel)["SharingGroups"];
        }
      }
    }

    /// <summary>
    /// Unchecking re-reads the same indexer, so adding or removing a group takes the same path.
    /// </summary>
    private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
    {
      var vm = this.DataContext as PortalProjectConfigViewModel;
      if (vm != null)
      {
        if (vm.PortalProjectInfoViewModel.IsInitialized)
        {
          _ = ((IDataErrorInfo)vm.PortalProjectInfoViewModel)["SharingGroups"];
        }
      }
    }
  }
}
