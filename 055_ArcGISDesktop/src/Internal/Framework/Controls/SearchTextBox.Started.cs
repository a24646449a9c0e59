using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// What a search box tells its owner: that a search starts (with the text), whether the owner is busy with it,
  /// and the texts searched for lately.
  /// </summary>
  public partial class SearchTextBox
  {
    public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
      nameof(IsBusy), typeof(bool), typeof(SearchTextBox), new PropertyMetadata(false));

    private const int MaxRecentlySearched = 10;

    public SearchTextBox()
    {
      Search += (sender, args) => SearchStartedEvent?.Invoke(this, new SearchStartedEventArgs(Text ?? string.Empty));
    }

    /// <summary>Raised with the box's text each time a search starts.</summary>
    public event EventHandler<SearchStartedEventArgs> SearchStartedEvent;

    /// <summary>Whether the owner is still searching (the box shows its waiting state).</summary>
    public bool IsBusy
    {
      get => (bool)GetValue(IsBusyProperty);
      set => SetValue(IsBusyProperty, value);
    }

    /// <summary>The texts searched for lately, the latest first, each once.</summary>
    public ObservableCollection<string> RecentlySearched { get; } = new ObservableCollection<string>();

    /// <summary>Puts the text first among the recent searches (at most ten are kept); an empty text is not kept.</summary>
    public void UpdateRecentlySearched(string searchText)
    {
      if (string.IsNullOrEmpty(searchText))
        return;
      RecentlySearched.Remove(searchText);
      RecentlySearched.Insert(0, searchText);
      while (RecentlySearched.Count > MaxRecentlySearched)
        RecentlySearched.RemoveAt(RecentlySearched.Count - 1);
    }
  }

  /// <summary>The text of a search that starts.</summary>
  public class SearchStartedEventArgs : EventArgs
  {
    public SearchStartedEventArgs(string searchText) => SearchText = searchText;

    public string SearchText { get; }
  }
}
