/*
 * Turns a WPF text box into a search and query entry field with a drop-down popup that lists
 * search history and preview results, all supplied by a SearchPanelManager. Each text change
 * restarts a delay timer, and its tick asks the manager for a preview. Return, or a click on the
 * start border, runs a search or a query according to SearchMode. OnApplyTemplate fetches the
 * named template parts and wires their mouse handlers, and the lists are bound to the manager once
 * both the manager and the lists exist. Arrow-key movement through the popup is tracked as virtual
 * focus in private flags and indexes, which ClearPanelNavigation resets.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
  /// <summary>
  /// OnApplyTemplate looks up each of these parts with GetTemplateChild and an as-cast, so a part
  /// that is missing or has a different type leaves its field null.
  /// </summary>
  [TemplatePart(Name = TemplateIdStartOperation, Type = typeof(Border))]
  [TemplatePart(Name = TemplateIdResetSearch, Type = typeof(Border))]
  [TemplatePart(Name = TemplateIdSearchNotSupported, Type = typeof(Border))]
  [TemplatePart(Name = TemplateIdQuerySwitchHint, Type = typeof(Border))]
  [TemplatePart(Name = TemplateIdAdvancedSearchSwitch, Type = typeof(Border))]
  [TemplatePart(Name = TemplateIdHistoryListBox, Type = typeof(ListBox))]
  [TemplatePart(Name = TemplateIdPreviewListBox, Type = typeof(ListBox))]
  [TemplatePart(Name = TemplateIdSearchPanelPopup, Type = typeof(Popup))]
  [TemplatePart(Name = TemplateIdPropertyPreviewPopup, Type = typeof(Popup))]
  public class SearchPanel : TextBox, INotifyPropertyChanged
  {
    #region Construtors
    static SearchPanel()
    {
      // Makes the theme style keyed to SearchPanel apply instead of the TextBox style it would
      // otherwise inherit.
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchPanel),
          new FrameworkPropertyMetadata(typeof(SearchPanel)));

      // Local tab navigation keeps TabIndex ordering scoped to this control's subtree, alongside
      // the explicit Tab handling in OnPreviewKeyDown.
      KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(SearchPanel), new FrameworkPropertyMetadata(KeyboardNavigationMode.Local));
    }

    public SearchPanel()
    {
      // The timer takes the delay value present at construction time; later changes reach it
      // through OnSearchPreviewTimeDelayChanged.
      _searchPreviewDelayTimer = new DispatcherTimer();
      _searchPreviewDelayTimer.Interval = SearchPreviewTimeDelay.TimeSpan;
      _searchPreviewDelayTimer.Tick += OnSearchPreviewDelayTimerTick;

      // External reset requests go to ResetSearch(false), which clears only when there is text and
      // the manager reports an active view.
      ResetSearchRequestedEvent.Subscribe(ResetSearchRequested, false);
    }

    #endregion

    #region Template Ids
    /// <summary>
    /// These strings must match the x:Name values in the control template; a mismatch just leaves
    /// the matching field null.
    /// </summary>
    private const string TemplateIdStartOperation = "PART_StartOperationBorder";
    private const string TemplateIdResetSearch = "PART_ResetSearchBorder";
    private const string TemplateIdSearchNotSupported = "PART_SearchNotSupportedWarningBorder";
    private const string TemplateIdQuerySwitchHint = "PART_QuerySwitchHintBorder";
    private const string TemplateIdAdvancedSearchSwitch = "PART_AdvancedSearchSwitchBorder";
    private const string TemplateIdHistoryListBox = "PART_HistoryListBox";
    private const string TemplateIdPreviewListBox = "PART_PreviewListBox";
    private const string TemplateIdSearchPanelPopup = "PART_SearchPanelPopup";
    private const string TemplateIdPropertyPreviewPopup = "PART_PropertyPreviewPopup";
    #endregion

    #region Priviate Members

    /// <summary>
    /// Debounces previews: OnTextChanged stops and restarts it on every change, so only a typing
    /// pause as long as the interval fires a tick. Example: keys typed 200 ms apart with the 500 ms
    /// default give a single preview, 500 ms after the last key.
    /// </summary>
    private DispatcherTimer _searchPreviewDelayTimer;

    private ListBox _historyListBox;
    private ListBox _previewListBox;

    private Border _startOperationBorder;
    private Border _resetSearchBorder;
    private Border _searchNotSupportedWarningBorder;
    private Border _querySwitchHintBorder;
    private Border _advancedSearchSwitchBorder;
    private Popup _popup;
    private Popup _propertyPreviewPopup;

    /// <summary>
    /// Set when a history or preview item is applied. OnMouseUp reads them to avoid reopening the
    /// popup during the same mouse-up, then clears them.
    /// </summary>
    private bool _isHistorySearchRunning;
    private bool _isPreviewSearchRunning;
    /// <summary>
    /// True while the Up/Down keys have moved virtual focus into the popup. Keyboard focus itself
    /// stays in the text box, and Return and Delete act on the virtual target.
    /// </summary>
    private bool _hasPanelFocus;
    private bool _isFocusWithinHistory;
    private bool _isFocusWithinPreview;
    /// <summary>
    /// Raised only for the duration of Popup_Closed, so SetSearchPanelState does nothing while the
    /// close is being processed.
    /// </summary>
    private bool _isPopupClosing;

    private ICommand _removeHistoryItemCommand;
    private ICommand _showPropertyPreviewCommand;
    private ICommand _hidePropertyPreviewCommand;

    /// <summary>
    /// CheckSwitchToQueryHint lowercases the text and matches these as plain substrings, so a word
    /// such as "returning" also counts because it contains "return".
    /// </summary>
    private string[] _queryKeywords = new string[]{"match", "return", "with", "unwind"};
    /// <summary>
    /// -1 means no item in that list holds virtual focus. Otherwise the value mirrors the list's
    /// SelectedIndex.
    /// </summary>
    private int _historyFocusIndex = -1;
    private int _previewFocusIndex = -1;
    #endregion

    #region Public Dependency Properties

    #region SearchManager
    public static DependencyProperty SearchManagerProperty = DependencyProperty.Register("SearchManager", typeof(SearchPanelManager), typeof(SearchPanel),
        new PropertyMetadata(null, OnSearchManagerChanged));
    public SearchPanelManager SearchManager
    {
      get
      {
        return (SearchPanelManager)GetValue(SearchManagerProperty);
      }
      set
      {
        SetValue(SearchManagerProperty, value);
      }
    }
    /// <summary>
    /// Runs InitializeLists even for a null manager; that method then returns without doing
    /// anything. The warning flag is refreshed only when a manager is present, so setting null
    /// keeps the previous warning state.
    /// </summary>
    private static void OnSearchManagerChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      SearchPanel searchPanel = o as SearchPanel;
      if (searchPanel != null)
      {
        searchPanel.InitializeLists();
        if (searchPanel.SearchManager != null)
        {
          searchPanel.ShowSearchNotSupportedWarning = !searchPanel.SearchManager.IsSearchSupported;
        }
      }
    }
    #endregion

    #region WatermarkText
    public static DependencyProperty WatermarkTextProperty = DependencyProperty.Register("WatermarkText", typeof(string), typeof(SearchPanel),
        new PropertyMetadata("Search"));
    public string WatermarkText
    {
      get
      {
        return (string)GetValue(WatermarkTextProperty);
      }
      set
      {
        SetValue(WatermarkTextProperty, value);
      }
    }
    #endregion

    #region WatermarkTextBrush
    public static DependencyProperty WatermarkTextBrushProperty = DependencyProperty.Register("WatermarkTextBrush", typeof(Brush), typeof(SearchPanel),
        new PropertyMetadata(Brushes.DarkGray));
    public Brush WatermarkTextBrush
    {
      get
      {
        return (Brush)GetValue(WatermarkTextBrushProperty);
      }
      set
      {
        SetValue(WatermarkTextBrushProperty, value);
      }
    }
    #endregion

    #region WatermarkTextPadding
    public static DependencyProperty WatermarkTextPaddingProperty = DependencyProperty.Register("WatermarkTextPadding", typeof(Thickness), typeof(SearchPanel),
        new PropertyMetadata(new Thickness(2, 2, 2, 2)));
    public Thickness WatermarkTextPadding
    {
      get
      {
        return (Thickness)GetValue(WatermarkTextPaddingProperty);
      }
      set
      {
        SetValue(WatermarkTextPaddingProperty, value);
      }
    }
    #endregion

    #region ShowWatermarkText
    /// <summary>
    /// Read-only for consumers and computed only by CheckWatermarkTextVisibility, which the
    /// template can bind to.
    /// </summary>
    private static readonly DependencyPropertyKey ShowWatermarkTextPropertyKey =
        DependencyProperty.RegisterReadOnly("ShowWatermarkText", typeof(bool), typeof(SearchPanel),
            new PropertyMetadata(true));

    public static readonly DependencyProperty ShowWatermarkTextProperty = ShowWatermarkTextPropertyKey.DependencyProperty;

    public bool ShowWatermarkText
    {
      get
      {
        return (bool)GetValue(ShowWatermarkTextProperty);
      }
      private set
      {
        SetValue(ShowWatermarkTextPropertyKey, value);
      }
    }
    #endregion

    #region SearchPreviewBehavior
    /// <summary>
    /// Only the On value starts the preview delay timer in OnTextChanged. Any other value disables
    /// typed previews entirely.
    /// </summary>
    public static DependencyProperty SearchPreviewBehaviorProperty = DependencyProperty.Register("SearchPreviewBehavior", typeof(SearchPreviewBehavior), typeof(SearchPanel),
        new PropertyMetadata(SearchPreviewBehavior.On));
    public SearchPreviewBehavior SearchPreviewBehavior
    {
      get
      {
        return (SearchPreviewBehavior)GetValue(SearchPreviewBehaviorProperty);
      }
      set
      {
        SetValue(SearchPreviewBehaviorProperty, value);
      }
    }
    #endregion

    #region SearchMode
    /// <summary>
    /// Two-way by default, so the panel's own assignments (AdvancedSearch from the switch, Search
    /// in OnApplyTemplate) write back to a bound source.
    /// </summary>
    public static DependencyProperty SearchModeProperty = DependencyProperty.Register("SearchMode", typeof(InvestigationSearchMode), typeof(SearchPanel),
        new FrameworkPropertyMetadata(InvestigationSearchMode.Search, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSearchModeChanged));
    public InvestigationSearchMode SearchMode
    {
      get
      {
        return (InvestigationSearchMode)GetValue(SearchModeProperty);
      }
      set
      {
        SetValue(SearchModeProperty, value);
      }
    }
    /// <summary>
    /// Every mode change, including one pushed through a binding, recomputes the mode flags, the
    /// list visibility and the feedback message.
    /// </summary>
    private static void OnSearchModeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      SearchPanel searchPanel = o as SearchPanel;
      if (searchPanel != null)
      {
        searchPanel.UpdateSearchMode();
      }
    }
    #endregion

    #region IsBusy
    public static DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(SearchPanel),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsBusyChanged));
    public bool IsBusy
    {
      get
      {
        return (bool)GetValue(IsBusyProperty);
      }
      set
      {
        SetValue(IsBusyProperty, value);
      }
    }
    /// <summary>
    /// The busy message takes precedence in CheckFeedback, so clearing IsBusy falls back to the
    /// preview, no-result or type-to-search message.
    /// </summary>
    private static void OnIsBusyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      var panel = o as SearchPanel;
      if (panel != null)
      {
        panel.CheckFeedback();
      }
    }
    #endregion

    #region IsInSearchMode
    /// <summary>
    /// IsInSearchMode, IsInAdvancedSearchMode and IsInQueryMode mirror SearchMode as booleans for
    /// template triggers. UpdateSearchMode sets all three together, and for the Search,
    /// AdvancedSearch and Query values exactly one is true.
    /// </summary>
    private static readonly DependencyPropertyKey IsInSearchModePropertyKey = DependencyProperty.RegisterReadOnly("IsInSearchMode", typeof(bool), typeof(SearchPanel),
        new PropertyMetadata(true));
    public static DependencyProperty IsInSearchModeProperty = IsInSearchModePropertyKey.DependencyProperty;
    public bool IsInSearchMode
    {
      get
      {
        return (bool)GetValue(IsInSearchModeProperty);
      }
      private set
      {
        SetValue(IsInSearchModePropertyKey, value);
      }
    }
    #endregion

    #region IsInQueryMode
    private static readonly DependencyPropertyKey IsInQueryModePropertyKey = DependencyProperty.RegisterReadOnly("IsInQueryMode", typeof(bool), typeof(SearchPanel),
        new PropertyMetadata(false));
    public static DependencyProperty IsInQueryModeProperty = IsInQueryModePropertyKey.DependencyProperty;
    public bool IsInQueryMode
    {
      get
      {
        return (bool)GetValue(IsInQueryModeProperty);
      }
      private set
      {
        SetValue(IsInQueryModePropertyKey, value);
      }
    }
    #endregion

    #region IsInAdvancedSearchMode
    public static readonly DependencyPropertyKey IsInAdvancedSearchModePropertyKey = DependencyProperty.RegisterReadOnly("IsInAdvancedSearchMode", typeof(bool), typeof(SearchPanel),
        new FrameworkPropertyMetadata(false));
    public static DependencyProperty IsInAdvancedSearchModeProperty = IsInAdvancedSearchModePropertyKey.DependencyProperty;
    public bool IsInAdvancedSearchMode
    {
      get
      {
        return (bool)GetValue(IsInAdvancedSearchModeProperty);
      }
      private set
      {
        SetValue(IsInAdvancedSearchModePropertyKey, value);
      }
    }
    #endregion

    #region IsInExtendedInputMode
    /// <summary>
    /// While true, the text box is disabled and the popup is forced closed. Several open and Return
    /// paths check it as well.
    /// </summary>
    public static DependencyProperty IsInExtendedInputModeProperty = DependencyProperty.Register("IsInExtendedInputMode", typeof(bool), typeof(SearchPanel),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsInExtendedInputModeChanged));
    public bool IsInExtendedInputMode
    {
      get
      {
        return (bool)GetValue(IsInExtendedInputModeProperty);
      }
      set
      {
        SetValue(IsInExtendedInputModeProperty, value);
      }
    }
    private static void OnIsInExtendedInputModeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      var searchPanel = o as SearchPanel;
      if (searchPanel != null)
      {
        // Entering extended input mode closes the popup. Leaving it does not reopen the popup;
        // that happens on the next focus or click.
        var val = (bool)e.NewValue;
        if (val)
          searchPanel.SetSearchPanelState(false);

        searchPanel.IsEnabled = !val;
        searchPanel.CheckWatermarkTextVisibility();
      }
    }
    #endregion

    #region ShowSwitchToQueryHint
    /// <summary>
    /// Computed by CheckSwitchToQueryHint from the query keywords. It is always false while already
    /// in Query mode.
    /// </summary>
    private static readonly DependencyPropertyKey ShowSwitchToQueryHintPropertyKey =
        DependencyProperty.RegisterReadOnly("ShowSwitchToQueryHint", typeof(bool), typeof(SearchPanel),
            new PropertyMetadata(false));

    public static readonly DependencyProperty ShowSwitchToQueryHintProperty = ShowSwitchToQueryHintPropertyKey.DependencyProperty;

    public bool ShowSwitchToQueryHint
    {
      get
      {
        return (bool)GetValue(ShowSwitchToQueryHintProperty);
      }
      private set
      {
        SetValue(ShowSwitchToQueryHintPropertyKey, value);
      }
    }
    #endregion

    #region ShowFeedBackPanel
    /// <summary>
    /// Computed by CheckFeedback together with UserMessage. The default true shows the
    /// type-to-search message before any check has run.
    /// </summary>
    private static readonly DependencyPropertyKey ShowFeedbackPanelPropertyKey =
        DependencyProperty.RegisterReadOnly("ShowFeedbackPanel", typeof(bool), typeof(SearchPanel),
            new PropertyMetadata(true));

    public static readonly DependencyProperty ShowFeedbackPanelProperty = ShowFeedbackPanelPropertyKey.DependencyProperty;

    public bool ShowFeedbackPanel
    {
      get
      {
        return (bool)GetValue(ShowFeedbackPanelProperty);
      }
      private set
      {
        SetValue(ShowFeedbackPanelPropertyKey, value);
      }
    }
    #endregion

    #region UserMessage
    public static DependencyProperty UserMessageProperty = DependencyProperty.Register("UserMessage", typeof(string), typeof(SearchPanel),
        new PropertyMetadata(Properties.Resources.SearchPanel_TypeToSearchMessage));

    public string UserMessage
    {
      get
      {
        return (string)GetValue(UserMessageProperty);
      }
      set
      {
        SetValue(UserMessageProperty, value);
      }
    }
    #endregion

    #region HasText
    /// <summary>
    /// Updated from Text in OnTextChanged and ResetSearch. It gates TriggerSearch, TriggerQuery,
    /// TriggerSearchPreview and the run-or-reset choice in TriggerOperation.
    /// </summary>
    private static readonly DependencyPropertyKey HasTextPropertyKey =
        DependencyProperty.RegisterReadOnly("HasText", typeof(bool), typeof(SearchPanel),
            new PropertyMetadata());

    public static readonly DependencyProperty HasTextProperty = HasTextPropertyKey.DependencyProperty;

    public bool HasText
    {
      get
      {
        return (bool)GetValue(HasTextProperty);
      }
      private set
      {
        SetValue(HasTextPropertyKey, value);
      }
    }
    #endregion

    #region HasFocus
    /// <summary>
    /// A settable mirror of real focus: OnGotFocus and OnLostFocus write it. Setting it true from a
    /// binding calls Focus(); setting it false does not move focus.
    /// </summary>
    public static DependencyProperty HasFocusProperty = DependencyProperty.Register("HasFocus", typeof(bool), typeof(SearchPanel),
        new FrameworkPropertyMetadata(false, OnHasFocusChanged));

    public bool HasFocus
    {
      get
      {
        return (bool)GetValue(HasFocusProperty);
      }
      set
      {
        SetValue(HasFocusProperty, value);
      }
    }
    private static void OnHasFocusChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      var searchPanel = o as SearchPanel;
      if (searchPanel != null && searchPanel.HasFocus)
        searchPanel.Focus();
    }
    #endregion

    #region SearchPreviewTimeDelay
    /// <summary>
    /// Default is 500 ms, the gap used between the last keystroke and the preview request.
    /// </summary>
    public static DependencyProperty SearchPreviewTimeDelayProperty = DependencyProperty.Register("SearchPreviewTimeDelay", typeof(Duration), typeof(SearchPanel),
        new FrameworkPropertyMetadata(new Duration(new TimeSpan(0, 0, 0, 0, 500)), OnSearchPreviewTimeDelayChanged));
    public Duration SearchPreviewTimeDelay
    {
      get
      {
        return (Duration)GetValue(SearchPreviewTimeDelayProperty);
      }
      set
      {
        SetValue(SearchPreviewTimeDelayProperty, value);
      }
    }
    /// <summary>
    /// Applies the new interval and stops the timer, so a preview that was pending is dropped until
    /// the next text change restarts it.
    /// </summary>
    private static void OnSearchPreviewTimeDelayChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      var searchPanel = o as SearchPanel;
      if (searchPanel != null && searchPanel._searchPreviewDelayTimer != null)
      {
        searchPanel._searchPreviewDelayTimer.Interval = ((Duration)e.NewValue).TimeSpan;
        searchPanel._searchPreviewDelayTimer.Stop();
      }
    }
    #endregion

    #region IsMouseOverStartOperation
    /// <summary>
    /// Set by UpdateVirtualMouseFocus through hit testing. It is reset to false after triggering an
    /// operation or changing popup state, so a hover highlight does not linger.
    /// </summary>
    private static readonly DependencyPropertyKey IsMouseOverStartOperationPropertyKey =
        DependencyProperty.RegisterReadOnly("IsMouseOverStartOperation", typeof(bool), typeof(SearchPanel),
            new PropertyMetadata(false));

    public static readonly DependencyProperty IsMouseOverStartOperationProperty = IsMouseOverStartOperationPropertyKey.DependencyProperty;

    public bool IsMouseOverStartOperation
    {
      get
      {
        return (bool)GetValue(IsMouseOverStartOperationProperty);
      }
      private set
      {
        SetValue(IsMouseOverStartOperationPropertyKey, value);
      }
    }
    #endregion

    #region IsMouseOverResetSearch
    private static readonly DependencyPropertyKey IsMouseOverResetSearchPropertyKey =
        DependencyProperty.RegisterReadOnly("IsMouseOverResetSearch", typeof(bool), typeof(SearchPanel),
            new PropertyMetadata(false));

    public static readonly DependencyProperty IsMouseOverResetSearchProperty = IsMouseOverResetSearchPropertyKey.DependencyProperty;

    public bool IsMouseOverResetSearch
    {
      get
      {
        return (bool)GetValue(IsMouseOverResetSearchProperty);
      }
      private set
      {
        SetValue(IsMouseOverResetSearchPropertyKey, value);
      }
    }
    #endregion

    #region QuerySwitchHintHasFocus
    /// <summary>
    /// Marks virtual keyboard focus on the query hint border for the template to highlight. Only
    /// UpdatePanelNavigation sets it true, and ClearPanelNavigation clears it.
    /// </summary>
    private static readonly DependencyPropertyKey QuerySwitchHintHasFocusPropertyKey =
        DependencyProperty.RegisterReadOnly("QuerySwitchHintHasFocus", typeof(bool), typeof(SearchPanel),
            new PropertyMetadata(false));

    public static readonly DependencyProperty QuerySwitchHintHasFocusProperty = QuerySwitchHintHasFocusPropertyKey.DependencyProperty;

    public bool QuerySwitchHintHasFocus
    {
      get
      {
        return (bool)GetValue(QuerySwitchHintHasFocusProperty);
      }
      private set
      {
        SetValue(QuerySwitchHintHasFocusPropertyKey, value);
      }
    }
    #endregion

    #region AdvancedSearchSwitchHasFocus
    private static readonly DependencyPropertyKey AdvancedSearchSwitchHasFocusPropertyKey =
        DependencyProperty.RegisterReadOnly("AdvancedSearchSwitchHasFocus", typeof(bool), typeof(SearchPanel),
            new PropertyMetadata(false));

    public static readonly DependencyProperty AdvancedSearchSwitchHasFocusProperty = AdvancedSearchSwitchHasFocusPropertyKey.DependencyProperty;

    public bool AdvancedSearchSwitchHasFocus
    {
      get
      {
        return (bool)GetValue(AdvancedSearchSwitchHasFocusProperty);
      }
      private set
      {
        SetValue(AdvancedSearchSwitchHasFocusPropertyKey, value);
      }
    }
    #endregion

    #region ShowSearchNotSupportedWarning
    /// <summary>
    /// Besides showing the warning, this adds the warning border as a Tab stop between the reset
    /// border and the start border in OnPreviewKeyDown.
    /// </summary>
    public static DependencyProperty ShowSearchNotSupportedWarningProperty = DependencyProperty.Register("ShowSearchNotSupportedWarning", typeof(bool), typeof(SearchPanel),
        new PropertyMetadata(false));
    public bool ShowSearchNotSupportedWarning
    {
      get
      {
        return (bool)GetValue(ShowSearchNotSupportedWarningProperty);
      }
      set
      {
        SetValue(ShowSearchNotSupportedWarningProperty, value);
      }
    }
    #endregion

    #endregion

    #region Private Methods

    private void OnSearchPreviewDelayTimerTick(object o, EventArgs e)
    {
      // Stopping first makes each countdown fire once. The mode is checked again at tick time
      // because it may have switched to Query after the timer started.
      _searchPreviewDelayTimer.Stop();
      if (this.SearchMode != InvestigationSearchMode.Query)
      {
        this.TriggerSearchPreview();
      }
    }

    private void ResetSearchRequested(EventArgs eventArgs)
    {
      this.ResetSearch(false);
    }

    private void TriggerSearchPreview()
    {
      // No preview is requested without a manager or for empty text. CheckFeedback clears stale
      // preview items once the text is erased.
      if (this.SearchManager != null && this.HasText)
      {
        this.SearchManager.StartSearchPreview();
      }
    }

    private void TriggerSearch()
    {
      if (this.SearchManager != null && this.HasText)
      {
        this.SearchManager.StartSearch();
      }
    }

    private void TriggerQuery()
    {
      if (this.SearchManager != null && this.HasText)
      {
        this.SearchManager.StartQuery(true);
      }
    }

    /// <summary>
    /// With text, closes the popup, dispatches on SearchMode, then moves keyboard focus away.
    /// Without text, it resets with ignoreText true, so manager state is cleared even though the
    /// box is already empty.
    /// </summary>
    private void TriggerOperation()
    {
      if (this.HasText)
      {
        this.SetSearchPanelState(false);

        switch (this.SearchMode)
        {
          case InvestigationSearchMode.Search:
          case InvestigationSearchMode.AdvancedSearch:
            this.TriggerSearch();
            break;
          case InvestigationSearchMode.Query:
            this.TriggerQuery();
            break;
          // Other modes start nothing, but the popup has already been closed and focus is still
          // cleared below.
          default:
            break;
        }
        this.ClearFocus();
      }
      else
      {
        this.ResetSearch(true);
      }

      // Clears hover highlights, because the click that got here may not be followed by a mouse
      // move that would recompute them.
      this.IsMouseOverResetSearch = false;
      this.IsMouseOverStartOperation = false;
    }

    /// <summary>
    /// Called from both OnSearchManagerChanged and OnApplyTemplate, so the lists get bound by
    /// whichever of the manager or the template arrives second.
    /// </summary>
    private void InitializeLists()
    {
      if (this.SearchManager != null && _historyListBox != null && _previewListBox != null)
      {
        _historyListBox.ItemsSource = this.SearchManager.HistoryView;
        _historyListBox.SelectionChanged += this.HistoryListBox_SelectionChanged;
        this.CheckHistoryState();

        _previewListBox.ItemsSource = this.SearchManager.SearchPreview;
        _previewListBox.SelectionChanged += this.PreviewListBox_SelectionChanged;
      }
    }

    private void HistoryListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Arrow-key navigation sets SelectedIndex, which raises SelectionChanged. Keyboard-driven
      // changes are ignored so browsing does not run a search; Return applies the item through
      // PerformPanelNavigation instead.
      if (System.Windows.Input.InputManager.Current.MostRecentInputDevice is KeyboardDevice)
        return;

      this.ApplyHistoryItem();
    }

    /// <summary>
    /// Loads the stored search or query definition into the manager, moves the caret to the end,
    /// and clears the selection. Clearing it re-enters the SelectionChanged handler, where
    /// SelectedItem is null, so nothing repeats. It then flags the run so OnMouseUp does not reopen
    /// the popup, and triggers the operation.
    /// </summary>
    private void ApplyHistoryItem()
    {
      var si = _historyListBox.SelectedItem as SearchHistoryItem;
      if (si != null)
      {
        this.SearchManager.SetCurrentCIMSearchOrQueryDef(si.SearchOrQueryDef);
        this.CaretIndex = this.Text.Length;
        _historyListBox.SelectedItem = null;
        _isHistorySearchRunning = true;
        TriggerOperation();
      }
    }

    private void PreviewListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (System.Windows.Input.InputManager.Current.MostRecentInputDevice is KeyboardDevice)
        return;

      ApplyPreviewItem();
    }

    /// <summary>
    /// Writing Caption into Text runs OnTextChanged, which updates HasText before TriggerOperation
    /// checks it. Clearing the selection re-enters the handler with a null item, which does
    /// nothing.
    /// </summary>
    private void ApplyPreviewItem()
    {
      var si = _previewListBox.SelectedItem as SearchPreviewItem;
      if (si != null)
      {
        this.Text = si.Caption;
        this.CaretIndex = this.Text.Length;
        _previewListBox.SelectedItem = null;
        _isPreviewSearchRunning = true;
        TriggerOperation();
      }
    }

    private void UpdateSearchMode()
    {
      if (_advancedSearchSwitchBorder != null)
        _advancedSearchSwitchBorder.Visibility = this.SearchMode != InvestigationSearchMode.Query ? Visibility.Visible : Visibility.Collapsed;
      this.IsInSearchMode = this.SearchMode == InvestigationSearchMode.Search;
      this.IsInAdvancedSearchMode = this.SearchMode == InvestigationSearchMode.AdvancedSearch;
      this.IsInQueryMode = this.SearchMode == InvestigationSearchMode.Query;

      if (_previewListBox != null)
        _previewListBox.Visibility = this.IsInQueryMode ? Visibility.Collapsed : Visibility.Visible;

      this.CheckHistoryState();
      this.CheckFeedback();
    }

    private void CheckWatermarkTextVisibility()
    {
      // Shown only when the box is empty. Outside Query mode the popup must also exist and be
      // closed; in Query mode emptiness alone decides. Example: empty text in Search mode with the
      // popup open gives false.
      this.ShowWatermarkText = !this.HasText && ((!this.IsInQueryMode && _popup != null && !_popup.IsOpen) || this.IsInQueryMode);
    }

    /// <summary>
    /// Resolves the feedback panel and message. Busy shows the busy message. Outside Query mode
    /// with a manager: preview items and text hide the panel; preview items without text clear the
    /// previews and ask to type; no previews give "no result" when there is text and "type to
    /// search" otherwise. Query mode hides the panel and blanks the message.
    /// </summary>
    private void CheckFeedback()
    {
      if (this.IsBusy)
      {
        this.ShowFeedbackPanel = true;
        this.UserMessage = Properties.Resources.SearchPanel_BusyMessage;
      }
      else
      {
        if (!this.IsInQueryMode)
        {
          if (this.SearchManager != null)
          {
            if (this.SearchManager.SearchPreview.Count > 0)
            {
              if (this.HasText)
              {
                this.ShowFeedbackPanel = false;
              }
              else
              {
                // Erasing the text discards previews from the earlier text, so the list does not
                // show results for text that is gone.
                this.SearchManager.SearchPreview.Clear();
                this.ShowFeedbackPanel = true;
                this.UserMessage = Properties.Resources.SearchPanel_TypeToSearchMessage;
              }
            }
            else
            {
              this.ShowFeedbackPanel = true;
              if (this.HasText && this.SearchMode != InvestigationSearchMode.Query)
                this.UserMessage = Properties.Resources.SearchPanel_NoResultMessage;
              else
                this.UserMessage = Properties.Resources.SearchPanel_TypeToSearchMessage;
            }
          }
          else
          {
            this.ShowFeedbackPanel = true;
            this.UserMessage = Properties.Resources.SearchPanel_TypeToSearchMessage;
          }
        }
        else
        {
          this.ShowFeedbackPanel = false;
          this.UserMessage = string.Empty;
        }
      }
    }

    private void CheckHistoryState()
    {
      if (_historyListBox != null && this.SearchManager != null)
      {
        // Collapses the history list when the history view has no entries, which also removes it
        // from arrow-key navigation because HasItems is checked there.
        _historyListBox.Visibility = !this.SearchManager.HistoryView.IsEmpty ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    private void CheckSwitchToQueryHint()
    {
      // Case-insensitive matching by lowercasing. Example: "MATCH (n) RETURN n" becomes "match (n)
      // return n", matches "match" on the first keyword, and shows the hint in Search mode.
      var text = this.Text.ToLower();
      var showHint = false;
      foreach (var keyword in _queryKeywords)
      {
        if (text.Contains(keyword))
        {
          showHint = true;
          break;
        }
      }

      this.ShowSwitchToQueryHint = this.SearchMode != InvestigationSearchMode.Query && showHint;
    }

    private void ClearFocus()
    {
      // Moves keyboard focus in the Last traversal direction. Once focus leaves the text box,
      // OnLostFocus closes the popup and clears HasFocus.
      this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Last));
    }

    /// <summary>
    /// Does nothing when there is no popup, when the popup is already in the requested state, or
    /// while Popup_Closed is running. In Query mode outside extended input, a request to open with
    /// empty history turns into a close, so an empty popup never appears. Opening resets virtual
    /// navigation; closing releases any mouse capture.
    /// </summary>
    private void SetSearchPanelState(bool isOpen)
    {
      if ((_popup != null) && (_popup.IsOpen != isOpen) && !_isPopupClosing)
      {
        if (isOpen)
        {
          if (!this.IsInExtendedInputMode && this.IsInQueryMode && this.SearchManager != null && this.SearchManager.HistoryView.IsEmpty)
            isOpen = false;
        }

        _popup.IsOpen = isOpen;

        this.CheckWatermarkTextVisibility();
        this.CheckHistoryState();

        if (isOpen)
          this.ClearPanelNavigation();
        else
          System.Windows.Input.Mouse.Capture(null);

        this.IsMouseOverResetSearch = false;
        this.IsMouseOverStartOperation = false;
      }
    }

    /// <summary>
    /// Moves virtual focus through the popup. Downward order is query hint, history items top to
    /// bottom, preview items, then the advanced switch; Up walks back and finally leaves the panel.
    /// Example: with a hidden hint, 2 history items and 1 preview, Down three times lands on the
    /// preview, and Up three times returns to the text box.
    /// </summary>
    private void UpdatePanelNavigation(bool isMovingUp)
    {
      if (isMovingUp)
      {
        if (_hasPanelFocus)
        {
          if (this.AdvancedSearchSwitchHasFocus)
          {
            if (_previewListBox != null && _previewListBox.HasItems)
            {
              this.AdvancedSearchSwitchHasFocus = false;
              // Up from the advanced switch enters the bottom of the nearest list above it: the
              // last preview if there is one, otherwise the last history item.
              _previewListBox.SelectedIndex = _previewListBox.Items.Count - 1;
              _isFocusWithinPreview = true;
              _previewFocusIndex = _previewListBox.Items.Count - 1;
            }
            else if (_historyListBox != null && _historyListBox.HasItems)
            {
              this.AdvancedSearchSwitchHasFocus = false;
              _historyListBox.SelectedIndex = _historyListBox.Items.Count - 1;
              _isFocusWithinHistory = true;
              _historyFocusIndex = _historyListBox.Items.Count - 1;
            }
            else if (_querySwitchHintBorder.Visibility == Visibility.Visible)
            {
              this.AdvancedSearchSwitchHasFocus = false;
              this.QuerySwitchHintHasFocus = true;
            }
            else
            {
              // With nothing above the switch, virtual focus returns to the text box.
              _hasPanelFocus = false;
              ClearPanelNavigation();
            }
          }
          else if (_isFocusWithinHistory)
          {
            // Within history, Up steps toward index 0. Leaving index 0 deselects the list and
            // moves to the hint if it is visible, or else back to the text box.
            if (_historyFocusIndex > 0)
            {
              _historyFocusIndex--;
              _historyListBox.SelectedIndex = _historyFocusIndex;
            }
            else
            {
              _isFocusWithinHistory = false;
              _historyFocusIndex = -1;
              _historyListBox.SelectedItem = null;
              if (_querySwitchHintBorder.Visibility == Visibility.Visible)
              {
                this.QuerySwitchHintHasFocus = true;
              }
              else
              {
                _hasPanelFocus = false;
              }
            }
          }
          else if (_isFocusWithinPreview)
          {
            if (_previewFocusIndex > 0)
            {
              _previewFocusIndex--;
              _previewListBox.SelectedIndex = _previewFocusIndex;
            }
            else
            {
              // Leaving the top preview item enters the bottom of history, which sits above the
              // previews in the downward order.
              _isFocusWithinPreview = false;
              _previewFocusIndex = -1;
              _previewListBox.SelectedItem = null;
              if (_historyListBox != null && _historyListBox.HasItems)
              {
                _historyListBox.SelectedIndex = _historyListBox.Items.Count - 1;
                _isFocusWithinHistory = true;
                _historyFocusIndex = _historyListBox.Items.Count - 1;
              }
              else if (_querySwitchHintBorder.Visibility == Visibility.Visible)
              {
                this.QuerySwitchHintHasFocus = true;
              }
              else
              {
                _hasPanelFocus = false;
              }
            }
          }
          else if (this.QuerySwitchHintHasFocus)
          {
            _hasPanelFocus = false;
            ClearPanelNavigation();
          }
        }
      }
      else
      {
        // The first Down picks the topmost available target. _hasPanelFocus becomes true even when
        // no target exists, so Return still goes through PerformPanelNavigation, which then just
        // resets.
        if (!_hasPanelFocus)
        {
          if (_querySwitchHintBorder.Visibility == Visibility.Visible)
          {
            this.QuerySwitchHintHasFocus = true;
          }
          else if (_historyListBox != null && _historyListBox.HasItems)
          {
            _historyListBox.SelectedIndex = 0;
            _isFocusWithinHistory = true;
            _historyFocusIndex = 0;
          }
          else if (_previewListBox != null && _previewListBox.HasItems)
          {
            _previewListBox.SelectedIndex = 0;
            _isFocusWithinPreview = true;
            _previewFocusIndex = 0;
          }
          else if (_advancedSearchSwitchBorder.Visibility == Visibility.Visible)
          {
            this.AdvancedSearchSwitchHasFocus = true;
          }
          _hasPanelFocus = true;
        }
        else
        {
          // Down from the hint goes to the first history item, then the first preview, then the
          // advanced switch, whichever exists first. With none, the hint keeps focus.
          if (this.QuerySwitchHintHasFocus)
          {
            if (_historyListBox != null && _historyListBox.HasItems)
            {
              this.QuerySwitchHintHasFocus = false;
              _historyListBox.SelectedIndex = 0;
              _isFocusWithinHistory = true;
              _historyFocusIndex = 0;
            }
            else if (_previewListBox != null && _previewListBox.HasItems)
            {
              this.QuerySwitchHintHasFocus = false;
              _previewListBox.SelectedIndex = 0;
              _isFocusWithinPreview = true;
              _previewFocusIndex = 0;
            }
            else if (_advancedSearchSwitchBorder.Visibility == Visibility.Visible)
            {
              this.QuerySwitchHintHasFocus = false;
              this.AdvancedSearchSwitchHasFocus = true;
            }
          }
          else if (_isFocusWithinHistory)
          {
            // Steps down through history. Past the last item it goes to the first preview or to
            // the advanced switch. Example: with 3 items, index 2 is the last, so the next Down
            // leaves the list.
            if (_historyFocusIndex < _historyListBox.Items.Count - 1)
            {
              _historyFocusIndex++;
              _historyListBox.SelectedIndex = _historyFocusIndex;
            }
            else
            {
              _isFocusWithinHistory = false;
              _historyFocusIndex = -1;
              _historyListBox.SelectedItem = null;
              if (_previewListBox != null && _previewListBox.HasItems)
              {
                _previewListBox.SelectedIndex = 0;
                _isFocusWithinPreview = true;
                _previewFocusIndex = 0;
              }
              else if (_advancedSearchSwitchBorder.Visibility == Visibility.Visible)
              {
                this.AdvancedSearchSwitchHasFocus = true;
              }
            }
          }
          else if (_isFocusWithinPreview)
          {
            // Past the last preview item, focus goes to the advanced switch if visible. Down on
            // the switch matches no branch here, so the switch is the bottom stop.
            if (_previewFocusIndex < _previewListBox.Items.Count - 1)
            {
              _previewFocusIndex++;
              _previewListBox.SelectedIndex = _previewFocusIndex;
            }
            else
            {
              _isFocusWithinPreview = false;
              _previewFocusIndex = -1;
              _previewListBox.SelectedItem = null;
              if (_advancedSearchSwitchBorder.Visibility == Visibility.Visible)
              {
                this.AdvancedSearchSwitchHasFocus = true;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Return while the popup holds virtual focus acts on the focused target: it applies a history
    /// or preview item, switches to Query mode, or switches to advanced search. Navigation state is
    /// always reset afterwards.
    /// </summary>
    private void PerformPanelNavigation()
    {
      if (_isFocusWithinHistory)
      {
        this.ApplyHistoryItem();
      }
      else if (_isFocusWithinPreview)
      {
        this.ApplyPreviewItem();
      }
      else if (this.QuerySwitchHintHasFocus)
      {
        if (this.SearchManager != null)
          this.SearchManager.SetSearchMode(InvestigationSearchMode.Query, false);
        this.CheckSwitchToQueryHint();
      }
      else if (this.AdvancedSearchSwitchHasFocus)
      {
        // Runs a search in the current mode before switching to AdvancedSearch, the same order as
        // AdvancedSearchSwitchBorder_MouseUp.
        this.TriggerSearch();
        this.SearchMode = InvestigationSearchMode.AdvancedSearch;
        this.SetSearchPanelState(false);
      }
      ClearPanelNavigation();
    }

    /// <summary>
    /// Returns every navigation flag and index to the resting state. Selection is reset only on
    /// lists that have items, and because the lists ignore keyboard-sourced selection changes, this
    /// does not apply anything.
    /// </summary>
    private void ClearPanelNavigation()
    {
      _hasPanelFocus = false;
      _isFocusWithinHistory = false;
      _historyFocusIndex = -1;
      _isFocusWithinPreview = false;
      _previewFocusIndex = -1;
      this.QuerySwitchHintHasFocus = false;
      this.AdvancedSearchSwitchHasFocus = false;
      if (_historyListBox != null && _historyListBox.HasItems)
      {
        _historyListBox.SelectedIndex = -1;
      }
      if (_previewListBox != null && _previewListBox.HasItems)
      {
        _previewListBox.SelectedIndex = -1;
      }
    }

    /// <summary>
    /// Hit tests the start and reset borders at the current pointer position; a non-null result
    /// means the pointer is over a hit-testable part of that border. Called on mouse-up and on
    /// every mouse move over the popup.
    /// </summary>
    private void UpdateVirtualMouseFocus()
    {
      this.IsMouseOverStartOperation = VisualTreeHelper.HitTest(_startOperationBorder, Mouse.GetPosition(_startOperationBorder)) != null;
      this.IsMouseOverResetSearch = VisualTreeHelper.HitTest(_resetSearchBorder, Mouse.GetPosition(_resetSearchBorder)) != null;
    }
    #endregion

    #region Commands
    /// <summary>
    /// Created on first access and cached, so bindings receive the same instance each time. The
    /// parameter must be a SearchHistoryItem; anything else, or a missing manager, is ignored.
    /// </summary>
    public ICommand RemoveHistoryItemCommand
    {
      get
      {
        if (_removeHistoryItemCommand == null)
        {
          _removeHistoryItemCommand = new RelayCommand((hi) =>
          {
            var sh = hi as SearchHistoryItem;
            if (sh != null && this.SearchManager != null)
              this.SearchManager.RemoveHistoryItem(sh);
          },
          () =>
          {
            return true;
          }, refreshOnUIThread: true);
        }
        return _removeHistoryItemCommand;
      }
    }

    /// <summary>
    /// Expects the ListBoxItem as its parameter. Closing an open preview before repositioning makes
    /// it reopen at the new item with that item's DataContext.
    /// </summary>
    public ICommand ShowPropertyPreviewCommand
    {
      get
      {
        if (_showPropertyPreviewCommand == null)
        {
          _showPropertyPreviewCommand = new RelayCommand((li) =>
          {
            var item = li as System.Windows.Controls.ListBoxItem;
            if ((item != null) && (_propertyPreviewPopup != null))
            {
              if (_propertyPreviewPopup.IsOpen)
              {
                _propertyPreviewPopup.IsOpen = false;
              }
              _propertyPreviewPopup.DataContext = item.DataContext;
              _propertyPreviewPopup.PlacementTarget = item;
              _propertyPreviewPopup.IsOpen = true;
            }
          },
          () =>
          {
            return true;
          }, refreshOnUIThread: true);
        }
        return _showPropertyPreviewCommand;
      }
    }

    public ICommand HidePropertyPreviewCommand
    {
      get
      {
        if (_hidePropertyPreviewCommand == null)
        {
          _hidePropertyPreviewCommand = new RelayCommand(() =>
          {
            // Closes the preview only when the pointer is not over its content, so moving from the
            // list item into the preview keeps it open.
            if ((_propertyPreviewPopup != null) && (VisualTreeHelper.HitTest(_propertyPreviewPopup.Child, Mouse.GetPosition(_propertyPreviewPopup.Child)) == null))
            {
              _propertyPreviewPopup.IsOpen = false;
            }
          },
          () =>
          {
            return true;
          }, refreshOnUIThread: true);
        }
        return _hidePropertyPreviewCommand;
      }
    }
    #endregion

    #region Overrides

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
      base.OnTextChanged(e);

      // In Query mode, outside extended input, typing keeps the popup open exactly while there is
      // history to show.
      if (!this.IsInExtendedInputMode && this.IsInQueryMode && this.SearchManager != null)
        SetSearchPanelState(!SearchManager.HistoryView.IsEmpty);

      // HasText must be current before the checks below and before any tick, since all of them
      // read it.
      this.HasText = this.Text.Length > 0;

      if (this.SearchPreviewBehavior == SearchPreviewBehavior.On && this.SearchMode != InvestigationSearchMode.Query)
      {
        // Stop followed by Start restarts the countdown from zero, which gives the debounce.
        _searchPreviewDelayTimer.Stop();
        _searchPreviewDelayTimer.Start();
      }

      this.CheckWatermarkTextVisibility();
      this.CheckSwitchToQueryHint();
      this.CheckFeedback();
      this.CheckHistoryState();
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // Handlers are attached to whichever parts the template supplies. The history list starts
      // collapsed until CheckHistoryState sees entries.
      _startOperationBorder = GetTemplateChild(TemplateIdStartOperation) as Border;
      if (_startOperationBorder != null)
      {
        _startOperationBorder.MouseUp += this.StartOperationBorder_MouseUp;
      }

      _resetSearchBorder = GetTemplateChild(TemplateIdResetSearch) as Border;
      if (_resetSearchBorder != null)
      {
        _resetSearchBorder.MouseUp += this.ResetSearchBorder_MouseUp;
      }

      _searchNotSupportedWarningBorder = GetTemplateChild(TemplateIdSearchNotSupported) as Border;

      _querySwitchHintBorder = GetTemplateChild(TemplateIdQuerySwitchHint) as Border;
      if (_querySwitchHintBorder != null)
      {
        _querySwitchHintBorder.MouseUp += this.QuerySwitchBorder_MouseUp;
      }

      _advancedSearchSwitchBorder = GetTemplateChild(TemplateIdAdvancedSearchSwitch) as Border;
      if (_advancedSearchSwitchBorder != null)
      {
        _advancedSearchSwitchBorder.MouseUp += this.AdvancedSearchSwitchBorder_MouseUp;
      }

      _historyListBox = GetTemplateChild(TemplateIdHistoryListBox) as ListBox;
      if (_historyListBox != null)
      {
        _historyListBox.Visibility = Visibility.Collapsed;
      }

      _previewListBox = GetTemplateChild(TemplateIdPreviewListBox) as ListBox;

      _popup = GetTemplateChild(TemplateIdSearchPanelPopup) as Popup;
      if (_popup != null)
      {
        _popup.MouseMove += this.Popup_MouseMove;
        _popup.Closed += this.Popup_Closed;
      }

      _propertyPreviewPopup = GetTemplateChild(TemplateIdPropertyPreviewPopup) as Popup;

      // Each template application forces Search mode, which the two-way default pushes back to a
      // bound source.
      this.SearchMode = InvestigationSearchMode.Search;
      InitializeLists();
      // Called explicitly because when SearchMode was already Search, the assignment above raises
      // no change callback.
      UpdateSearchMode();
      CheckFeedback();
    }

    /// <summary>
    /// Runs a custom Tab cycle: text box, reset border (only with text), warning border (only when
    /// shown), start border, then out of the control; Shift+Tab runs it in reverse and reopens the
    /// popup on returning to the text box. Example: with text and no warning, Tab goes text box,
    /// reset, start, next element. It also routes Return, Delete, Escape and Up/Down.
    /// </summary>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      var shift = (Keyboard.Modifiers & ModifierKeys.Shift) > 0;

      if (e.Key == Key.Tab)
      {
        var isHandled = true;
        if (!this.IsInExtendedInputMode && this.IsFocused)
        {
          if (!shift)
          {
            ClearPanelNavigation();
            // Moving to a border drops virtual popup focus first, so a later Return acts on the
            // border rather than on a list item.
            if (this.HasText)
              _resetSearchBorder.Focus();
            else if (this.ShowSearchNotSupportedWarning && _searchNotSupportedWarningBorder != null)
              _searchNotSupportedWarningBorder.Focus();
            else
              _startOperationBorder.Focus();
          }
          else
          {
            SetSearchPanelState(false);
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
          }
        }
        else if (_resetSearchBorder.IsFocused)
        {
          if (!shift)
          {
            if (this.ShowSearchNotSupportedWarning && _searchNotSupportedWarningBorder != null)
              _searchNotSupportedWarningBorder.Focus();
            else
              _startOperationBorder.Focus();
          }
          else
          {
            SetSearchPanelState(true);
            this.Focus();
          }
        }
        else if (_searchNotSupportedWarningBorder != null && _searchNotSupportedWarningBorder.IsFocused)
        {
          if (!shift)
          {
            _startOperationBorder.Focus();
          }
          else
          {
            if (this.HasText)
              _resetSearchBorder.Focus();
            else
            {
              SetSearchPanelState(true);
              this.Focus();
            }
          }
        }
        else if (_startOperationBorder.IsFocused)
        {
          if (!shift)
          {
            // Leaving forward is the only Tab left unhandled, after the popup closes and focus
            // moves to the next element.
            isHandled = false;
            SetSearchPanelState(false);
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
          }
          else
          {
            if (this.ShowSearchNotSupportedWarning && _searchNotSupportedWarningBorder != null)
              _searchNotSupportedWarningBorder.Focus();
            else if (this.HasText)
              _resetSearchBorder.Focus();
            else
            {
              SetSearchPanelState(true);
              this.Focus();
            }
          }
        }
        e.Handled = isHandled;
      }
      else if (e.Key == Key.Delete && _isFocusWithinHistory && this.SearchManager != null)
      {
        this.SearchManager.RemoveHistoryItem(_historyListBox.SelectedItem as SearchHistoryItem);
        CheckHistoryState();
        ClearPanelNavigation();
        e.Handled = true;
      }
      else if (shift && e.Key == Key.Return && this.IsInExtendedInputMode && !_hasPanelFocus)
      {
        this.TriggerOperation();
        e.Handled = true;
      }
      else if ((e.Key == Key.Return) && !_hasPanelFocus && this.IsFocused)
      {
        this.TriggerOperation();
        e.Handled = true;
      }
      else if ((e.Key == Key.Return) && !_hasPanelFocus && !this.IsFocused)
      {
        // Return on a focused border acts like clicking it: reset clears the text, and start runs
        // the operation.
        if (_resetSearchBorder != null && _resetSearchBorder.IsFocused)
        {
          this.ResetSearch(false);
        }

        if (_startOperationBorder != null && _startOperationBorder.IsFocused)
        {
          this.TriggerOperation();
        }

        e.Handled = true;
      }
      else if ((e.Key == Key.Return) && _hasPanelFocus)
      {
        PerformPanelNavigation();
        e.Handled = true;
      }
      else if (this.IsFocused && !_hasPanelFocus && e.Key == Key.Escape)
      {
        // Clearing Text runs OnTextChanged, which refreshes the watermark, hint and feedback
        // before focus leaves and the popup closes.
        this.Text = string.Empty;
        ClearFocus();
        SetSearchPanelState(false);
        e.Handled = true;
      }
      else if (_popup != null && _popup.IsOpen && (e.Key == Key.Up || e.Key == Key.Down) && this.IsFocused)
      {
        this.UpdatePanelNavigation(e.Key == Key.Up);
        e.Handled = true;
      }
      else if (!this.IsFocused && !_hasPanelFocus)
      {
        e.Handled = true;
      }

      base.OnPreviewKeyDown(e);
    }

    protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
    {
      base.OnMouseDoubleClick(e);

      // on double click, select all the content
      if (!string.IsNullOrWhiteSpace(this.Text))
      {
        this.SelectAll();
      }
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      base.OnMouseUp(e);

      // Hover state is recomputed first, because a click on the start or reset border must not
      // also reopen the popup.
      UpdateVirtualMouseFocus();
      if (!this.IsMouseOverStartOperation && !this.IsMouseOverResetSearch && !_isHistorySearchRunning && !_isPreviewSearchRunning)
      {
        SetSearchPanelState(true);
      }

      // A click on an already selected item raises no SelectionChanged, so it is applied here.
      // After a new selection, ApplyHistoryItem has already cleared IsSelected, which prevents a
      // second run in the same mouse-up.
      var ht = VisualTreeHelper.HitTest(_historyListBox, Mouse.GetPosition(_historyListBox));
      if (ht != null)
      {
        var item = Utilities.VisualLogicalTreeHelper.FindVisualParent<ListBoxItem>(ht.VisualHit);
        if (item != null && item.IsSelected)
        {
          this.ApplyHistoryItem();
        }
        e.Handled = true;
      }

      var hp = VisualTreeHelper.HitTest(_previewListBox, Mouse.GetPosition(_previewListBox));
      if (hp != null)
      {
        var item = Utilities.VisualLogicalTreeHelper.FindVisualParent<ListBoxItem>(hp.VisualHit);
        if (item != null && item.IsSelected)
        {
          this.ApplyPreviewItem();
        }
        e.Handled = true;
      }

      // These flags last only for this single mouse-up.
      _isHistorySearchRunning = false;
      _isPreviewSearchRunning = false;
    }

    protected override void OnGotFocus(RoutedEventArgs e)
    {
      // Opens the popup in Search and AdvancedSearch modes, and in Query mode only when history
      // exists outside extended input. Opening is deferred to ContextIdle so it happens after
      // focus handling has finished.
      if (this.IsInSearchMode || this.IsInAdvancedSearchMode || ((this.IsInQueryMode && !this.IsInExtendedInputMode) && this.SearchManager != null && !this.SearchManager.HistoryView.IsEmpty))
      {
        this.Dispatcher.InvokeAsync(() =>
        {
          this.SetSearchPanelState(true);
        },
        DispatcherPriority.ContextIdle);
      }

      this.CaretIndex = this.Text.Length;
      this.HasFocus = true;
      base.OnGotFocus(e);
    }

    protected override void OnLostFocus(RoutedEventArgs e)
    {
      // Any focus loss closes the popup, including the moves to the inner borders made by Tab
      // handling.
      SetSearchPanelState(false);
      this.HasFocus = false;
      base.OnLostFocus(e);
    }
    #endregion

    #region Event Listeners

    private void StartOperationBorder_MouseUp(object sender, MouseButtonEventArgs e)
    {
      this.TriggerOperation();
      e.Handled = true;
    }

    private void ResetSearchBorder_MouseUp(object sender, MouseButtonEventArgs e)
    {
      this.ResetSearch(false);
      e.Handled = true;
    }

    private void QuerySwitchBorder_MouseUp(object sender, MouseButtonEventArgs e)
    {
      if (this.SearchManager != null)
      {
        // The mouse path passes true as the second argument. The hint is rechecked afterwards, and
        // it hides once SearchMode has become Query.
        this.SearchManager.SetSearchMode(InvestigationSearchMode.Query, true);
      }
      e.Handled = true;
      CheckSwitchToQueryHint();
    }

    /// <summary>
    /// Runs a search in the current mode, switches SearchMode, which updates the flags through
    /// UpdateSearchMode, then closes the popup.
    /// </summary>
    private void AdvancedSearchSwitchBorder_MouseUp(object sender, MouseButtonEventArgs e)
    {
      this.TriggerSearch();
      this.SearchMode = InvestigationSearchMode.AdvancedSearch;
      this.SetSearchPanelState(false);
      e.Handled = true;
    }

    /// <summary>
    /// Recomputes the watermark for closes that do not go through SetSearchPanelState. The flag
    /// keeps SetSearchPanelState inert for the duration of the handler.
    /// </summary>
    private void Popup_Closed(object sender, EventArgs e)
    {
      _isPopupClosing = true;
      this.CheckWatermarkTextVisibility();
      _isPopupClosing = false;
    }

    private void Popup_MouseMove(object sender, MouseEventArgs e)
    {
      this.UpdateVirtualMouseFocus();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Does nothing without a manager or when the manager reports an inactive view. With ignoreText
    /// true it also resets when the box is already empty.
    /// </summary>
    public void ResetSearch(bool ignoreText)
    {
      if (this.SearchManager == null || !this.SearchManager.IsActiveView)
      {
        return;
      }

      if (this.HasText || ignoreText)
      {
        // Both branches clear the text. Only the Query branch also moves the caret to the end.
        if (this.SearchMode == InvestigationSearchMode.Query)
        {
          this.Text = string.Empty;
          this.CaretIndex = this.Text.Length;
        }
        else
        {
          this.Text = string.Empty;
        }

        // Assigned explicitly because clearing an already empty box raises no TextChanged, so
        // OnTextChanged would not update HasText in the ignoreText case.
        this.HasText = this.Text.Length > 0;
        this.SearchManager?.ResetSearch();
        this.SetSearchPanelState(false);
        this.ClearFocus();
      }
    }

    #endregion

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises PropertyChanged with the given name, or does nothing when no handler is subscribed.
    /// </summary>
    private void NotifyPropertyChanged(String propertyName)
    {
      if (PropertyChanged == null)
        return;
      PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
  }
}
