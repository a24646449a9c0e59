/*
 * Shows a list of misspelled word items and offers actions on the selected ones through a context
 * menu that is rebuilt each time it opens. The list's visibility flag follows WordItems: the
 * change callback moves a CollectionChanged subscription to each new collection, and every change
 * recomputes whether any items remain. Menu commands are created on first use and either call
 * host-supplied delegates (ApplySuggestion, ZoomTo) or act through the spelling helpers. Add to
 * dictionary and ignore all also remove the handled words from WordItems, which in turn updates
 * the visibility flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// Interaction logic for SpellCheckControl.xaml
  /// </summary>
  public partial class SpellCheckControl : UserControl
  {
    /// <summary>
    /// Defaults to false and is recomputed whenever WordItems is replaced or its contents change,
    /// becoming true once at least one item is present.
    /// </summary>
    private static readonly DependencyProperty ShowListProperty =
      DependencyProperty.Register("ShowList", typeof(bool), typeof(SpellCheckControl), 
      new FrameworkPropertyMetadata(false) { BindsTwoWayByDefault = false });

    /// <summary>
    /// The default value in metadata is one collection instance, shared by every control that does
    /// not set its own; the context menu and double-click read the selection from here.
    /// </summary>
    private static readonly DependencyProperty SelectedWordItemsProperty =
      DependencyProperty.Register("SelectedWordItems", typeof(ObservableCollection<WordItem>), typeof(SpellCheckControl), 
        new PropertyMetadata(new ObservableCollection<WordItem>()));

    private static readonly DependencyProperty MessageProperty =
      DependencyProperty.Register("Message", typeof(string), typeof(SpellCheckControl), 
      new FrameworkPropertyMetadata(null) { BindsTwoWayByDefault = false });

    /// <summary>
    /// The change callback moves the CollectionChanged subscription from the old collection to the
    /// new one.
    /// </summary>
    private static readonly DependencyProperty WordItemsProperty =
      DependencyProperty.Register("WordItems", typeof(ObservableCollection<WordItem>), typeof(SpellCheckControl),
      new FrameworkPropertyMetadata(null, OnWordItemsChanged) { BindsTwoWayByDefault = false });

    /// <summary>
    /// When null, the menu offers no suggestions and the command does nothing.
    /// </summary>
    private static readonly DependencyProperty ApplySuggestionProperty =
      DependencyProperty.Register("ApplySuggestion", typeof(Action<WordItem, string>), typeof(SpellCheckControl), 
        new FrameworkPropertyMetadata(null){ BindsTwoWayByDefault = false });

    private static readonly DependencyProperty ZoomToProperty =
      DependencyProperty.Register("ZoomTo", typeof(Action<WordItem>), typeof(SpellCheckControl), 
        new FrameworkPropertyMetadata(null) { BindsTwoWayByDefault = false });

    /// <summary>
    /// Kept as a field so each rebuilt menu can reuse this control's icon source.
    /// </summary>
    private Image _zoomIcon = new Image {Source = System.Windows.Application.Current.Resources["ZoomGeneric16"] as ImageSource};

    /// <summary>
    /// Each command is created lazily by its property getter, so the finalizer disconnects only the
    /// ones that were actually requested.
    /// </summary>
    private RelayCommand _applySuggestionCmd;
    private RelayCommand _addToDictionaryCmd;
    private RelayCommand _ignoreAllCmd;
    private RelayCommand _zoomToCmd;

    public SpellCheckControl()
    {
      try
      {
        this.InitializeComponent();
        // Hooked after InitializeComponent because _listBox only exists once the XAML has loaded;
        // a parse failure is written to the console and leaves the handler unattached.
        this._listBox.ContextMenuOpening += this.OnOpenContextMenu;
      }
      catch (System.Windows.Markup.XamlParseException ex)
      {
        Console.WriteLine(ex.StackTrace);
      }
    }

    ~SpellCheckControl()
    {
      // Finalizers run on the finalizer thread, so the handler is removed only when that thread
      // has access to the list box's dispatcher.
      if (this._listBox != null && this._listBox.CheckAccess())
        this._listBox.ContextMenuOpening -= this.OnOpenContextMenu;
      this._applySuggestionCmd?.Disconnect();
      this._addToDictionaryCmd?.Disconnect();
      this._ignoreAllCmd?.Disconnect();
      this._zoomToCmd?.Disconnect();
    }

    // This is here because the ListBox ContextMenu is not initialized until you open it the first time. 
    // This means that if you try to bind the ItemsSource of the ContextMenu to something,
    // the binding may or may not work.
    private void OnOpenContextMenu(object sender, ContextMenuEventArgs args)
    {
      this.UpdateContextMenu();
    }

    private void UpdateContextMenu()
    {
      // A fresh menu per opening makes its items reflect the current selection; when nothing is
      // selected, CreateContextMenu returns null and the menu has no items.
      this._listBox.ContextMenu = new ContextMenu
      {
        DataContext = this,
        ItemsSource = this.CreateContextMenu(),
        PlacementTarget = this._listBox
      };
    }

    private void OnDoubleClickList(object sender, MouseButtonEventArgs args) 
    {
      // With no selection this passes null, which OnZoomTo ignores.
      this.OnZoomTo(this.SelectedWordItems?.FirstOrDefault());
    }

    #region Commands
    // ReSharper disable MemberCanBePrivate.Global

    public ICommand ApplySuggestionCmd
    {
      get { return this._applySuggestionCmd ?? (this._applySuggestionCmd = new RelayCommand(this.OnApplySuggestion, () => true)); }
    }

    internal void OnApplySuggestion(object param)
    {
      if (this.ApplySuggestion == null)
        return;

      // Expects the Tuple<WordItem, string> built for each suggestion item; any other parameter, a
      // missing word or an empty suggestion returns without calling the delegate.
      var tuple = param as Tuple<WordItem, string>;
      var wordItem = (param as Tuple<WordItem, string>)?.Item1;
      var suggestion = tuple?.Item2;
      if (wordItem == null || string.IsNullOrEmpty(suggestion))
        return;

      this.ApplySuggestion(wordItem, suggestion);
    }

    public ICommand AddToDictionaryCmd
    {
      get { return this._addToDictionaryCmd ?? (this._addToDictionaryCmd = new RelayCommand(this.OnAddToDictionary, () => true)); }
    }

    internal void OnAddToDictionary(object param)
    {
      // Snapshotting into an array keeps the loop stable even if removing items from WordItems
      // also changes the passed collection.
      var wordItems = (param as ObservableCollection<WordItem>)?.ToArray();
      if (wordItems == null)
        return;

      var strWords = new string[wordItems.Length];
      // Walks backwards but stores by index, so strWords keeps the selection order; each removal
      // raises CollectionChanged and may clear ShowList.
      for (int i = wordItems.Length - 1; i >= 0; i--)
      {
        strWords[i] = wordItems[i].Word;
        this.WordItems.Remove(wordItems[i]);
      }

      // All words go to the dictionary in one call, for example three selected words become one
      // three-element array.
      FrameworkApplication.SpellingHelper.AddWordsToDictionary(strWords);
    }

    public ICommand IgnoreAllCmd
    {
      get { return this._ignoreAllCmd ?? (this._ignoreAllCmd = new RelayCommand(this.OnIgnoreAll, () => true)); }
    }

    internal void OnIgnoreAll(object param)
    {
      var wordItems = param as ObservableCollection<WordItem>;
      if (wordItems == null)
        return;

      // Iterating the live collection backwards keeps the lower indices valid if a removal from
      // WordItems also removes that entry from the passed collection.
      for (int i = wordItems.Count - 1; i >= 0; i--)
      {
        SpellCheckUtil.IgnoreAll(wordItems[i].Word);
        this.WordItems.Remove(wordItems[i]);
      }
    }

    public ICommand ZoomToCmd
    {
      get {return this._zoomToCmd ?? (this._zoomToCmd = new RelayCommand(this.OnZoomTo, () => true));}
    }

    internal void OnZoomTo(object param)
    {
      if (this.ZoomTo == null)
        return;

      var wordItem = param as WordItem;
      if (wordItem == null)
        return;

      this.ZoomTo(wordItem);
    }

    // ReSharper restore MemberCanBePrivate.Global
    #endregion

    #region Dependency properties
    protected bool ShowList
    {
      get { return (bool) GetValue(ShowListProperty); }
      set { SetCurrentValue(ShowListProperty, value); }
    }

    protected ObservableCollection<WordItem> SelectedWordItems
    {
      get { return (ObservableCollection<WordItem>) GetValue(SelectedWordItemsProperty); }
      set { SetCurrentValue(SelectedWordItemsProperty, value); }
    }

    public string Message
    {
      get { return (string) GetValue(MessageProperty); }
      set { SetCurrentValue(MessageProperty, value); }
    }

    public ObservableCollection<WordItem> WordItems
    {
      get { return (ObservableCollection<WordItem>) GetValue(WordItemsProperty); }
      set { SetCurrentValue(WordItemsProperty, value); }
    }

    private static void OnWordItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var spellCheckControl = d as SpellCheckControl;
      if (spellCheckControl == null)
        return;

      // Unsubscribing from the old collection stops it from still changing ShowList after it has
      // been replaced.
      var oldItems = e.OldValue as ObservableCollection<WordItem>;
      if (oldItems != null)
        oldItems.CollectionChanged -= spellCheckControl.OnWordItemsCollectionChanged;

      var wordItems = (ObservableCollection<WordItem>)e.NewValue;
      if (wordItems != null)
        wordItems.CollectionChanged += spellCheckControl.OnWordItemsCollectionChanged;
      // true if >= 1 items are in the list (showing), false if there are no items in the list (and we hide the list)
      spellCheckControl.ShowList = wordItems?.Any() ?? false;
    }

    private void OnWordItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Any kind of change (add, remove, reset) recomputes the flag from the current WordItems.
      this.ShowList = this.WordItems?.Any() ?? false;
    }

    public Action<WordItem, string> ApplySuggestion
    {
      get { return (Action<WordItem, string>)GetValue(ApplySuggestionProperty); }
      set { SetCurrentValue(ApplySuggestionProperty, value); }
    }

    public Action<WordItem> ZoomTo
    {
      get { return (Action<WordItem>)GetValue(ZoomToProperty); }
      set { SetCurrentValue(ZoomToProperty, value); }
    }
    #endregion

    /// <summary>
    /// Builds the entries in a fixed order: suggestions (or a disabled "no suggestions" item) and a
    /// separator, then Add to dictionary, then a separator and Zoom to. For example, one selected
    /// word with three suggestions and both delegates set gives seven entries, while a multi-word
    /// selection gives only Add to dictionary.
    /// </summary>
    private ObservableCollection<FrameworkElement> CreateContextMenu()
    {
      if (this.SelectedWordItems == null || !this.SelectedWordItems.Any())
        return null;

      var items = new ObservableCollection<FrameworkElement>();

      // Suggestions are looked up only for a single selected word, and only when a delegate exists
      // to apply them.
      if (this.SelectedWordItems.Count == 1 && this.ApplySuggestion != null)
      {
        var suggestions = SpellCheckUtil.GetSuggestions(this.SelectedWordItems.First().Word);
        if (suggestions != null && suggestions.Any())
        {
          foreach (var suggestion in suggestions)
          {
            items.Add(new MenuItem
            {
              Header = suggestion,
              Command = this.ApplySuggestionCmd,
              CommandParameter = new Tuple<WordItem, string>(this.SelectedWordItems.First(), suggestion)
            });
          }
        }
        else
        {
          items.Add(new MenuItem
          {
            Header = SpellCheckRes.NoSuggestions,
            IsEnabled = false
          });
        }

        items.Add(new Separator());
      }

      items.Add(new MenuItem
      {
        Header = SpellCheckRes.AddToDictionary,
        Command = this.AddToDictionaryCmd,
        CommandParameter = this.SelectedWordItems,
      });

      // Zooming needs exactly one target and a host-supplied ZoomTo delegate.
      if (this.SelectedWordItems.Count == 1 && this.ZoomTo != null)
      {
        items.Add(new Separator());

        items.Add(new MenuItem
        {
          Header = SpellCheckRes.ZoomToElement,
          Command = this.ZoomToCmd,
          CommandParameter = this.SelectedWordItems.First(),
          Icon = new Image {Source = _zoomIcon.Source}
        });
      }

      return items;
    }
  }
}
