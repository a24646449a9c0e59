/*
 * Drives the sort menu for catalog and portal search results. Each sort command picks a field,
 * restores or toggles that field's remembered direction, and sets exactly one field check flag. It
 * then either reruns the search through the project window (online items) or sorts the catalog
 * view by a column name. The direction cache, the last-used field and the OnlineSearchHelper's
 * SortBy/SortAlphabetically are shared across calls. The check flags are plain auto-properties, so
 * every change must be followed by explicit NotifyPropertyChanged calls or NotifyChecks before the
 * view sees it.
 */
using System.Collections.Generic;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Search;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core
{
  internal class PortalHelperVM : ViewModelBase
  {
    #region ViewModel Variables
    private ICommand _alphaCmd;
    private ICommand _revAlphaCmd;
    private ICommand _relevanceCmd;
    private ICommand _dateCmd;
    private ICommand _dateCreatedCmd;
    private ICommand _pathCmd;
    private ICommand _avgRatingCmd;
    private ICommand _numViewsCmd;
    private ICommand _scoreCmd;
    private ICommand _sizeCmd;
    private ICommand _titleCmd;
    private ICommand _aliasCmd;
    private ICommand _ownerCmd;
    private ICommand _typeCmd;
    private ICommand _featureTypeCmd;
    private ICommand _useFoldersCmd;
    private ICommand _keyCommand;
    private ICommand _categoryCommand;
    #endregion

    #region Constructors
    /// <summary>
    /// Default sort starts checked, so IsSortDirectionVisible reports false until a field command
    /// runs.
    /// </summary>
    public PortalHelperVM(IProjectWindowInternal window, CatalogViewModel catalogVM, OnlineSearchHelper searchHelper)
    {
      _window = window;
      _catalogVM = catalogVM;
      OnlineSearchHelper = searchHelper;
      IsDefaultSortChecked = true;
    }
    #endregion

    #region ViewModel Properties
    public OnlineSearchHelper OnlineSearchHelper { get; set; }

    /// <summary>
    /// None of these flags raise change notification on set; InvokeSortCommand, ClearSorting and
    /// UpdateLivingAtlasFilter notify them explicitly after assigning.
    /// </summary>
    public bool IsRelevanceChecked { get; set; }

    public bool IsTitleChecked { get; set; }

    public bool IsAliasChecked { get; set; }

    public bool IsDateChecked { get; set; }

    public bool IsCreatedChecked { get; set; }

    public bool IsAlphaChecked { get; set; }

    public bool IsRevAlphaChecked { get; set; }

    public bool IsOwnerChecked { get; set; }

    public bool IsTypeChecked { get; set; }

    public bool IsFeatureTypeChecked { get; set; }

    public bool IsStyleCategoryChecked { get; set; }

    public bool IsStyleKeyChecked { get; set; }

    public bool IsDefaultSortChecked { get; set; }

    public bool IsSizeChecked { get; set; }

    public bool IsPathChecked { get; set; }

    public bool IsAvgRatingChecked { get; set; }

    public bool IsNumViewsChecked { get; set; }

    public bool IsScoreChecked { get; set; }

    /// <summary>
    /// Direction options are hidden while relevance or the default sort is active; any other active
    /// state shows them.
    /// </summary>
    public bool IsSortDirectionVisible
    {
      get
      {
        if (IsRelevanceChecked || IsDefaultSortChecked)
        {
          return false;
        }
        else
        {
          return true;
        }
      }
    }
    #endregion

    #region Commands

    public ICommand UseFoldersCmd
    {
      get
      {
        if (_useFoldersCmd == null)
        {
          // Built lazily on first access and reused afterwards; each execution flips UseFolders on
          // the search helper.
          _useFoldersCmd = new RelayCommand(() => InvokeUseFoldersCommand(), false);
        }
        return _useFoldersCmd;
      }
    }

    private void InvokeUseFoldersCommand()
    {
      OnlineSearchHelper.UseFolders = !OnlineSearchHelper.UseFolders;
    }

    /// <summary>
    /// Alphabetical sort command
    /// </summary>
    public ICommand AlphabeticalCmd
    {
      get
      {
        if (_alphaCmd == null)
        {
          _alphaCmd = new RelayCommand(() => InvokeAlphabeticalCommand(true), false);
        }
        return _alphaCmd;
      }
    }

    /// <summary>
    /// Reverse Alphabetical sort command
    /// </summary>
    public ICommand RevAlphabeticalCmd
    {
      get
      {
        if (_revAlphaCmd == null)
        {
          _revAlphaCmd = new RelayCommand(() => InvokeAlphabeticalCommand(false), false);
        }
        return _revAlphaCmd;
      }
    }

    /// <summary>
    /// Executes the Alphabetical command.
    /// </summary>
    private void InvokeAlphabeticalCommand(bool isAlphabetical)
    {
      // Changes only the direction; the active field stays whatever field flag is already set.
      OnlineSearchHelper.SortAlphabetically = isAlphabetical;
      IsAlphaChecked = false;
      IsRevAlphaChecked = false;
      IsDefaultSortChecked = false;

      if (isAlphabetical)
      {
        IsAlphaChecked = true;
      }
      else
      {
        IsRevAlphaChecked = true;
      }

      NotifyPropertyChanged(() => IsRevAlphaChecked);
      NotifyPropertyChanged(() => IsAlphaChecked);

      // Recovers the active column from the field flags in a fixed priority order, and the first
      // true flag wins. With relevance or the default sort active, no branch matches and the
      // column stays empty. GetSortBy("") then returns date, so the direction is cached under the
      // date entry.
      string sortingColumn = string.Empty;
      if (IsDateChecked)
      {
        sortingColumn = "DataLastModifiedTime";
      }
      else if (IsCreatedChecked)
      {
        sortingColumn = "DateCreatedTime";
      }
      else if (IsTitleChecked)
      {
        sortingColumn = "DisplayName";
      }
      else if (IsOwnerChecked)
      {
        sortingColumn = "Owner";
      }
      else if (IsTypeChecked)
      {
        sortingColumn = "DisplayType";
      }
      else if (IsFeatureTypeChecked)
      {
        sortingColumn = "FeatureType";
      }
      else if (IsStyleKeyChecked)
      {
        sortingColumn = "Key";
      }
      else if (IsStyleCategoryChecked)
      {
        sortingColumn = "Category";
      }
      else if (IsPathChecked)
      {
        sortingColumn = "Path";
      }
      else if (IsSizeChecked)
      {
        sortingColumn = "Size";
      }
      else if (IsAliasChecked)
      {
        sortingColumn = "Alias";
      }
      else if (IsScoreChecked)
      {
        sortingColumn = "Score";
      }
      else if (IsNumViewsChecked)
      {
        sortingColumn = "NumViews";
      }
      else if (IsAvgRatingChecked)
      {
        sortingColumn = "Rating";
      }

      // update and save new sorting direction in the directions cache
      SortFieldOptions sort = GetSortBy(sortingColumn);
      // Caching the direction here lets a later InvokeSortCommand for the same field start from
      // this choice instead of the field's default.
      if (!_directions.ContainsKey(sort))
        _directions.Add(sort, isAlphabetical);
      else
        _directions[sort] = isAlphabetical;

      // The window receives the new direction first. Online items are then re-queried through
      // Search, while local items are re-sorted in place by column name.
      _window.UpdateSortDirection(sortingColumn, isAlphabetical);
      if (_catalogVM.IsOnlineItem)
      {
        _window.Search();
      }
      else
      {
        _catalogVM.Sort(sortingColumn);
      }
    }

    /// <summary>
    /// Relevance sort command
    /// </summary>
    public ICommand RelevanceCmd
    {
      get
      {
        if (_relevanceCmd == null)
        {
          _relevanceCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.relevance), false);
        }
        return _relevanceCmd;
      }
    }

    /// <summary>
    /// Date sort command
    /// </summary>
    public ICommand DateCmd
    {
      get
      {
        if (_dateCmd == null)
        {
          _dateCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.date), false);
        }
        return _dateCmd;
      }
    }

    /// <summary>
    /// Date Created sort command
    /// </summary>
    public ICommand DateCreatedCmd
    {
      get
      {
        if (_dateCreatedCmd == null)
        {
          _dateCreatedCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.created), false);
        }
        return _dateCreatedCmd;
      }
    }

    /// <summary>
    /// Path Sort Command
    /// </summary>
    public ICommand PathCmd
    {
      get
      {
        if (_pathCmd == null)
        {
          // Unlike the other sort commands, this one has a can-execute predicate, so the view can
          // disable it.
          _pathCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.path),
            () => CanSortCmdExecute(SortFieldOptions.path), true);
        }
        return _pathCmd;
      }
    }

    /// <summary>
    /// executed when searching if in ArcGIS online
    /// </summary>
    /// <param name="sortBy"></param>
    /// <returns></returns>
    public bool CanSortCmdExecute(SortFieldOptions sortBy)
    {
      // Path is the only field rejected, and only while the current item is online; every other
      // field always returns true.
      if (sortBy == SortFieldOptions.path && _catalogVM.IsOnlineItem)
        return false;

      return true;
    }

    /// <summary>
    /// Score sort command
    /// </summary>
    public ICommand ScoreCmd
    {
      get
      {
        if (_scoreCmd == null)
        {
          _scoreCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.score), false);
        }
        return _scoreCmd;
      }
    }

    /// <summary>
    /// NumViews sort command
    /// </summary>
    public ICommand NumViewsCmd
    {
      get
      {
        if (_numViewsCmd == null)
        {
          _numViewsCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.numViews), false);
        }
        return _numViewsCmd;
      }
    }

    /// <summary>
    /// Avg rating sort command
    /// </summary>
    public ICommand AvgRatingCmd
    {
      get
      {
        if (_avgRatingCmd == null)
        {
          _avgRatingCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.rating), false);
        }
        return _avgRatingCmd;
      }
    }

    /// <summary>
    /// Size sort command
    /// </summary>
    public ICommand SizeCmd
    {
      get
      {
        if (_sizeCmd == null)
        {
          _sizeCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.size), false);
        }
        return _sizeCmd;
      }
    }

    /// <summary>
    /// Title sort command
    /// </summary>
    public ICommand TitleCmd
    {
      get
      {
        if (_titleCmd == null)
        {
          _titleCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.title), false);
        }
        return _titleCmd;
      }
    }

    /// <summary>
    /// Alias sort command
    /// </summary>
    public ICommand AliasCmd
    {
      get
      {
        if (_aliasCmd == null)
        {
          _aliasCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.alias), false);
        }
        return _aliasCmd;
      }
    }

    /// <summary>
    /// Type sort command
    /// </summary>
    public ICommand TypeCmd
    {
      get
      {
        if (_typeCmd == null)
        {
          _typeCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.type), false);
        }
        return _typeCmd;
      }
    }

    /// <summary>
    /// Feature type sort command
    /// </summary>
    public ICommand FeatureTypeCmd
    {
      get
      {
        if (_featureTypeCmd == null)
        {
          _featureTypeCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.featureType), false);
        }
        return _featureTypeCmd;
      }
    }

    /// <summary>
    /// Owner sort command
    /// </summary>
    public ICommand OwnerCmd
    {
      get
      {
        if (_ownerCmd == null)
        {
          _ownerCmd = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.owner), false);
        }
        return _ownerCmd;
      }
    }

    /// <summary>
    /// Name to replace Alphabetical Display
    /// Alphabetical/Ascending/Oldest to Newest
    /// </summary>
    public string AlphaName
    {
      // Date fields get recency labels and numeric fields get ascending labels; everything else is
      // labelled alphabetical. Because the label follows the flags, callers notify AlphaName and
      // RevAlphaName after changing them.
      get
      {
        if (IsDateChecked || IsCreatedChecked)
        {
          return Resources.RecentLeast;
        }

        if (IsSizeChecked || IsNumViewsChecked || IsAvgRatingChecked || IsScoreChecked)
        {
          return Resources.Ascending;
        }

        return Resources.Alphabetical;
      }
    }

    /// <summary>
    /// Name to replace Reverse Alphabetical Display
    /// Reverse Alpha/Descending/Newest to Oldest
    /// </summary>
    public string RevAlphaName
    {
      get
      {
        if (IsDateChecked || IsCreatedChecked)
        {
          return Resources.RecentMost;
        }

        if (IsSizeChecked || IsNumViewsChecked || IsAvgRatingChecked || IsScoreChecked)
        {
          return Resources.Descending;
        }

        return Resources.ReverseAlphabetical;
      }
    }
    #endregion
    /// <summary>
    /// Executes the the Sort command.
    /// </summary>
    internal void InvokeSortCommand(SortFieldOptions sortBy)
    {
      string sortingColumn = string.Empty;
      OnlineSearchHelper.IsInitialized = true;

      //set default sorting direction based on sort type
      bool isFirstDictionaryEntry = true;
      switch (sortBy)
      {
        case SortFieldOptions.date:
        case SortFieldOptions.created:
        case SortFieldOptions.numViews:
        case SortFieldOptions.rating:
        case SortFieldOptions.score:
          isFirstDictionaryEntry = false;
          break;
      }

      // add sort direction to direction cache if it has not been added yet, and retrieve last direction used
      if (!_directions.ContainsKey(sortBy))
        _directions.Add(sortBy, isFirstDictionaryEntry);
      else
      {
        // Example: title chosen first is cached as true. Title chosen again matches _lastSort and
        // flips to false. Choosing date and then title reads the cached false, and since the last
        // sort was date it does not flip.
        isFirstDictionaryEntry = _directions[sortBy];
        if (sortBy == _lastSort) // if it is the same sort by, just switch direction
          isFirstDictionaryEntry = !isFirstDictionaryEntry;
      }

      // Must be updated after the repeat check above and before the next call, or a repeated
      // selection would never toggle.
      _lastSort = sortBy;
      // update sort direction in direction cache
      _directions[sortBy] = isFirstDictionaryEntry;

      OnlineSearchHelper.SortBy = sortBy;
      // All field flags are cleared so that the switch below leaves exactly one set.
      IsRelevanceChecked = false;
      IsTitleChecked = false;
      IsAliasChecked = false;
      IsDateChecked = false;
      IsCreatedChecked = false;
      IsOwnerChecked = false;
      IsTypeChecked = false;
      IsFeatureTypeChecked = false;
      IsDefaultSortChecked = false;
      IsStyleCategoryChecked = false;
      IsStyleKeyChecked = false;
      IsPathChecked = false;
      IsSizeChecked = false;
      IsNumViewsChecked = false;
      IsAvgRatingChecked = false;
      IsScoreChecked = false;

      switch (sortBy)
      {
        case SortFieldOptions.key:
          IsStyleKeyChecked = true;
          sortingColumn = "Key";
          break;

        case SortFieldOptions.category:
          IsStyleCategoryChecked = true;
          sortingColumn = "Category";
          break;

        case SortFieldOptions.date:
          sortingColumn = "DataLastModifiedTime";
          IsDateChecked = true;
          break;

        case SortFieldOptions.created:
          sortingColumn = "DateCreatedTime";
          IsCreatedChecked = true;
          break;

        // Relevance has no column, so sortingColumn stays empty for both the direction update and
        // the local Sort call.
        case SortFieldOptions.relevance:
          IsRelevanceChecked = true;
          break;

        case SortFieldOptions.title:
          sortingColumn = "DisplayName";
          IsTitleChecked = true;
          break;

        case SortFieldOptions.alias:
          sortingColumn = "Alias";
          IsAliasChecked = true;
          break;

        case SortFieldOptions.owner:
          sortingColumn = "Owner";
          IsOwnerChecked = true;
          break;

        case SortFieldOptions.path:
          sortingColumn = "Path";
          IsPathChecked = true;
          break;

        case SortFieldOptions.size:
          sortingColumn = "Size";
          IsSizeChecked = true;
          break;

        case SortFieldOptions.type:
          sortingColumn = "DisplayType";
          IsTypeChecked = true;
          break;

        case SortFieldOptions.featureType:
          sortingColumn = "FeatureType";
          IsFeatureTypeChecked = true;
          break;

        case SortFieldOptions.score:
          sortingColumn = "Score";
          IsScoreChecked = true;
          break;

        case SortFieldOptions.numViews:
          sortingColumn = "NumViews";
          IsNumViewsChecked = true;
          break;

        case SortFieldOptions.rating:
          sortingColumn = "Rating";
          IsAvgRatingChecked = true;
          break;
      }

      // The two direction flags are always opposites after a field command, so one of the two
      // options is checked.
      IsAlphaChecked = isFirstDictionaryEntry;
      IsRevAlphaChecked = !isFirstDictionaryEntry;

      OnlineSearchHelper.SortAlphabetically = isFirstDictionaryEntry;

      NotifyPropertyChanged(() => IsRevAlphaChecked);
      NotifyPropertyChanged(() => IsAlphaChecked);

      // The catalog view gets the column and direction before the search or local sort below runs.
      _catalogVM.UpdateSortDirection(sortingColumn, IsAlphaChecked);

      NotifyPropertyChanged(() => IsRelevanceChecked);
      NotifyPropertyChanged(() => IsTitleChecked);
      NotifyPropertyChanged(() => IsAliasChecked);
      NotifyPropertyChanged(() => IsOwnerChecked);
      NotifyPropertyChanged(() => IsSizeChecked);
      NotifyPropertyChanged(() => IsPathChecked);
      NotifyPropertyChanged(() => IsTypeChecked);
      NotifyPropertyChanged(() => IsFeatureTypeChecked);
      NotifyPropertyChanged(() => IsDateChecked);
      NotifyPropertyChanged(() => IsCreatedChecked);
      NotifyPropertyChanged(() => AlphaName);
      NotifyPropertyChanged(() => RevAlphaName);
      NotifyPropertyChanged(() => IsDefaultSortChecked);
      NotifyPropertyChanged(() => IsSortDirectionVisible);
      NotifyPropertyChanged(() => IsStyleKeyChecked);
      NotifyPropertyChanged(() => IsStyleCategoryChecked);
      NotifyPropertyChanged(() => IsScoreChecked);
      NotifyPropertyChanged(() => IsAvgRatingChecked);
      NotifyPropertyChanged(() => IsNumViewsChecked);
      // Same dispatch as the direction commands: online items re-query, local items sort by the
      // column name chosen above.
      if (_catalogVM.IsOnlineItem)
      {
        _window.Search();
      }
      else
      {
        _catalogVM.Sort(sortingColumn);
      }
    }

    /// <summary>
    /// Convert the sort string to the enum
    /// </summary>
    /// <param name="sortingColumn"></param>
    /// <returns></returns>
    internal SortFieldOptions GetSortBy(string sortingColumn)
    {
      // Unknown strings, including the empty one, fall back to date. ScoreCompleteness and
      // AvgRating are accepted as alternates for score and rating. No string maps to relevance,
      // key-less style fields aside.
      var sortBy = SortFieldOptions.date;
      switch (sortingColumn)
      {
        case "Category":
          sortBy = SortFieldOptions.category;
          break;

        case "Key":
          sortBy = SortFieldOptions.key;
          break;

        case "DataLastModifiedTime":
          sortBy = SortFieldOptions.date;
          break;

        case "DateCreatedTime":
          sortBy = SortFieldOptions.created;
          break;

        case "DisplayName":
          sortBy = SortFieldOptions.title;
          break;

        case "Owner":
          sortBy = SortFieldOptions.owner;
          break;

        case "Size":
          sortBy = SortFieldOptions.size;
          break;

        case "Path":
          sortBy = SortFieldOptions.path;
          break;

        case "DisplayType":
          sortBy = SortFieldOptions.type;
          break;

        case "FeatureType":
          sortBy = SortFieldOptions.featureType;
          break;

        case "Alias":
          sortBy = SortFieldOptions.alias;
          break;

        case "Score":
        case "ScoreCompleteness":
          sortBy = SortFieldOptions.score;
          break;

        case "Rating":
        case "AvgRating":
          sortBy = SortFieldOptions.rating;
          break;

        case "NumViews":
          sortBy = SortFieldOptions.numViews;
          break;
      }
      return sortBy;
    }

    /// <summary>
    /// Default sorting happens when you clear a filter
    /// </summary>
    internal void ClearSorting()
    {
      // Every sort field and direction flag is cleared here.
      IsRelevanceChecked = false;
      IsCreatedChecked = false;
      IsTitleChecked = false;
      IsAliasChecked = false;
      IsDateChecked = false;
      IsOwnerChecked = false;
      IsSizeChecked = false;
      IsPathChecked = false;
      IsTypeChecked = false;
      IsFeatureTypeChecked = false;
      IsStyleKeyChecked = false;
      IsStyleCategoryChecked = false;
      IsNumViewsChecked = false;
      IsScoreChecked = false;
      IsAvgRatingChecked = false;
      IsAlphaChecked = false;
      IsRevAlphaChecked = false;
      // Leaving only the default flag set hides the direction options through
      // IsSortDirectionVisible. The direction cache is not touched, so remembered directions
      // survive a clear.
      IsDefaultSortChecked = true;
      NotifyChecks();
    }

    /// <summary>
    /// Passes the column straight through to the catalog view without changing any flag or cached
    /// direction.
    /// </summary>
    internal void Sort(string headerName)
    {
      _catalogVM.Sort(headerName);
    }

    /// <summary>
    /// Raises change notification for every check flag plus the derived labels and visibility.
    /// Methods that assign flags without notifying rely on this to refresh the view.
    /// </summary>
    internal void NotifyChecks()
    {
      NotifyPropertyChanged(() => IsRelevanceChecked);
      NotifyPropertyChanged(() => IsTitleChecked);
      NotifyPropertyChanged(() => IsAliasChecked);
      NotifyPropertyChanged(() => IsOwnerChecked);
      NotifyPropertyChanged(() => IsPathChecked);
      NotifyPropertyChanged(() => IsSizeChecked);
      NotifyPropertyChanged(() => IsTypeChecked);
      NotifyPropertyChanged(() => IsFeatureTypeChecked);
      NotifyPropertyChanged(() => IsDateChecked);
      NotifyPropertyChanged(() => IsCreatedChecked);
      NotifyPropertyChanged(() => IsStyleCategoryChecked);
      NotifyPropertyChanged(() => IsStyleKeyChecked);
      NotifyPropertyChanged(() => IsAlphaChecked);
      NotifyPropertyChanged(() => IsRevAlphaChecked);
      NotifyPropertyChanged(() => AlphaName);
      NotifyPropertyChanged(() => RevAlphaName);
      NotifyPropertyChanged(() => IsDefaultSortChecked);
      NotifyPropertyChanged(() => IsSortDirectionVisible);
      NotifyPropertyChanged(() => IsScoreChecked);
      NotifyPropertyChanged(() => IsAvgRatingChecked);
      NotifyPropertyChanged(() => IsNumViewsChecked);
    }


    #region Variables
    private IProjectWindowInternal _window;

    /// <summary>
    /// Remembered direction per sort field, true meaning alphabetical/ascending. Entries are only
    /// added or overwritten, never removed.
    /// </summary>
    private Dictionary<SortFieldOptions, bool> _directions = new Dictionary<SortFieldOptions, bool>();
    #endregion

    #region Variables & Properties
    private CatalogViewModel _catalogVM;
    /// <summary>
    /// Compared in InvokeSortCommand to detect the same field being chosen twice in a row, which
    /// flips its direction.
    /// </summary>
    private SortFieldOptions _lastSort;

    internal bool UseGroups
    {
      get
      {
        return OnlineSearchHelper.UseGroups;
      }
      // Turning grouping on hides the filter panel, and turning it off shows it again.
      set
      {
        if (value)
        {
          _catalogVM.AreFiltersVisible = false;
        }
        else
        {
          _catalogVM.AreFiltersVisible = true;
        }

        // Filters are cleared before the grouping mode changes, and the sort menu is then rebuilt
        // for the new mode.
        OnlineSearchHelper.ClearAllFilters();
        OnlineSearchHelper.UseGroups = value;
        _catalogVM.UpdateSortMenu();
        // A search-result root is re-searched immediately with the current text. Any other root
        // refreshes asynchronously, and the item count is updated only after that refresh task
        // completes.
        if (_catalogVM.CurrentRoot is SearchResultItemVM) //use current root to force no delay
        {
          _catalogVM.Search(_catalogVM.SearchText); //force search
        }
        else
        {
          _catalogVM.CurrentRoot.RefreshAsync().ContinueWith(r =>
          {
            _catalogVM.UpdateNumItems();
          });
        }
      }
    }
    #endregion

    #region TrueType
    public ICommand StyleKeyCmd
    {
      get
      {
        if (_keyCommand == null)
        {
          // Style key and category sorts go through the same InvokeSortCommand path as the other
          // fields.
          _keyCommand = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.key), false);
        }
        return _keyCommand;
      }
    }

    public ICommand StyleCategoryCmd
    {
      get
      {
        if (_categoryCommand == null)
        {
          _categoryCommand = new RelayCommand(() => InvokeSortCommand(SortFieldOptions.category), false);
        }
        return _categoryCommand;
      }
    }
    #endregion

    /// <summary>
    /// Living Atlas results switch the flags to relevance; otherwise they switch to date. Only the
    /// check flags change here, not the helper's SortBy, the direction cache or the last sort
    /// field.
    /// </summary>
    internal void UpdateLivingAtlasFilter(bool isLivingAtlas)
    {
      if (isLivingAtlas)
      {
        IsRelevanceChecked = true;
        IsDateChecked = false;
      }
      else
      {
        IsRelevanceChecked = false;
        IsDateChecked = true;
        // An existing direction is kept. Reverse, shown as most recent first for date, is filled
        // in only when neither direction is checked, for example after ClearSorting.
        if (!(IsAlphaChecked || IsRevAlphaChecked))
        {
          IsRevAlphaChecked = true;
        }
      }

      // Style key, category, score, views, rating, type and feature type flags are cleared as well.
      IsStyleKeyChecked = false;
      IsStyleCategoryChecked = false;
      IsScoreChecked = false;
      IsNumViewsChecked = false;
      IsAvgRatingChecked = false;
      IsTypeChecked = false;
      IsFeatureTypeChecked = false;
      IsCreatedChecked = false;
      IsTitleChecked = false;
      IsOwnerChecked = false;
      IsPathChecked = false;
      IsAliasChecked = false;
      IsSizeChecked = false;
      IsDefaultSortChecked = false;

      NotifyChecks();
    }
  }
}
