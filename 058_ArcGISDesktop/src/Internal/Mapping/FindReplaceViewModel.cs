/*
 * Holds the find and replace text for a panel and exposes close, clear, replace and replace-all
 * commands that forward to an IFindReplaceCallback set by the owner. Each command is created on
 * first access, so CanExecute refreshes reach only commands already built. A private flag tells
 * the callback whether the next single replace should begin at the start. It is true at first, set
 * again by a new search text or a replace-all, and cleared after a single replace reaches the
 * callback.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public class FindReplaceViewModel : PropertyChangedBase
  {
    private RelayCommand _clearFindCmd;
    private RelayCommand _closeFindCmd;
    private RelayCommand _replaceCmd;
    private RelayCommand _replaceAllCmd;


    private string _searchText;
    public string SearchText
    {
      get { return _searchText; }
      set
      {
        // Only when SetProperty reports a change does a new search term restart replacement from
        // the start and refresh the clear and replace-all buttons.
        if (SetProperty(ref _searchText, value, () => SearchText))
        {
          _replaceFromStart = true;

          // Update can execute for the clear find.
          _clearFindCmd?.RaiseCanExecuteChanged();
          _replaceAllCmd?.RaiseCanExecuteChanged();
        }
      }
    }

    private string _replaceText;
    public string ReplaceText
    {
      get { return _replaceText; }
      set { SetProperty(ref _replaceText, value, () => ReplaceText); }
    }

    public RelayCommand CloseFindCmd
    {
      get
      {
        if (_closeFindCmd == null)
        {
          _closeFindCmd = new RelayCommand(() => OnCloseFindCmd(),
                                           () => { return true; }, true, true);
        }
        return _closeFindCmd;
      }
    }

    public RelayCommand ClearFindCmd
    {
      get
      {
        if (_clearFindCmd == null)
        {
          // Clear stays enabled while either box has text; for example, with search null and
          // replace "x" it is enabled.
          _clearFindCmd = new RelayCommand(() => OnClearFindCmd(),
                                           () => { return !(String.IsNullOrEmpty(_searchText) &&
                                            String.IsNullOrEmpty(_replaceText)); }, true, true);
        }
        return _clearFindCmd;
      }
    }

    public RelayCommand ReplaceCmd
    {
      get
      {
        if (_replaceCmd == null)
        {
          _replaceCmd = new RelayCommand(() => OnReplaceCmd(),
                                         () => { return CanEnableFindReplaceButtons(); }, true, true);
        }
        return _replaceCmd;
      }
    }

    public RelayCommand ReplaceAllCmd
    {
      get
      {
        if (_replaceAllCmd == null)
        {
          _replaceAllCmd = new RelayCommand(() => OnReplaceAllCmd(),
                                            () => { return CanEnableFindReplaceButtons(); }, true, true);
        }
        return _replaceAllCmd;
      }
    }

    /// <summary>
    /// Assigned by the owner; while it is null, replace and close do nothing, and clear still
    /// empties both boxes.
    /// </summary>
    internal IFindReplaceCallback FindReplaceCallback { get; set; }
    
    private void OnCloseFindCmd()
    {
      if (FindReplaceCallback != null)
        FindReplaceCallback.OnClose();
    }

    internal void OnClearFindCmd()
    {
      SearchText = null;
      ReplaceText = null;

      FindReplaceCallback?.OnClear();
    }

    /// <summary>
    /// Both texts must hold non-blank characters and differ: "a"/"a" gives false, "a"/" " gives
    /// false, so replacing with an empty or whitespace-only text is never offered.
    /// </summary>
    private bool CanEnableFindReplaceButtons()
    {
      if (String.IsNullOrWhiteSpace(SearchText) || String.IsNullOrEmpty(SearchText))
        return false;

      if (String.IsNullOrWhiteSpace(ReplaceText) || String.IsNullOrEmpty(ReplaceText))
        return false;

      if (SearchText == ReplaceText)
        return false;

      return true;
    }

    private void OnReplaceCmd()
    {
      if (!CanEnableFindReplaceButtons())
        return;

      if (FindReplaceCallback != null)
      {
        // The first replace after a new search passes true, and later calls pass false so the
        // callback carries on from where it stopped; the flag is cleared only when a callback
        // received the call.
        FindReplaceCallback.Replace(_searchText, _replaceText, _replaceFromStart);
        _replaceFromStart = false;
      }

    }

    private void OnReplaceAllCmd()
    {
      if (!CanEnableFindReplaceButtons())
        return;

      if (FindReplaceCallback != null)
        FindReplaceCallback.ReplaceAll(_searchText, _replaceText);
     
      // After a replace-all, the next single replace begins from the start again, even with no
      // callback set.
      _replaceFromStart = true;
    }

    private bool _replaceFromStart = true;

  }

}
