using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
    /// <summary>
    /// ArcGIS base search control for entities
    /// </summary>
    [TemplatePart(Name = TemplateIdResetSearch, Type = typeof(Border))]
    [TemplatePart(Name = TemplateIdSearchNotSupported, Type = typeof(Border))]
    [TemplatePart(Name = TemplateIdSwitchNumericHint, Type = typeof(Border))]
    [TemplatePart(Name = TemplateIdTypeFilterTagControl, Type = typeof(TypeFilterTagControl))]
    [TemplatePart(Name = TemplateIdEntityTypesList, Type = typeof(ItemsControl))]
    [TemplatePart(Name = TemplateIdSearchResultListBox, Type = typeof(ListBox))]
    [TemplatePart(Name = TemplateIdSearchResultPopup, Type = typeof(Popup))]
    [TemplatePart(Name = TemplateIdExtendedPopup, Type = typeof(Border))]
    public class EntitySearchControl : TextBox, INotifyPropertyChanged
    {
        private const string TemplateIdResetSearch = "PART_ResetSearchBorder";
        private const string TemplateIdSearchNotSupported = "PART_SearchNotSupportedWarningBorder";
        private const string TemplateIdSwitchNumericHint = "PART_SwitchNumericHintBorder";
        private const string TemplateIdTypeFilterTagControl = "PART_TypeFilterTagControl";
        private const string TemplateIdEntityTypesList = "PART_EntityTypesList";
        private const string TemplateIdSearchResultListBox = "PART_SearchResultListBox";
        private const string TemplateIdSearchResultPopup = "PART_SearchResultPopup";
        private const string TemplateIdExtendedPopup = "PART_ExtendedPopupContentBorder";

        private DispatcherTimer _searchDelayTimer;
        private TypeFilterTagControl _typeFilterTagControl;
        private ItemsControl _entityTypesList;
        private ListBox _searchResultListBox;
        private Border _resetSearchBorder;
        private Border _searchNotSupportedWarningBorder;
        private Border _switchNumericHintBorder;
        private Popup _popup;
        private DataGrid _parentDataGrid;
        private bool _isPopupClosing;
        private bool _isPreselecting;

        private bool _hasPanelFocus = false;
        private bool _isFocusWithinResults = false;
        private bool _isFocusWithinAdditionalElements = false;
        private int _resultsFocusIndex = -1;
        private int _additionalElementsIndex = -1;

        private List<UIElement> _additionalElements = new List<UIElement>();

        public event Action SearchPopupClosed;

        #region commands

        private System.Windows.Input.ICommand _createNewEntityCommand;
        private System.Windows.Input.ICommand _addToEntityFiltersCommand;

        /// <summary>
        /// icommand for new entity creation when no latin search is selected and handle entity types
        /// </summary>
        public System.Windows.Input.ICommand CreateNewEntityCommand
        {
            get
            {
                if (_createNewEntityCommand == null)
                {
                    // The async lambda catches exceptions from the awaited creation, so they are
                    // traced instead of escaping. The panel closes only after creation succeeds.
                    _createNewEntityCommand = new RelayCommand(async et =>
                    {
                        try
                        {
                            var entityType = et as TypeFilterInfoModel;
                            if (entityType != null)
                            {
                                await SearchManager.CreateEntityResultItemFromTypeFilter(entityType);

                                this.SetSearchPanelState(false);
                            }
                        }
                        catch (Exception exception)
                        {
                            System.Diagnostics.Trace.WriteLine(String.Format("EntitySearchControl - {0}", exception.Message));
                        }
                    }, () => true);
                }
                return _createNewEntityCommand;
            }
        }

        /// <summary>
        /// icommand for add to entity filters when latin search is selected and handle entity types
        /// </summary>
        public System.Windows.Input.ICommand AddToEntityFiltersCommand
        {
            get
            {
                if (_addToEntityFiltersCommand == null)
                {
                    // This command only ever sets IsSelected to true and never clears a filter.
                    // The cast selects the RelayCommand overload that takes a parameter.
                    _addToEntityFiltersCommand = new RelayCommand((Action<object>)(et =>
                    {
                        var entityType = et as TypeFilterInfoModel;
                        if (entityType != null)
                        {
                            entityType.IsSelected = true;
                        }
                    }), () => true);
                }
                return _addToEntityFiltersCommand;
            }
        }
        #endregion

        #region dependency properties

        /// <summary>
        /// <para>Flag to set if the TextBox.Text contents should be automatically overwritten when a search result item is selected.</para>
        /// <para>Default is false, else the text string from the search result item is applied.</para>
        /// </summary>
        public bool AutoCompleteTextBoxOnSelection
        {
            get { return (bool)this.GetValue(AutoCompleteTextBoxOnSelectionProperty); }
            set { this.SetValue(AutoCompleteTextBoxOnSelectionProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="AutoCompleteTextBoxOnSelection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoCompleteTextBoxOnSelectionProperty =
            DependencyProperty.Register("AutoCompleteTextBoxOnSelection", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata(false));

        /// <summary>
        /// <para>String that is displayed when the control is empty. Use Value Converter for localization.</para>
        /// </summary>
        public string WatermarkText
        {
            get { return (string)this.GetValue(WatermarkTextProperty); }
            set { this.SetValue(WatermarkTextProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="WatermarkText"/> dependency property.
        /// </summary>
        public static DependencyProperty WatermarkTextProperty = DependencyProperty.Register("WatermarkText", typeof(string), typeof(EntitySearchControl),
                new PropertyMetadata(@""));

        /// <summary>
        /// <para>The foreground color to use for the watermark text.</para>
        /// </summary>
        public Brush WatermarkTextBrush
        {
            get { return (Brush)this.GetValue(WatermarkTextBrushProperty); }
            set { this.SetValue(WatermarkTextBrushProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="WatermarkTextBrush"/> dependency property.
        /// </summary>
        public static DependencyProperty WatermarkTextBrushProperty = DependencyProperty.Register("WatermarkTextBrush", typeof(Brush), typeof(EntitySearchControl),
                new PropertyMetadata(Brushes.DarkGray));

        /// <summary>
        /// <para>Padding for the watermark text.</para>
        /// </summary>
        public Thickness WatermarkTextPadding
        {
            get { return (Thickness)this.GetValue(WatermarkTextPaddingProperty); }
            set { this.SetValue(WatermarkTextPaddingProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="WatermarkTextPadding"/> dependency property.
        /// </summary>
        public static DependencyProperty WatermarkTextPaddingProperty = DependencyProperty.Register("WatermarkTextPadding", typeof(Thickness), typeof(EntitySearchControl),
                new PropertyMetadata(new Thickness(2, 2, 2, 2)));
        private static DependencyPropertyKey ShowWatermarkTextPropertyKey =
            DependencyProperty.RegisterReadOnly("ShowWatermarkText", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata(true));
        /// <summary>
        /// <para>Watermark flag.</para>
        /// </summary>
        /// <returns>
        /// If the value of the property is true, control layout draws the watermark text else not.
        /// <para>This property returns a read only value and cannot be set.</para>
        /// </returns>
        public bool ShowWatermarkText
        {
            get { return (bool)this.GetValue(ShowWatermarkTextProperty); }
            private set { this.SetValue(ShowWatermarkTextPropertyKey, value); }
        }
        public static DependencyProperty ShowWatermarkTextProperty = ShowWatermarkTextPropertyKey.DependencyProperty;

        /// <summary>
        /// <para>Enables automatically calling PerformEntitySearch after the search text is changed.</para>
        /// <para>Search text changes are delayed by the value of <see cref="SearchTimeDelayProperty"/></para>
        /// <para>Default is On</para>
        /// </summary>
        public AutoSearchBehavior AutoSearchBehavior
        {
            get { return (AutoSearchBehavior)this.GetValue(AutoSearchBehaviorProperty); }
            set { this.SetValue(AutoSearchBehaviorProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="AutoSearchBehavior"/> dependency property.
        /// </summary>
        public static DependencyProperty AutoSearchBehaviorProperty =
            DependencyProperty.Register("AutoSearchBehavior", typeof(AutoSearchBehavior), typeof(EntitySearchControl),
                new PropertyMetadata(AutoSearchBehavior.On));

        /// <summary>
        /// <para>Shows or hides busy feedback.</para>
        /// </summary>
        public bool IsBusy
        {
            get { return (bool)this.GetValue(IsBusyProperty); }
            set { this.SetValue(IsBusyProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="IsBusy"/> dependency property.
        /// </summary>
        public static DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof(bool), typeof(EntitySearchControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsBusyChanged));
        private static void OnIsBusyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// <para>Enforce focus to the search text box when the search popup is open.</para>
        /// </summary>
        public bool EnforceFocus
        {
            get { return (bool)this.GetValue(EnforceFocusProperty); }
            set { this.SetValue(EnforceFocusProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="EnforceFocus"/> dependency property.
        /// </summary>
        public static DependencyProperty EnforceFocusProperty =
            DependencyProperty.Register("EnforceFocus", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata(true));

        /// <summary>
        /// <para>Handles and creates Entity Search control according to the registered entity types set at <see cref="EntitySearchManager"/>.</para>
        /// </summary>
        public bool HandleEntityTypes
        {
            get { return (bool)this.GetValue(HandleEntityTypesProperty); }
            set { this.SetValue(HandleEntityTypesProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="HandleEntityTypes"/> dependency property.
        /// </summary>
        public static DependencyProperty HandleEntityTypesProperty =
            DependencyProperty.Register("HandleEntityTypes", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata(false));

        private static DependencyPropertyKey ShowFeedbackPanelPropertyKey =
            DependencyProperty.RegisterReadOnly("ShowFeedbackPanel", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata(true));
        /// <summary>
        /// <para>Show the feedback panel.</para>
        /// </summary>
        public bool ShowFeedbackPanel
        {
            get { return (bool)this.GetValue(ShowFeedbackPanelProperty); }
            private set { this.SetValue(ShowFeedbackPanelPropertyKey, value); }
        }
        public static DependencyProperty ShowFeedbackPanelProperty = ShowFeedbackPanelPropertyKey.DependencyProperty;

        /// <summary>
        /// <para>Sets the feedback message in the user message panel.</para>
        /// </summary>
        public string UserMessage
        {
            get { return (string)this.GetValue(UserMessageProperty); }
            set { this.SetValue(UserMessageProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="UserMessage"/> dependency property.
        /// </summary>
        public static DependencyProperty UserMessageProperty =
            DependencyProperty.Register("UserMessage", typeof(string), typeof(EntitySearchControl),
                new PropertyMetadata(Properties.Resources.EntitySearch_SelectEntityTypeMessage));

        /// <summary>
        /// <para>Provides an EntitySearchManager to the Search.</para>
        /// <para>Mandatory property.</para>
        /// <para>Hint: This property is set via data binding by default.</para>
        /// </summary>
        public EntitySearchManager SearchManager
        {
            get { return (EntitySearchManager)this.GetValue(SearchManagerProperty); }
            set { this.SetValue(SearchManagerProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="SearchManager"/> dependency property.
        /// </summary>
        public static DependencyProperty SearchManagerProperty =
            DependencyProperty.Register("SearchManager", typeof(EntitySearchManager), typeof(EntitySearchControl),
                new PropertyMetadata(null, OnSearchManagerChanged));

        private static void OnSearchManagerChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var control = o as EntitySearchControl;
            if (control != null)
            {
                control.SetSearchManagerSubscriptions(e.OldValue as EntitySearchManager, false);
                // With a null manager nothing is rewired. Template parts that do not exist yet are
                // wired later in OnApplyTemplate. The not-supported warning reflects
                // IsSearchSupported only at the moment of assignment.
                if (control.SearchManager != null)
                {
                    if (control._searchResultListBox != null)
                    {
                        control._searchResultListBox.ItemsSource = control.SearchManager.SearchResult;
                        control._searchResultListBox.SelectionChanged -= control.SearchResultListBox_SelectionChanged;
                        control._searchResultListBox.SelectionChanged += control.SearchResultListBox_SelectionChanged;
                    }

                    if (control._entityTypesList != null)
                    {
                        control._entityTypesList.ItemsSource = control.SearchManager.EntityTypesView;
                    }

                    if (control._typeFilterTagControl != null)
                    {
                        control._typeFilterTagControl.TagsSource = control.SearchManager.TypeFilterTags;
                    }

                    control.SetSearchManagerSubscriptions(control.SearchManager, true);
                    control.ShowSearchNotSupportedWarning = !control.SearchManager.IsSearchSupported;
                }
            }
        }

        /// <summary>
        /// Search completion may be raised off the UI thread. Invoke runs the handler synchronously
        /// on the application dispatcher, blocking the raising thread until it is done.
        /// </summary>
        void SearchManager_SearchFinished()
        {
            //invoke on the main thread
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.IsBusy = false;
                CheckFeedback(true);
                if (this.PreselectResult && this._searchResultListBox != null)
                {
                    var searchManager = this.SearchManager;
                    if (searchManager != null)
                    {
                        var searchResult = searchManager.SearchResult;
                        if (searchResult != null && searchResult.Count > 0)
                        {
                            // Setting SelectedItem raises SelectionChanged. That handler ignores
                            // it while _isPreselecting is set, so a preselection stays only a highlight.
                            this._isPreselecting = true;
                            try
                            {
                                this._searchResultListBox.SelectedItem = this.SearchManager.SearchResult[0];
                            }
                            finally
                            {
                                this._isPreselecting = false;
                            }
                        }
                    }
                }
            }, System.Windows.Threading.DispatcherPriority.Normal);
        }

        void SearchManager_FiltersChanged()
        {
            //invoke on the main thread
            System.Action action = () =>
            {
                this.CheckFeedback(false);
            };
            // Invoke runs synchronously on the UI thread, so the filter change sees updated
            // feedback before it returns.
            Application.Current.Dispatcher.Invoke(action, System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// <para>Sets the maximum Width of the Popup.</para>
        /// </summary>
        public double MaxPopupWidth
        {
            get { return (double)this.GetValue(MaxPopupWidthProperty); }
            set { this.SetValue(MaxPopupWidthProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="MaxPopupWidth"/> dependency property.
        /// </summary>
        public static DependencyProperty MaxPopupWidthProperty =
            DependencyProperty.Register("MaxPopupWidth", typeof(double), typeof(EntitySearchControl),
                new PropertyMetadata(150.0));

        /// <summary>
        /// <para>Sets the maximum Height of the Popup.</para>
        /// </summary>
        public double MaxPopupHeight
        {
            get { return (double)this.GetValue(MaxPopupHeightProperty); }
            set { this.SetValue(MaxPopupHeightProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="MaxPopupHeight"/> dependency property.
        /// </summary>
        public static DependencyProperty MaxPopupHeightProperty =
            DependencyProperty.Register("MaxPopupHeight", typeof(double), typeof(EntitySearchControl),
                new PropertyMetadata(400.0));
        private static DependencyPropertyKey HasNumericTextPropertyKey =
            DependencyProperty.RegisterReadOnly("HasNumericText", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata());
        /// <summary>
        /// <para>Flag to indicate if the search box content can be converted to a double.</para>
        /// <para>Indicates if the "Search as Numeric Input option should be shown."</para>
        /// </summary>
        public bool HasNumericText
        {
            get { return (bool)this.GetValue(HasNumericTextProperty); }
            private set { this.SetValue(HasNumericTextPropertyKey, value); }
        }
        public static DependencyProperty HasNumericTextProperty = HasNumericTextPropertyKey.DependencyProperty;
        private static DependencyPropertyKey HasTextPropertyKey =
            DependencyProperty.RegisterReadOnly("HasText", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata());
        /// <summary>
        /// <para>Flag to indicate if the search box has text string content to be searched.</para>
        /// </summary>
        public bool HasText
        {
            get { return (bool)this.GetValue(HasTextProperty); }
            private set { this.SetValue(HasTextPropertyKey, value); }
        }
        public static DependencyProperty HasTextProperty = HasTextPropertyKey.DependencyProperty;

        /// <summary>
        /// <para>Flag that indicates that the Entity will be searched using the attribute value as a numeric value.</para>
        /// <para>The search performed is a "exact match" search.</para>
        /// </summary>
        public bool IsInNumericSearchMode
        {
            get { return (bool)this.GetValue(IsInNumericSearchModeProperty); }
            set { this.SetValue(IsInNumericSearchModeProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="IsInNumericSearchMode"/> dependency property.
        /// </summary>
        public static DependencyProperty IsInNumericSearchModeProperty =
            DependencyProperty.Register("IsInNumericSearchMode", typeof(bool), typeof(EntitySearchControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsInNumericSearchMode_PropertyChanged));
        /// <summary>
        /// Any change of numeric mode, to true or to false, searches at once and bypasses the delay
        /// timer. Focus is returned to the box because clicking the numeric hint can take it away.
        /// </summary>
        private static void IsInNumericSearchMode_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as EntitySearchControl;
            if (control != null)
            {
                control.TriggerSearchCommand();
                if (!control.IsFocused)
                {
                    control.Focus();
                }
            }
        }

        /// <summary>
        /// <para>Sets the delay before a search will be performed.</para>
        /// <para>Use this to combat search performance problems during text entry.</para>
        /// <para>Ignored when <see cref="AutoSearchBehavior"/> is set to off.</para>
        /// <para>Default is a 500ms delay.</para>  
        /// </summary>
        public Duration SearchTimeDelay
        {
            get { return (Duration)this.GetValue(SearchTimeDelayProperty); }
            set { this.SetValue(SearchTimeDelayProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="SearchTimeDelay"/> dependency property.
        /// </summary>
        public static DependencyProperty SearchTimeDelayProperty =
            DependencyProperty.Register("SearchTimeDelay", typeof(Duration), typeof(EntitySearchControl),
                new FrameworkPropertyMetadata(new Duration(new TimeSpan(0, 0, 0, 0, 500)), new PropertyChangedCallback(OnSearchTimeDelayChanged)));
        /// <summary>
        /// The pending timer is stopped, so a search already scheduled under the old delay is
        /// dropped. The new interval takes effect on the next text change.
        /// </summary>
        private static void OnSearchTimeDelayChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var control = o as EntitySearchControl;
            if (control != null)
            {
                if (control._searchDelayTimer != null)
                {
                    control._searchDelayTimer.Interval = ((Duration)e.NewValue).TimeSpan;
                    control._searchDelayTimer.Stop();
                }
            }
        }

        /// <summary>
        /// <para>Sets the content that should be displayed in the content presenter</para>
        /// </summary>
        public UIElement ExtendedPopupContent
        {
            get { return (UIElement)this.GetValue(ExtendedPopupContentProperty); }
            set { this.SetValue(ExtendedPopupContentProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="ExtendedPopupContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExtendedPopupContentProperty =
            DependencyProperty.Register("ExtendedPopupContent", typeof(UIElement), typeof(EntitySearchControl));

        private static DependencyPropertyKey IsMouseOverResetSearchPropertyKey =
            DependencyProperty.RegisterReadOnly("IsMouseOverResetSearch", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata(false));
        /// <summary>
        /// <para>Sets or gets a flag that indicates the mouse is hovering over the Reset Search border.</para>
        /// <para>This property is used when collapsed or expanded state is evaluated to display the search results or not.</para>
        /// </summary>
        public bool IsMouseOverResetSearch
        {
            get { return (bool)this.GetValue(IsMouseOverResetSearchProperty); }
            private set { this.SetValue(IsMouseOverResetSearchPropertyKey, value); }
        }
        public static DependencyProperty IsMouseOverResetSearchProperty = IsMouseOverResetSearchPropertyKey.DependencyProperty;
        private static DependencyPropertyKey IsMouseOverSwitchNumericHintPropertyKey =
            DependencyProperty.RegisterReadOnly("IsMouseOverSwitchNumericHint", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata(false));
        /// <summary>
        /// <para>Sets or gets a flag that indicates the mouse is hovering over the Switch Numeric Hint border.</para>
        /// </summary>
        public bool IsMouseOverSwitchNumericHint
        {
            get { return (bool)this.GetValue(IsMouseOverSwitchNumericHintProperty); }
            private set { this.SetValue(IsMouseOverSwitchNumericHintPropertyKey, value); }
        }
        public static DependencyProperty IsMouseOverSwitchNumericHintProperty = IsMouseOverSwitchNumericHintPropertyKey.DependencyProperty;
        private static DependencyPropertyKey IsMouseOverSearchNotSupportedWarningPropertyKey =
            DependencyProperty.RegisterReadOnly("IsMouseOverSearchNotSupportedWarning", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata(false));
        /// <summary>
        /// <para>Sets or gets a flag that indicates the mouse is hovering over the Search Not Supported Warning border.</para>
        /// </summary>
        public bool IsMouseOverSearchNotSupportedWarning
        {
            get { return (bool)this.GetValue(IsMouseOverSearchNotSupportedWarningProperty); }
            private set { this.SetValue(IsMouseOverSearchNotSupportedWarningPropertyKey, value); }
        }
        public static DependencyProperty IsMouseOverSearchNotSupportedWarningProperty = IsMouseOverSearchNotSupportedWarningPropertyKey.DependencyProperty;

        /// <summary>
        /// The entity type to search in handled entity types scenarios
        /// </summary>
        public string EntityType
        {
            get { return (string)this.GetValue(EntityTypeProperty); }
            set { this.SetValue(EntityTypeProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="EntityType"/> dependency property.
        /// </summary>
        public static DependencyProperty EntityTypeProperty =
            DependencyProperty.Register("EntityType", typeof(string), typeof(EntitySearchControl),
                new PropertyMetadata(""));

        /// <summary>
        /// Sets a flag that the control can handle multiple selections and editing mode
        /// </summary>
        public bool EnableMultipleResultSelection
        {
            get { return (bool)this.GetValue(EnableMultipleResultSelectionProperty); }
            set { this.SetValue(EnableMultipleResultSelectionProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="EnableMultipleResultSelection"/> dependency property.
        /// </summary>
        public static DependencyProperty EnableMultipleResultSelectionProperty =
            DependencyProperty.Register("EnableMultipleResultSelection", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata(false));

        /// <summary>
        /// <para>Specifies if the search warning hint is displayed</para>
        /// <para>Determines if the search is supporting by the linked product</para>
        /// <para>Default value is false.</para>
        /// </summary>
        public bool ShowSearchNotSupportedWarning
        {
            get { return (bool)this.GetValue(ShowSearchNotSupportedWarningProperty); }
            set { this.SetValue(ShowSearchNotSupportedWarningProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="ShowSearchNotSupportedWarning"/> dependency property.
        /// </summary>
        public static DependencyProperty ShowSearchNotSupportedWarningProperty =
            DependencyProperty.Register("ShowSearchNotSupportedWarning", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata(false));

        /// <summary>
        /// <para>Setting this property makes the search control preselect the search result and selects the preselected one when the user does not navigate</para>
        /// <para>Default value is false.</para>
        /// </summary>
        public bool PreselectResult
        {
            get { return (bool)this.GetValue(PreselectResultProperty); }
            set { this.SetValue(PreselectResultProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="PreselectResult"/> dependency property.
        /// </summary>
        public static DependencyProperty PreselectResultProperty =
            DependencyProperty.Register("PreselectResult", typeof(bool), typeof(EntitySearchControl),
                new PropertyMetadata(false));

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        static EntitySearchControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EntitySearchControl), new FrameworkPropertyMetadata(typeof(EntitySearchControl)));
            // Local tab navigation keeps Tab cycling inside this control's subtree. Leaving the
            // control is done explicitly with MoveFocus in the key handlers.
            KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(EntitySearchControl), new FrameworkPropertyMetadata(KeyboardNavigationMode.Local));
        }

        public EntitySearchControl()
        {
            // The timer starts with the value SearchTimeDelay has during construction. Later
            // changes reach it through OnSearchTimeDelayChanged.
            _searchDelayTimer = new DispatcherTimer();
            _searchDelayTimer.Interval = this.SearchTimeDelay.TimeSpan;
            _searchDelayTimer.Tick += OnSearchDelayTimerTick;
            this.Loaded += (s, e) => SetSearchManagerSubscriptions(SearchManager, true);
            this.Unloaded += (s, e) => SetSearchManagerSubscriptions(SearchManager, false);
        }

        private void SetSearchManagerSubscriptions(EntitySearchManager manager, bool subscribe)
        {
            if (manager == null)
                return;
            manager.SearchFinished -= SearchManager_SearchFinished;
            manager.FiltersChanged -= SearchManager_FiltersChanged;
            if (subscribe)
            {
                manager.SearchFinished += SearchManager_SearchFinished;
                manager.FiltersChanged += SearchManager_FiltersChanged;
            }
        }

        private void OnSearchDelayTimerTick(Object o, EventArgs e)
        {
            _searchDelayTimer.Stop();

            TriggerSearchCommand();
        }

        /// <summary>
        /// execute the search manager to perform searching with given text
        /// </summary>
        private void TriggerSearchCommand()
        {
            // A search needs a manager and non-empty text. In fixed-type mode it also needs a
            // non-empty EntityType. IsBusy is raised before the call so CheckFeedback shows the
            // busy message, and SearchManager_SearchFinished clears it.
            if (SearchManager != null && HasText)
            {
                // The two branches are exclusive because one requires HandleEntityTypes false and
                // the other true, so at most one search starts per call.
                if (!HandleEntityTypes && !String.IsNullOrEmpty(EntityType))
                {
                    IsBusy = true;
                    SearchManager.PerformEntitySearch(EntityType, Text, IsInNumericSearchMode);
                }
                if (HandleEntityTypes)
                {
                    IsBusy = true;
                    SearchManager.PerformEntitySearch(Text, IsInNumericSearchMode);
                }
            }
        }

        /// <summary>
        /// performs selection of search result item depeding on multiple result selection mode
        /// </summary>
        private void SearchResultListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_isPreselecting)
                return;

            //make sure that keyboard navigation via the ListBox selection is not applied
            //passing keyboard navigation to the ListBox would cause it to overwrite the panel navigation state
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                // In multiple selection mode, list box selection never applies an item. Items are
                // toggled through their IsSelected flag in PerformPanelNavigation instead.
                if (EnableMultipleResultSelection == false)
                {
                    if (SearchManager != null && sender is ListBox)
                    {
                        if (e.AddedItems.Count > 0)
                        {
                            var entityResultItem = e.AddedItems[0] as EntitySearchResultItem;
                            if (entityResultItem != null)
                            {
                                this.ApplyResultItem(entityResultItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// checks if watermarktext should be shown and updates the property
        /// </summary>
        private void CheckWatermarkTextVisibility()
        {
            //WatermarkText is shown when Text is empty and if the Popup is closed
            //closed Popup state is needed when Control changes are too fast (use of arrow key for example)
            ShowWatermarkText = !HasText && _popup != null && !_popup.IsOpen;
        }

        /// <summary>
        /// check and set different feedback messages based on search state
        /// </summary>
        private void CheckFeedback(bool searchFinished)
        {
            // Feedback priority: busy wins. With a valid type setup, the feedback panel is hidden
            // only when results exist and either text is present or a search has just finished. If
            // there is no SearchManager, the error message is shown.
            if (this.IsBusy)
            {
                this.ShowFeedbackPanel = true;
                this.UserMessage = Properties.Resources.EntitySearch_BusyMessage;
            }
            else if (this.SearchManager != null && this.GetHasValidEntityTypes())
            {
                if (SearchManager.SearchResult.Count > 0)
                {
                    if (!String.IsNullOrEmpty(this.Text) || searchFinished)
                    {
                        this.ShowFeedbackPanel = false;
                    }
                    else
                    {
                        // Results left over with empty text, when no search has just finished, are
                        // cleared and replaced by the prompt to type.
                        SearchManager.ClearSearchResult();
                        this.ShowFeedbackPanel = true;
                        if (HandleEntityTypes)
                        {
                            this.UserMessage = Properties.Resources.EntitySearch_TypeToSearchGeneralMessage;
                        }
                        else
                        {
                            this.UserMessage = String.IsNullOrEmpty(this.EntityType) ? Properties.Resources.EntitySearch_SelectEntityTypeMessage : string.Format(Properties.Resources.EntitySearch_TypeToSearchMessage, this.EntityType);
                        }
                    }
                }
                else
                {
                    // With no results, non-empty text means the search found nothing. Empty text
                    // shows the prompt for the current mode.
                    this.ShowFeedbackPanel = true;
                    if (!String.IsNullOrEmpty(this.Text))
                    {
                        this.UserMessage = Properties.Resources.EntitySearch_NoResultMessage;
                    }
                    else
                    {
                        if (HandleEntityTypes)
                        {
                            this.UserMessage = Properties.Resources.EntitySearch_TypeToSearchGeneralMessage;
                        }
                        else
                        {
                            this.UserMessage = String.IsNullOrEmpty(this.EntityType) ? Properties.Resources.EntitySearch_SelectEntityTypeMessage : string.Format(Properties.Resources.EntitySearch_TypeToSearchMessage, this.EntityType);
                        }
                    }
                }
            }
            else
            {
                this.ShowFeedbackPanel = true;
                if (this.SearchManager != null)
                {
                    if (HandleEntityTypes)
                    {
                        this.UserMessage = Properties.Resources.EntitySearch_TypeToSearchGeneralMessage;
                    }
                    else
                    {
                        this.UserMessage = String.IsNullOrEmpty(this.EntityType) ? Properties.Resources.EntitySearch_SelectEntityTypeMessage : string.Format(Properties.Resources.EntitySearch_TypeToSearchMessage, this.EntityType);
                    }
                }
                else
                {
                    this.UserMessage = Properties.Resources.EntitySearch_SearchManagerError;
                }
            }
        }

        /// <summary>
        /// <para>sets the hasvalidentitytypes boolean to true if autosearch is used and a entitytype is set</para>
        /// <para>sets the hasvalidentitytypes boolean to true if autosearch is used and handle entitytypes is wanted</para>
        /// </summary>
        /// <returns>Returns true if hasvalidentitytypes</returns>
        private bool GetHasValidEntityTypes()
        {
            // The result is true whenever HandleEntityTypes is on, or when a fixed EntityType is
            // non-empty.
            bool hasValidEntityType = false;
            if (!HandleEntityTypes && !String.IsNullOrEmpty(this.EntityType))
            {
                hasValidEntityType = true;
            }
            else if (HandleEntityTypes)
            {
                hasValidEntityType = true;
            }

            return hasValidEntityType;
        }

        /// <summary>
        /// setup of extended content presenter
        /// </summary>
        private void SetupExtendedPopupContent()
        {
            if (ExtendedPopupContent == null)
                return;

            if (GetTemplateChild(TemplateIdExtendedPopup) is Border content)
            {
                // A UIElement can have only one parent. The content is detached first because
                // assigning it to Border.Child while it still has a parent throws.
                this.CheckForExistingParent(ExtendedPopupContent);

                content.Child = ExtendedPopupContent;
                content.Visibility = Visibility.Visible;

                //focusable child elements
                _additionalElements.Clear();
                _additionalElements.AddRange(ExtendedPopupContent.FindVisualChildren<UIElement>().Where(ui => ui.Focusable));
            }
        }

        /// <summary>
        /// visibility setter of the popup
        /// </summary>
        /// <param name="isOpen">popup visibility state</param>
        public void SetSearchPanelState(bool isOpen)
        {
            if (_popup != null)
            {
                // While the popup is disabled, every open and close request is ignored.
                if (!this._popup.IsEnabled)
                    return;

                // Only a real state change has effects, so repeated open calls do not reset
                // navigation or feedback.
                if (_popup.IsOpen != isOpen)
                {
                    if (!_isPopupClosing)
                    {
                        _popup.IsOpen = isOpen;
                        CheckWatermarkTextVisibility();
                        if (isOpen)
                        {
                            // Opening starts with no virtual focus, a refreshed tag layout and
                            // current feedback.
                            this.ClearPanelNavigation();
                            if (_typeFilterTagControl != null)
                            {
                                _typeFilterTagControl.RefreshLayout();
                            }
                            CheckFeedback(false);
                        }
                        else
                        {
                            // Closing releases any mouse capture, so later clicks reach elements
                            // outside the popup.
                            Mouse.Capture(null);
                        }
                        this.IsMouseOverResetSearch = false;
                    }
                }
            }
        }

        /// <summary>
        /// updates 2dpanelnavigation which emulates the 2d panel navigation of vssearch
        /// setting the mouse hover boolean fields of the control results in specific behaviour
        /// </summary>
        /// <param name="isMovingUp">is up arrow key pressed true/false</param>
        private void UpdatePanelNavigation(bool isMovingUp)
        {
            //up
            if (isMovingUp)
            {
                // Up does nothing until panel navigation has started. The regions from top to
                // bottom are the numeric hint, the results, then the extra popup elements. An
                // index of -1 means nothing in that region has focus.
                if (_hasPanelFocus)
                {
                    if (_isFocusWithinResults)
                    {
                        // Up from the first result leaves the list with nothing selected. It goes
                        // to the numeric hint if that is visible, otherwise back to the text box.
                        if (_resultsFocusIndex > 0)
                        {
                            _resultsFocusIndex--;
                            _searchResultListBox.SelectedIndex = _resultsFocusIndex;
                            _searchResultListBox.ScrollIntoView(_searchResultListBox.SelectedItem);
                        }
                        else
                        {
                            this._isFocusWithinResults = false;
                            this._resultsFocusIndex = -1;
                            this._searchResultListBox.SelectedItem = null;

                            if (_switchNumericHintBorder.Visibility == Visibility.Visible)
                            {
                                this._switchNumericHintBorder.Focus();
                                this.IsMouseOverSwitchNumericHint = true;
                            }
                            else
                            {
                                this.ClearPanelNavigation();
                            }
                        }
                    }
                    else if (_isFocusWithinAdditionalElements)
                    {
                        if (_additionalElementsIndex > 0)
                        {
                            _additionalElementsIndex--;
                            _additionalElements[_additionalElementsIndex].Focus();
                        }
                        else
                        {
                            // Up from the first extra element jumps to the last result when there
                            // are results, otherwise to the hint or back to the box.
                            if (_searchResultListBox != null && _searchResultListBox.HasItems)
                            {
                                this._isFocusWithinAdditionalElements = false;
                                this._additionalElementsIndex = -1;
                                this._isFocusWithinResults = true;
                                this._resultsFocusIndex = this._searchResultListBox.Items.Count - 1;
                                this._searchResultListBox.SelectedIndex = _resultsFocusIndex;
                                this._searchResultListBox.Focus();
                            }
                            else if (_switchNumericHintBorder.Visibility == Visibility.Visible)
                            {
                                this._isFocusWithinAdditionalElements = false;
                                this._additionalElementsIndex = -1;
                                this._switchNumericHintBorder.Focus();
                                this.IsMouseOverSwitchNumericHint = true;
                            }
                            else
                            {
                                this.ClearPanelNavigation();
                            }
                        }
                    }
                    else if (this.IsMouseOverSwitchNumericHint)
                    {
                        this.ClearPanelNavigation();
                    }
                }
            }
            //down
            else
            {
                // The first Down enters the highest available region: the hint, else the results,
                // else the extra elements. If none exists, panel focus is not taken.
                if (!_hasPanelFocus)
                {
                    this.IsMouseOverResetSearch = false;
                    if (_switchNumericHintBorder.Visibility == Visibility.Visible)
                    {
                        this.IsMouseOverSwitchNumericHint = true;
                        _switchNumericHintBorder.Focus();
                        _hasPanelFocus = true;
                    }
                    else if (_searchResultListBox != null && _searchResultListBox.HasItems)
                    {
                        this._isFocusWithinResults = true;
                        if (this.PreselectResult)
                        {
                            // When PreselectResult is on, index 0 was already selected when the
                            // search finished. The first Down therefore moves to index 1 if there
                            // are two or more items. With a single item it stays on 0.
                            this._resultsFocusIndex = (this._searchResultListBox.Items.Count > 1) ? 1 : 0;
                        }
                        else
                        {
                            this._resultsFocusIndex = 0;
                        }
                        this._searchResultListBox.SelectedIndex = _resultsFocusIndex;
                        this._searchResultListBox.Focus();
                        _hasPanelFocus = true;
                    }
                    else if (_additionalElements.Count > 0)
                    {
                        this._isFocusWithinAdditionalElements = true;
                        this._additionalElementsIndex = 0;
                        _additionalElements[_additionalElementsIndex].Focus();
                        _hasPanelFocus = true;
                    }
                }
                else
                {
                    if (this.IsMouseOverSwitchNumericHint)
                    {
                        this.IsMouseOverSwitchNumericHint = false;
                        if (this._searchResultListBox != null && this._searchResultListBox.HasItems)
                        {
                            this._searchResultListBox.SelectedIndex = 0;
                            this._searchResultListBox.Focus();
                            this._isFocusWithinResults = true;
                            this._resultsFocusIndex = 0;
                        }
                        else if (_additionalElements.Count > 0)
                        {
                            this._isFocusWithinResults = false;
                            this._isFocusWithinAdditionalElements = true;
                            if (this._searchResultListBox != null)
                            {
                                this._searchResultListBox.SelectedItem = null;
                            }
                            this._additionalElementsIndex = 0;
                            _additionalElements[_additionalElementsIndex].Focus();
                        }
                    }
                    else if (_isFocusWithinResults)
                    {
                        // Down past the last result moves into the extra elements when there are
                        // any. Otherwise it stays on the last result.
                        if (_resultsFocusIndex < this._searchResultListBox.Items.Count - 1)
                        {
                            _resultsFocusIndex++;
                            this._searchResultListBox.SelectedIndex = _resultsFocusIndex;
                            this._searchResultListBox.ScrollIntoView(this._searchResultListBox.SelectedItem);
                        }
                        else
                        {
                            if (_additionalElements.Count > 0)
                            {
                                this._isFocusWithinResults = false;
                                this._isFocusWithinAdditionalElements = true;
                                this._searchResultListBox.SelectedItem = null;
                                this._additionalElementsIndex = 0;
                                _additionalElements[_additionalElementsIndex].Focus();
                            }
                        }
                    }
                    else if (_isFocusWithinAdditionalElements)
                    {
                        // Down on the last extra element stays there, with no wrap-around.
                        if (_additionalElementsIndex < _additionalElements.Count - 1)
                        {
                            this._additionalElementsIndex++;
                            _additionalElements[_additionalElementsIndex].Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// invokes navigation .. emulates selection, check or toggle functionality
        /// </summary>
        private void PerformPanelNavigation()
        {
            if (_isFocusWithinResults)
            {
                var entitySearchResultItem = this._searchResultListBox.SelectedItem as EntitySearchResultItem;
                if (entitySearchResultItem != null)
                {
                    // In multiple selection mode, Enter toggles the item and keeps navigation, so
                    // several items can be toggled in turn. In single mode the item is applied and
                    // navigation is reset.
                    if (this.EnableMultipleResultSelection)
                    {
                        entitySearchResultItem.IsSelected = !entitySearchResultItem.IsSelected;
                    }
                    else
                    {
                        this.ApplyResultItem(entitySearchResultItem);
                    }
                }
            }
            else if (this.IsMouseOverSwitchNumericHint)
            {
                this.IsMouseOverSwitchNumericHint = false;
                this.IsInNumericSearchMode = true;
            }

            // Navigation is kept in multiple selection mode so focus stays on the toggled item.
            if (!this.EnableMultipleResultSelection)
            {
                this.ClearPanelNavigation();
            }
        }

        /// <summary>
        /// resets the virtual panel focus attributes
        /// sets the focus to the control itself
        /// </summary>
        private void ClearPanelNavigation()
        {
            this.IsMouseOverSwitchNumericHint = false;
            this._hasPanelFocus = false;
            this._isFocusWithinResults = false;
            this._resultsFocusIndex = -1;
            this._isFocusWithinAdditionalElements = false;
            this._additionalElementsIndex = -1;
            if (this._searchResultListBox != null && this._searchResultListBox.HasItems)
            {
                // The list selection is cleared only when it has items, so a keyboard highlight
                // never outlives the navigation state.
                this._searchResultListBox.SelectedIndex = -1;
            }
            this.Focus();
        }

        /// <summary>
        /// updates mouse hover specific states
        /// </summary>
        private void UpdateVirtualMouseFocus()
        {
            // These flags are a virtual hover state shared by mouse and keyboard. A mouse move
            // over the popup recalculates them from hit tests and replaces any highlight set by
            // arrow keys. The reset border counts only while visible.
            this.IsMouseOverResetSearch = this._resetSearchBorder.Visibility == Visibility.Visible && VisualTreeHelper.HitTest(_resetSearchBorder, Mouse.GetPosition(_resetSearchBorder)) != null;
            this.IsMouseOverSwitchNumericHint = VisualTreeHelper.HitTest(_switchNumericHintBorder, Mouse.GetPosition(_switchNumericHintBorder)) != null;
            this.IsMouseOverSearchNotSupportedWarning = VisualTreeHelper.HitTest(_searchNotSupportedWarningBorder, Mouse.GetPosition(_searchNotSupportedWarningBorder)) != null;
            if (this._searchNotSupportedWarningBorder != null)
            {
                if (this.IsMouseOverSearchNotSupportedWarning)
                {
                    ToolTip tt = this._searchNotSupportedWarningBorder.ToolTip as ToolTip;
                    if (tt != null)
                    {
                        // The tooltip is opened by hand and kept open while the pointer is over
                        // the warning. It is closed once the pointer leaves.
                        tt.StaysOpen = true;
                        tt.IsOpen = true;
                    }
                }
                else
                {
                    ToolTip tt = this._searchNotSupportedWarningBorder.ToolTip as ToolTip;
                    if (tt != null)
                    {
                        tt.IsOpen = false;
                    }
                }
            }
        }

        /// <summary>
        /// <para>enables autocompletion, sets the search manager selection to the given result item</para>
        /// <para>closes the search panel</para>
        /// </summary>
        /// <param name="resultItem"></param>
        private void ApplyResultItem(EntitySearchResultItem resultItem)
        {
            if (this.AutoCompleteTextBoxOnSelection)
            {
                // AutoSearchBehavior is switched off while Text is overwritten, so OnTextChanged
                // does not restart the delay timer and search for the chosen caption. The previous
                // value is then restored, whatever it was.
                var autoSearchBehavior = this.AutoSearchBehavior;
                this.AutoSearchBehavior = AutoSearchBehavior.Off;
                this.Text = resultItem.Caption;
                // The caret goes to the end of the new caption. For example, a 12-character
                // caption leaves CaretIndex at 12.
                this.CaretIndex = this.Text.Length;
                this.AutoSearchBehavior = autoSearchBehavior;
            }

            // The selection is reported with the result list's DataContext, which gives the
            // manager the context the item was chosen in.
            this.SearchManager.SelectEntity(_searchResultListBox.DataContext, resultItem);

            //close all when selection is emulated
            SetSearchPanelState(false);
            // The panel is closed after the Text change. Setting Text reopens it through
            // OnTextChanged, so the close must come last. Any row edit in a parent DataGrid is
            // committed after that.
            this.EndRowEditingInDataGridScenario();
        }

        /// <summary>
        /// Attempts to remove a child from its previous parent.
        /// </summary>
        /// <param name="child">The child to detach from its parent.</param>
        private void CheckForExistingParent(UIElement child)
        {
            try
            {
                // The visual parent is tried first and the logical parent second. An element
                // hosted only logically still gets detached. Detach failures are traced and
                // swallowed.
                var parent = GetVisualOrLogicalParent(child) ?? GetVisualOrLogicalParent(child, false);
                if (parent != null)
                {
                    if (parent is ItemsControl itemsControl)
                    {
                        if (itemsControl.Items.Contains(child))
                            itemsControl.Items.Remove(child);
                    }
                    else if (parent is Panel panel)
                    {
                        if (panel.Children.Contains(child))
                            panel.Children.Remove(child);
                    }
                    else if (parent is Decorator decorator)
                    {
                        if (decorator.Child == child)
                            decorator.Child = null;
                    }
                    else if (parent is ContentPresenter presenter)
                    {
                        if (presenter.Content == child)
                            presenter.Content = null;
                    }
                    else if (parent is ContentControl control)
                    {
                        if (control.Content == child)
                            control.Content = null;
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(String.Format("EntitySearchControl - {0}", e.Message));
            }
        }

        /// <summary>
        /// <para>Gets the visual or logical parent of an element.</para>
        /// </summary>
        /// <param name="depObj">The dependency object.</param>
        /// <param name="useVisualTree">if set to <c>true</c> [use visual tree].</param>
        /// <returns>DependencyObject.</returns>
        private DependencyObject GetVisualOrLogicalParent(DependencyObject depObj, bool useVisualTree = true)
        {
            DependencyObject parent = null;
            if (useVisualTree)
            {
                if (depObj is Visual)
                {
                    parent = VisualTreeHelper.GetParent(depObj);
                }
            }
            else
            {
                parent = LogicalTreeHelper.GetParent(depObj);
            }
            return parent;
        }

        /// <summary>
        /// Setup the containing data grid
        /// </summary>
        private void SetupParentDataGrid()
        {
            this._parentDataGrid = this.FindVisualParent<DataGrid>();
            if (this._parentDataGrid != null)
            {//disable tab navigation of the data grid while the searchcontrol handles it
                // While this control lives in the grid, the grid's own Tab traversal is switched
                // off so it does not move between cells while the search panel handles Tab.
                KeyboardNavigation.SetTabNavigation(this._parentDataGrid, KeyboardNavigationMode.None);
                this._parentDataGrid.PreviewKeyDown += ParentDataGrid_PreviewKeyDown;
            }
        }

        /// <summary>
        /// Cleanup the containing data grid
        /// </summary>
        private void CleanupParentDataGrid()
        {
            if (this._parentDataGrid != null)
            {//set tab navigation of the data grid to cycle
                // On unload the grid gets Cycle tab navigation and this control's key hook is
                // removed.
                KeyboardNavigation.SetTabNavigation(this._parentDataGrid, KeyboardNavigationMode.Cycle);
                this._parentDataGrid.PreviewKeyDown -= ParentDataGrid_PreviewKeyDown;
            }
        }

        /// <summary>
        /// End row editing when search control works in (selection) editing mode 
        /// and search has shifted focus to DataGrid by TabKey or Escape Key interaction
        /// </summary>
        private void EndRowEditingInDataGridScenario()
        {
            if (this._parentDataGrid != null)
            {
                _parentDataGrid.CommitEdit();
            }
        }

        /// <summary>
        /// text changed listener
        /// sets focus to the search control itself
        /// opens the searchpanel
        /// checks watermarktext visibility
        /// starts the searchtimer
        /// sets hastext and hasnumerictext
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            // Every text change opens the panel, including changes made in code, such as
            // ResetSearch and the unload cleanup. Opening is still blocked when the popup is
            // disabled or closing.
            this.SetSearchPanelState(true);
            this.HasText = this.Text.Length > 0;

            if (this.AutoSearchBehavior == AutoSearchBehavior.On)
            {
                // Stopping and restarting the timer pushes the search back after every change.
                // With the 500 ms default and a key every 200 ms, "abc" produces one search about
                // 500 ms after "c".
                _searchDelayTimer.Stop();
                _searchDelayTimer.Start();
            }

            CheckWatermarkTextVisibility();
            // Empty text clears results immediately. When the timer later fires,
            // TriggerSearchCommand does nothing because HasText is false.
            if (!this.HasText && SearchManager != null)
            {
                SearchManager.ClearSearchResult();
            }
            if (!HasText)
            {
                CheckFeedback(false);
            }

            //if the text can be casted to a double support the option to search for a floating value
            this.HasNumericText = double.TryParse(this.Text, out double d);

            // Any text change resets keyboard navigation and returns focus to the box, because the
            // stored result indexes refer to the previous result list.
            this.ClearPanelNavigation();
        }

        /// <summary>
        /// apply template is called several times, mehtod has been overriden
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this._resetSearchBorder = GetTemplateChild(TemplateIdResetSearch) as Border;
            if (this._resetSearchBorder != null)
            {
                this._resetSearchBorder.MouseUp += ResetSearchBorder_MouseUp;
            }

            this._searchNotSupportedWarningBorder = GetTemplateChild(TemplateIdSearchNotSupported) as Border;

            this._switchNumericHintBorder = GetTemplateChild(TemplateIdSwitchNumericHint) as Border;
            if (this._switchNumericHintBorder != null)
            {
                this._switchNumericHintBorder.MouseUp += SwitchNumericHintBorder_MouseUp;
            }

            this._entityTypesList = GetTemplateChild(TemplateIdEntityTypesList) as ItemsControl;
            if (this._entityTypesList != null && SearchManager != null)
            {
                this._entityTypesList.ItemsSource = SearchManager.EntityTypesView;
            }

            this._searchResultListBox = GetTemplateChild(TemplateIdSearchResultListBox) as ListBox;
            if (this._searchResultListBox != null)
            {
                if (SearchManager != null)
                {
                    this._searchResultListBox.ItemsSource = SearchManager.SearchResult;
                    this._searchResultListBox.SelectionChanged -= SearchResultListBox_SelectionChanged;
                    this._searchResultListBox.SelectionChanged += SearchResultListBox_SelectionChanged;
                }
            }

            this._popup = GetTemplateChild(TemplateIdSearchResultPopup) as Popup;
            if (this._popup != null)
            {
                _popup.MouseMove += Popup_MouseMove;
                _popup.Closed += Popup_Closed;
            }

            SetupExtendedPopupContent();

            this._typeFilterTagControl = GetTemplateChild(TemplateIdTypeFilterTagControl) as TypeFilterTagControl;
            if (this._typeFilterTagControl != null)
            {
                if (SearchManager != null)
                {
                    this._typeFilterTagControl.TagsSource = SearchManager.TypeFilterTags;
                }
            }

            System.Action action = () =>
            {
                if (EnforceFocus)
                {
                    this.Focus();
                    this.SetSearchPanelState(true);
                    this.CheckFeedback(false);
                }
            };
            // Input priority runs after pending data binding, layout, render and Loaded work. By
            // then the SearchManager binding and template parts are in place before focus is
            // forced and the panel opened. When EnforceFocus is false, nothing happens.
            Application.Current.Dispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.Input);

            // set up handling for datagrid editing
            SetupParentDataGrid();

            //cleanup register for single use
            this.Unloaded += EntitySearchControl_Unloaded;
        }

        /// <summary>
        /// clean data grid navigation hooks
        /// </summary>
        private void EntitySearchControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so each subscription made in OnApplyTemplate triggers
            // cleanup only once.
            this.Unloaded -= EntitySearchControl_Unloaded;

            //Cleanup the data grid
            CleanupParentDataGrid();

            //remove pending text changed handler
            this.Text = string.Empty;
        }

        /// <summary>
        /// selects all text when double clicked on textbox
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            // Text that is only whitespace is not selected on double click.
            if (!String.IsNullOrWhiteSpace(this.Text))
            {
                this.SelectAll();
            }
        }

        /// <summary>
        /// sets the mouse state properties and sets the seach property to the mouseupped result item when only one result item selected
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            UpdateVirtualMouseFocus();
            // A click in the box opens the panel, except on the reset border, whose own MouseUp
            // handler clears the search.
            if (!IsMouseOverResetSearch)
            {
                this.SetSearchPanelState(true);
            }

            // Clicking a result that is already selected raises no SelectionChanged, so this path
            // applies it. It does nothing in multiple selection mode. Any hit on the list marks
            // the event handled.
            HitTestResult hitTestResult = VisualTreeHelper.HitTest(_searchResultListBox, Mouse.GetPosition(_searchResultListBox));
            if (hitTestResult != null)
            {
                var element = hitTestResult.VisualHit.FindVisualParent<ListBoxItem>();
                if (element != null)
                {
                    if (element.IsSelected && !EnableMultipleResultSelection)
                    {
                        var entityResultItem = element.DataContext as EntitySearchResultItem;
                        if (entityResultItem != null)
                        {
                            this.ApplyResultItem(entityResultItem);
                        }
                    }
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// opens the search panel
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // The panel opens on focus only for a forward Tab into the box. Shift+Tab does not
            // open it, and clicks open it through OnMouseUp.
            bool tabkey = Keyboard.IsKeyDown(Key.Tab);
            bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) > 0;
            if (tabkey && !shift)
            {
                this.SetSearchPanelState(true);
            }
            base.OnGotFocus(e);
        }

        /// <summary>
        /// <para>Keydown event handler</para>
        /// 
        /// <para>Checks if up/down arrow key were pressed, updates panelnavigation</para>
        /// <para>Checks if tab key was pressed, controls specific 2d navigation within the searchpanel</para> 
        /// <para>Checks if enter key was pressed, controls specific 2d navigation within the searchpanel</para>
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) > 0;
            // Tab order emulated here, when the focus starts in the text box: text box, then the
            // reset border (only while there is text), then the not-supported warning (only while
            // it is shown), then the next control. Shift+Tab walks the same chain backwards.
            if (e.Key == Key.Tab)
            {
                if (this.IsFocused)
                {
                    //visual studio search control internal behaviour
                    //search reset button is only included in the search control when the search is cleared and one can redo the search
                    //therefore the visual studio behaviour is emulated
                    //navigation via buttons is part of the 2d navigation for this type of search control - navigable by keystroke

                    if (!shift)
                    {
                        this.ClearPanelNavigation();

                        if (this.HasText)
                        {
                            this.IsMouseOverResetSearch = true;
                            this._resetSearchBorder.Focus();
                        }
                        else if (this.ShowSearchNotSupportedWarning && this._searchNotSupportedWarningBorder != null)
                        {
                            this._searchNotSupportedWarningBorder.Focus();
                        }
                        else
                        {
                            this.SetSearchPanelState(false);
                            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            this.EndRowEditingInDataGridScenario();
                        }
                    }
                    else
                    {
                        this.SetSearchPanelState(false);
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                        this.EndRowEditingInDataGridScenario();
                    }
                }
                else if (this.IsMouseOverResetSearch)
                {
                    this.IsMouseOverResetSearch = false;
                    if (!shift)
                    {
                        if (this.ShowSearchNotSupportedWarning && this._searchNotSupportedWarningBorder != null)
                        {
                            this._searchNotSupportedWarningBorder.Focus();
                        }
                        else
                        {
                            this.SetSearchPanelState(false);
                            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            this.EndRowEditingInDataGridScenario();
                        }
                    }
                    else
                    {
                        this.SetSearchPanelState(true);
                        this.Focus();
                    }
                }
                else if (this._searchNotSupportedWarningBorder != null && this._searchNotSupportedWarningBorder.IsFocused)
                {
                    if (!shift)
                    {
                        this.SetSearchPanelState(false);
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        this.EndRowEditingInDataGridScenario();
                    }
                    else
                    {
                        if (this.HasText)
                        {
                            this.IsMouseOverResetSearch = true;
                            this._resetSearchBorder.Focus();
                        }
                        else
                        {
                            this.SetSearchPanelState(true);
                            this.Focus();
                        }
                    }
                }
                else if (this._hasPanelFocus)
                {
                    this.SetSearchPanelState(false);
                    this.EndRowEditingInDataGridScenario();
                    if (!shift)
                    {
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else
                    {
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    }
                }
                // Tab is always marked handled, so default traversal never runs. Leaving the
                // control happens only through the MoveFocus calls above.
                e.Handled = true;
            }
            else if (e.Key == Key.Enter && !this._hasPanelFocus && !this.IsFocused)
            {
                if (this._resetSearchBorder != null && this._resetSearchBorder.IsFocused)
                {
                    this.IsMouseOverResetSearch = false;
                    ResetSearch();
                    this.Focus();
                    e.Handled = true;
                }
                else if (this._searchNotSupportedWarningBorder != null && this._searchNotSupportedWarningBorder.IsFocused)
                {
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Enter && this._hasPanelFocus)
            {
                this.PerformPanelNavigation();
                e.Handled = true;
            }
            else if (this._popup != null && this._popup.IsOpen && (e.Key == Key.Up || e.Key == Key.Down))
            {
                //have mouse (input) focus in the searchresult popup while navigating with keystroke
                UpdatePanelNavigation(e.Key == Key.Up);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter && this.PreselectResult)
            {
                // With PreselectResult, Enter in the text box applies the highlighted result
                // without any arrow navigation. If nothing is highlighted, only the navigation
                // state is reset.
                var entityResultItem = this._searchResultListBox.SelectedItem as EntitySearchResultItem;
                if (entityResultItem != null)
                {
                    this.ApplyResultItem(entityResultItem);
                }
                this.ClearPanelNavigation();
                e.Handled = true;
            }

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// handling of datagrid tab and shift+tab control while in handling of keyboard focus by search control itself
        /// </summary>
        void ParentDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A tunnelling PreviewKeyDown reaches the ancestor DataGrid before this control, so
            // key handling inside a grid is decided here first. This handler also sees keys aimed
            // at other cells, which is why arrow handling checks IsFocused.
            bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) > 0;

            if (e.Key == Key.Tab)
            {
                if (this.IsFocused)
                {
                    //visual studio search control internal behaviour
                    //search reset button is only included in the search control when the search is cleared and one can redo the search
                    //therefore the visual studio behaviour is emulated
                    //navigation via buttons is part of the 2d navigation for this type of search control - navigable by keystroke

                    if (!shift)
                    {
                        this.ClearPanelNavigation();

                        if (this.HasText)
                        {
                            this.IsMouseOverResetSearch = true;
                            this._resetSearchBorder.Focus();
                        }
                        else if (this.ShowSearchNotSupportedWarning && this._searchNotSupportedWarningBorder != null)
                        {
                            this._searchNotSupportedWarningBorder.Focus();
                        }
                        else
                        {
                            this.SetSearchPanelState(false);
                            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            this.EndRowEditingInDataGridScenario();
                        }
                    }
                    else
                    {
                        this.SetSearchPanelState(false);
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                        this.EndRowEditingInDataGridScenario();
                    }
                }
                else if (this.IsMouseOverResetSearch)
                {
                    this.IsMouseOverResetSearch = false;
                    if (!shift)
                    {
                        if (this.ShowSearchNotSupportedWarning && this._searchNotSupportedWarningBorder != null)
                        {
                            this._searchNotSupportedWarningBorder.Focus();
                        }
                        else
                        {
                            this.SetSearchPanelState(false);
                            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            this.EndRowEditingInDataGridScenario();
                        }
                    }
                    else
                    {
                        this.SetSearchPanelState(true);
                        this.Focus();
                    }
                }
                else if (this._searchNotSupportedWarningBorder != null && this._searchNotSupportedWarningBorder.IsFocused)
                {
                    if (!shift)
                    {
                        this.SetSearchPanelState(false);
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        this.EndRowEditingInDataGridScenario();
                    }
                    else
                    {
                        if (this.HasText)
                        {
                            this.IsMouseOverResetSearch = true;
                            this._resetSearchBorder.Focus();
                        }
                        else
                        {
                            this.SetSearchPanelState(true);
                            this.Focus();
                        }
                    }
                }
                else if (this._hasPanelFocus)
                {
                    this.SetSearchPanelState(false);
                    this.EndRowEditingInDataGridScenario();
                    if (!shift)
                    {
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    else
                    {
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    }
                }
                // As in OnPreviewKeyDown, Tab is always consumed, here at grid level.
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                //click the reset search button which is only displayed when the search box has any text content
                if (!this._hasPanelFocus && this._resetSearchBorder.IsFocused)
                {
                    if (this._resetSearchBorder != null && this._resetSearchBorder.IsFocused)
                    {
                        this.IsMouseOverResetSearch = false;
                        ResetSearch();
                        this.Focus();
                        e.Handled = true;
                    }
                }
                else if (!this._hasPanelFocus && !this.HasText)
                {
                    //bypass the click of the reset search button when the search box is empty
                    e.Handled = true;
                }
                else if (e.Key == Key.Enter && this._searchNotSupportedWarningBorder != null && this._searchNotSupportedWarningBorder.IsFocused)
                {
                    e.Handled = true;
                }
                else if (this._hasPanelFocus)
                {
                    // Enter with panel focus selects or toggles the navigated entry instead of
                    // committing or moving the grid row.
                    this.PerformPanelNavigation();
                    e.Handled = true;
                }
            }
            else if (this._popup != null && this._popup.IsOpen)
            {
                //have mouse (input) focus in the searchresult popup while navigating with keystroke
                if (e.Key == Key.Up || e.Key == Key.Down)
                {
                    if (this.IsFocused)
                    {
                        UpdatePanelNavigation(e.Key == Key.Up);
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// resets the search
        /// </summary>
        private void ResetSearchBorder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ResetSearch();
            e.Handled = true;
        }

        /// <summary>
        /// activates the numeric search behaviour
        /// </summary>
        private void SwitchNumericHintBorder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.IsInNumericSearchMode = true;
            e.Handled = true;
        }

        /// <summary>
        /// closes the popup
        /// </summary>
        private void Popup_Closed(object sender, EventArgs e)
        {
            // The closing flag is raised around the watermark update so that any
            // SetSearchPanelState call made while the popup is closing is ignored and cannot
            // reopen it.
            this._isPopupClosing = true;
            CheckWatermarkTextVisibility();
            this._isPopupClosing = false;

            // In multiple selection mode there is no single apply step, so closing the popup is
            // what commits the grid row edit.
            if (EnableMultipleResultSelection)
                EndRowEditingInDataGridScenario();

            if (SearchPopupClosed != null)
                SearchPopupClosed();
        }

        private void Popup_MouseMove(object sender, MouseEventArgs e)
        {
            UpdateVirtualMouseFocus();
        }

        /// <summary>
        /// <para>Public API access to Reset search</para>
        /// </summary>
        public void ResetSearch()
        {
            // This does nothing when the box is already empty. Setting Text runs OnTextChanged,
            // which clears results. IsBusy is then dropped, so a search still running does not
            // keep the busy message.
            if (this.HasText)
            {
                this.Text = String.Empty;
                this.HasText = this.Text.Length > 0;

                if (SearchManager != null)
                {
                    SearchManager.ClearSearchResult();
                }

                this.IsBusy = false;
                CheckFeedback(true);
            }
        }
    }
}
