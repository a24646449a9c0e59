using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for PortalProjectConflictResolutionDlgView.xaml
  /// </summary>
  internal partial class PortalProjectConflictResolutionDlgView : MetroWindow
  {
    public PortalProjectConflictResolutionDlgView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Picks the direction from the RadioButton's template name. It is assigned only when it
    /// differs, so clicking the already-chosen option sets nothing.
    /// </summary>
    private void RadioButton_Click(object sender, RoutedEventArgs e)
    {
      var radioButton = sender as RadioButton;
      PortalProjectConflictItemViewModel viewModel = radioButton.DataContext as PortalProjectConflictItemViewModel;
      if (radioButton.Name == "PullRadioButton")
      {
        if (viewModel.ConflictResolutionDirection != ConflictResolutionDirection.Pull)
        {
          viewModel.ConflictResolutionDirection = ConflictResolutionDirection.Pull;
        }
      }
      else if (radioButton.Name == "PushRadioButton")
      {
        if (viewModel.ConflictResolutionDirection != ConflictResolutionDirection.Push)
        {
          viewModel.ConflictResolutionDirection = ConflictResolutionDirection.Push;
        }
      }
      else if (radioButton.Name == "KeepLocalRadioButton")
      {
        if (viewModel.ConflictResolutionDirection != ConflictResolutionDirection.Ignore)
        {
          viewModel.ConflictResolutionDirection = ConflictResolutionDirection.Ignore;
        }
      }

      // Dialog-wide selection state and detail titles are refreshed first, then this item's detail
      // tabs.
      var dialogViewModel = this.DataContext as PortalProjectConflictResolutionDlgViewModel;
      if (dialogViewModel != null)
      {
        dialogViewModel.UpdateAllSelectedProperties();
        dialogViewModel.UpdateDetailsTitles();
      }

      viewModel.SetDetailTabValues();
    }

    /// <summary>
    /// Computes selection state once at load, before any radio button has been clicked.
    /// </summary>
    private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
    {
      var dialogViewModel = this.DataContext as PortalProjectConflictResolutionDlgViewModel;
      if (dialogViewModel != null)
      {
        dialogViewModel.UpdateAllSelectedProperties();
      }
    }

    /// <summary>
    /// Stops the continuation timer once the window is gone.
    /// </summary>
    private void MetroWindow_Closed(object sender, EventArgs e)
    {
      var dialogViewModel = this.DataContext as PortalProjectConflictResolutionDlgViewModel;
      dialogViewModel?.StopContinuationTimer();
    }

    /// <summary>
    /// The conflict list shows only items that still have a conflict. Anything that is not an item
    /// view model is rejected.
    /// </summary>
    private void ConflictCollectionViewSource_Filter(object sender, FilterEventArgs e)
    {
      var vm = e.Item as PortalProjectConflictItemViewModel;
      if (vm != null)
      {
        if (vm.HasConflict)
        {
          e.Accepted = true;
        }
        else
        {
          e.Accepted = false;
        }
      }
      else
      {
        e.Accepted = false;
      }
    }

    /// <summary>
    /// Accepts items set to Push that had an original save action or a conflict. Items with
    /// non-conflicting pushes are accepted whatever their direction.
    /// </summary>
    private void PushCollectionViewSource_Filter(object sender, FilterEventArgs e)
    {
      var vm = e.Item as PortalProjectConflictItemViewModel;
      if (vm != null)
      {
        if ((vm.ConflictResolutionDirection == ConflictResolutionDirection.Push &&
            vm.ConflictItem.OriginalSaveAction != EsriProProjectSaveAction.esriProProjectSaveAction_Undefined) ||
            (
            (vm.ConflictResolutionDirection == ConflictResolutionDirection.Push &&
            vm.HasConflict) ||
            vm.HasPushesNoConflict))
        {
          e.Accepted = true;
        }
        else
        {
          e.Accepted = false;
        }
      }
      else
      {
        e.Accepted = false;
      }
    }

    /// <summary>
    /// Mirrors the push filter with Pull and HasPullsNoConflict.
    /// </summary>
    private void PullCollectionViewSource_Filter(object sender, FilterEventArgs e)
    {
      var vm = e.Item as PortalProjectConflictItemViewModel;
      if (vm != null)
      {
        if ((vm.ConflictResolutionDirection == ConflictResolutionDirection.Pull &&
            vm.ConflictItem.OriginalSaveAction !=  EsriProProjectSaveAction.esriProProjectSaveAction_Undefined) ||
            (
            (vm.ConflictResolutionDirection == ConflictResolutionDirection.Pull &&
            vm.HasConflict) ||
            vm.HasPullsNoConflict))
        {
          e.Accepted = true;
        }
        else
        {
          e.Accepted = false;
        }
      }
      else
      {
        e.Accepted = false;
      }
    }
  }
}
