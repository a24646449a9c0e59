/*
 * Code-behind for a session picker. It keeps its own list of selected Session objects in step with
 * the list box selection and exposes that list read-only. The constructor wires the selection
 * handler and the Loaded handler. On load, if the DataContext is a SelectSessionViewModel, its
 * OnLoad is awaited to fill the sessions, and a failure is shown in an error dialog. Clicking an
 * item while nothing is selected selects it, and emptying the search box clears the selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  /// <summary>
  /// Interaction logic for SelectSessionView.xaml
  /// </summary>
  internal partial class SelectSessionView : UserControl
  {
    /// <summary>
    /// Items are kept in the order they were added to the selection, not in list box order.
    /// </summary>
    private List<Session> _listSelectedSessions;

    public SelectSessionView()
    {
      InitializeComponent();
      _listSelectedSessions = new List<Session>();
      reviewerSessionsListBox.SelectionChanged += new SelectionChangedEventHandler(ListBox_SelectionChanged);
      Loaded += SelectSessionView_Loaded;
    }

    #region Dependency Properties

    /// <summary>
    /// Defines whether the user can select a single Session or multiple Sessions.
    /// </summary>
    public static readonly DependencyProperty SelectionModeProperty =
      DependencyProperty.Register("SelectionMode", typeof(SelectionMode), typeof(SelectSessionView), new PropertyMetadata(SelectionMode.Extended));

    /// <summary>
    /// Defaults to Extended, which allows more than one session to be selected.
    /// </summary>
    public SelectionMode SelectionMode
    {
      get => (SelectionMode)GetValue(SelectionModeProperty);
      set => SetValue(SelectionModeProperty, value);
    }

    #endregion

    public System.Collections.ObjectModel.ReadOnlyCollection<Session> SelectedSessions
    {
      // AsReadOnly wraps the live list rather than copying it, so a caller holding the result sees
      // later selection changes.
      get { return _listSelectedSessions.AsReadOnly(); }
    }

    #region Event handlers
    /// <summary>
    /// Applies only the change carried by the event instead of rereading SelectedItems. The casts
    /// throw if the list box holds anything other than Session objects.
    /// </summary>
    private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (0 < e.RemovedItems.Count)
      {
        foreach (var item in e.RemovedItems)
        {
          _listSelectedSessions.Remove((Session)item);
        }
      }

      if (0 < e.AddedItems.Count)
      {
        foreach (var item in e.AddedItems)
        {
          _listSelectedSessions.Add((Session)item);
        }
      }
    }

    //Refer to http://stackoverflow.com/a/10518145
    private void ListBox_ItemClicked(Object sender, MouseButtonEventArgs e)
    {
      ListBoxItem clickedListBoxItem = (ListBoxItem)sender;

      // Acts only when the selection is empty, so a click with items already selected leaves the
      // list box's own selection handling alone.
      if (clickedListBoxItem != null && reviewerSessionsListBox.SelectedItems.Count == 0)
      {
        //Select the single item that was clicked.
        clickedListBoxItem.IsSelected = true;
      }
    }

    private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (searchTextBox.Text.Length == 0)
      {
        // UnselectAll raises SelectionChanged with every selected item removed, which also empties
        // _listSelectedSessions.
        reviewerSessionsListBox.UnselectAll();
      }
    }

    private async void SelectSessionView_Loaded(object sender, RoutedEventArgs e)
    {
      // Skips loading in the designer, where there is no project to read sessions from.
      if (DesignerProperties.GetIsInDesignMode(this))
        return;

      if (DataContext != null && DataContext is SelectSessionViewModel)
      {
        // Because this handler is async void, this catch is the only place a failure from OnLoad
        // is handled.
        try
        {
          await ((SelectSessionViewModel)DataContext).OnLoad();
        }
        catch (Exception ex)
        {
          Framework.Controls.ErrorMessageDialog errorMessage = new Framework.Controls.ErrorMessageDialog(
            ArcGIS.Desktop.DataReviewer.LocalResources.SelectSessionViewRes.ErrorCaption,
            string.Format(ArcGIS.Desktop.DataReviewer.LocalResources.SelectSessionViewRes.ErrorLoadingSessions, ex.Message),
            Framework.Controls.MessageType.Error);
          errorMessage.ShowDialog();
        }
      }
    }
    #endregion
  }
}
