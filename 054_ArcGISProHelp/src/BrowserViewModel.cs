/*
 * Backs the help browser pane: it drives a WebView2 control's Source and history, and exposes note
 * and bookmark state for the topic that RootViewModel.CurrentTopic reports. The control is handed
 * in through SetWebBroswer after construction. Every note and bookmark flag re-reads the current
 * topic each time it is read, so after any change Notify raises change events for all of them and
 * bound views re-query. The add and delete commands store notes and bookmarks through
 * RootViewModel.Current.HelpModel. The static Current returns the most recently constructed
 * instance, which other view models use to trigger Notify.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using Microsoft.Web.WebView2.Wpf;
using System;

namespace ArcGIS.Pro.Help
{
  internal class BrowserViewModel : TreeViewItemViewModel
  {
    private string _currentNote;

    public BrowserViewModel()
    {
      // Each new instance replaces the static one, so Current always points at the last
      // BrowserViewModel built.
      _this = this;

      // Seeds address and note from the topic already current when the view model is built;
      // assigning CurrentNote writes the same text back to the topic and raises all notifications.
      if (RootViewModel.CurrentTopic != null)
      {
        var tvm = RootViewModel.CurrentTopic as TopicViewModel;
        CurrentAddress = tvm.Location;
        CurrentNote = tvm.Note;
      }
    }

    internal static BrowserViewModel Current
    {
      get { return _this; }
    }

    /// <summary>
    /// Null until SetWebBroswer is called; CanGoBack and CanGoForward read it without a null check,
    /// so call them only after the control has been set.
    /// </summary>
    WebView2 _browser;
    internal bool CanGoBack()
    {
      return _browser.CanGoBack;
    }
    internal bool CanGoForward()
    {
      return _browser.CanGoForward;
    }

    string _currentAddress;
    public string CurrentAddress
    {
      get
      {
        return _currentAddress;
      }
      set
      {
        if (_browser != null)
        {
          // new Uri needs an absolute URI string; a relative or malformed value throws here,
          // before the backing field is updated.
          _browser.Source = new Uri(value);
        }

        // SetProperty raises CurrentAddress only when the string actually changed, while Notify
        // below always refreshes the note and bookmark flags.
        SetProperty(ref _currentAddress, value, () => CurrentAddress);
        Notify();
      }
    }

    internal void GoBack()
    {
      if (_browser != null)
      {
        if (_browser.CanGoBack)
        {
          _browser.GoBack();
        }
      }
    }
    internal void GoForward()
    {
      if (_browser != null)
      {
        if (_browser.CanGoForward)
        {
          _browser.GoForward();
        }
      }
    }

    internal void SetWebBroswer(WebView2 browser)
    {
      _browser = browser;
    }
    /// <summary>
    /// Navigates the control directly; if assigning Source throws, the message is shown and the
    /// stored address is left as it was.
    /// </summary>
    public void SetCurrentAddress(Uri address)
    {
      try
      {
        _browser.Source = address;
      }
      catch (Exception e)
      {
        var msg = e.Message;
        MessageBox.Show(msg);
        return;
      }

      // Only the path part is kept and the backing field is written directly, so the control is
      // not navigated a second time; no change event is raised for CurrentAddress itself, because
      // Notify does not include it.
      _currentAddress = address.AbsolutePath;
      // Only encoded spaces are decoded, for example "/help/Get%20Started.html" becomes "/help/Get
      // Started.html"; other escapes remain as they are.
      if (_currentAddress.Contains("%20"))
      {
        _currentAddress = _currentAddress.Replace("%20", " ");
      }
      Notify();
    }

    /// <summary>
    /// True only when the current topic is a TopicViewModel whose Topic.Note is non-null and
    /// reports IsValid; a note that exists but is not valid counts as no note.
    /// </summary>
    public bool HasNote
    {
      get
      {
        var tvm = RootViewModel.CurrentTopic as TopicViewModel;
        if (tvm != null)
        {
          if (tvm.Topic.Note == null)
            return false;

          if (tvm.Topic.Note.IsValid)
            return true;
        }

        return false;
      }
    }
    public bool HasBookmark
    {
      get
      {
        var tvm = RootViewModel.CurrentTopic as TopicViewModel;
        if (tvm != null)
        {
          if (tvm.Topic.Bookmark != null)
            return true;
        }

        return false;
      }
    }
    public bool DoesntHaveBookmark
    {
      get { return !HasBookmark; }
    }
    public bool DoesntHaveNote
    {
      get
      {
        if (HasNote)
          return false;

        return true;
      }
    }
    /// <summary>
    /// A note hidden through HideNote or ToggleNoteVisibility still counts for HasNote but is not
    /// visible.
    /// </summary>
    public bool IsNoteVisible
    {
      get
      {
        if (!HasNote)
          return false;

        var tvm = RootViewModel.CurrentTopic as TopicViewModel;
        if (tvm != null)
        {
          if (tvm.HideNote)
            return false;
        }

        return true;
      }
    }
    /// <summary>
    /// Both this and IsNoteVisible are false when there is no note; when a note exists, exactly one
    /// of them is true.
    /// </summary>
    public bool IsNoteNotVisible
    {
      get
      {
        if (!HasNote)
          return false;

        return !IsNoteVisible;
      }
    }

    public string CurrentNote
    {
      get
      {
        return _currentNote;
      }
      // Without a current TopicViewModel the value is discarded, yet Notify still runs.
      set
      {
        var tvm = RootViewModel.CurrentTopic as TopicViewModel;
        if (tvm != null)
        {
          tvm.Note = value;
          SetProperty(ref _currentNote, value, () => CurrentNote);
        }

        Notify();
      }
    }
    /// <summary>
    /// Raises every derived flag unconditionally, because each one is computed from the current
    /// topic and none has its own backing field.
    /// </summary>
    internal void Notify()
    {
      NotifyPropertyChanged(() => HasNote);
      NotifyPropertyChanged(() => DoesntHaveNote);
      NotifyPropertyChanged(() => IsNoteVisible);
      NotifyPropertyChanged(() => IsNoteNotVisible);

      NotifyPropertyChanged(() => HasBookmark);
      NotifyPropertyChanged(() => DoesntHaveBookmark);

      NotifyPropertyChanged(() => CurrentNote);
    }

    #region Notes

    public System.Windows.Input.ICommand AddNoteCmd
    {
      // A new RelayCommand is built on every read; it is enabled only while the current topic has
      // no valid note.
      get { return new RelayCommand(param => AddNote(), param => CanAddNote); }
    }
    internal void HideNote()
    {
      var vm = RootViewModel.CurrentTopic as TopicViewModel;
      if (vm != null)
      {
        vm.HideNote = true;
        Notify();
      }
    }
    /// <summary>
    /// Unhides first so that the created note is shown; the note text itself is created by
    /// HelpModel, not by this view model.
    /// </summary>
    internal void AddNote()
    {
      var vm = RootViewModel.CurrentTopic as TopicViewModel;
      if (vm != null)
      {
        vm.HideNote = false;
        RootViewModel.Current.HelpModel.AddNote(vm.Topic);
        Notify();
      }
    }
    bool CanAddNote
    {
      get
      {
        if (HasNote)
          return false;

        return true;
      }
    }

    public System.Windows.Input.ICommand DeleteNoteCmd
    {
      get { return new RelayCommand(param => DeleteNote(), param => CanDeleteNote); }
    }
    void DeleteNote()
    {
      var vm = RootViewModel.CurrentTopic as TopicViewModel;
      if (vm != null)
      {
        // Any answer other than Yes leaves the note untouched.
        var msgResult = MessageBox.Show(ArcGIS.Pro.Help.Properties.Resources.DeleteNoteConfirmation, ArcGIS.Pro.Help.Properties.Resources.DeleteNote, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning);
        if (msgResult != System.Windows.MessageBoxResult.Yes)
          return;

        RootViewModel.Current.HelpModel.DeleteNote(vm.Topic);
        // Clears the field directly rather than through CurrentNote, so the empty text is not
        // written back to the topic.
        _currentNote = string.Empty;
        Notify();
      }
    }
    bool CanDeleteNote
    {
      get
      {
        if (HasNote)
          return true;

        return false;
      }
    }

    #endregion Notes

    #region Bookmarks
    public System.Windows.Input.ICommand AddBookmarkCmd
    {
      get { return new RelayCommand(param => AddBookmark(), param => CanAddBookmark); }
    }
    internal void AddBookmark()
    {
      var vm = RootViewModel.CurrentTopic as TopicViewModel;
      if (vm != null)
      {
        // Skips topics that already carry a bookmark, so repeated calls add nothing; only the two
        // bookmark flags are refreshed.
        if (vm.Topic.Bookmark == null)
        {
          RootViewModel.Current.HelpModel.AddBookmark(vm.Topic);
          NotifyPropertyChanged(() => HasBookmark);
          NotifyPropertyChanged(() => DoesntHaveBookmark);
        }
      }
    }
    bool CanAddBookmark
    {
      get
      {
        if (HasBookmark)
          return false;

        return true;
      }
    }
    /// <summary>
    /// Flips HideNote on the current topic; Notify then moves the note between IsNoteVisible and
    /// IsNoteNotVisible.
    /// </summary>
    internal void ToggleNoteVisibility()
    {
      var vm = RootViewModel.CurrentTopic as TopicViewModel;
      if (vm != null)
      {
        if (vm.HideNote)
          vm.HideNote = false;
        else
          vm.HideNote = true;

        Notify();
      }
    }

    public System.Windows.Input.ICommand DeleteBookmarkCmd
    {
      get { return new RelayCommand(param => DeleteBookmark(), param => CanDeleteBookmark); }
    }
    void DeleteBookmark()
    {
      var vm = RootViewModel.CurrentTopic as TopicViewModel;
      if (vm != null)
      {
        RootViewModel.Current.HelpModel.DeleteBookmark(vm.Topic, true);
        Notify();
      }
    }
    bool CanDeleteBookmark
    {
      get
      {
        if (HasBookmark)
          return true;

        return false;
      }
    }
    #endregion Bookmarks

    /// <summary>
    /// Goes through the CurrentNote setter, so the combined text is also stored on the topic; a
    /// null note concatenates as empty, so appending "abc" to null yields "abc".
    /// </summary>
    internal void AppendToNote(string text)
    {
      CurrentNote = CurrentNote + text;
    }

    static BrowserViewModel _this;
  }
}
