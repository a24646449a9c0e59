/*
 * Panel view model that shows and edits the text of layout elements. Query reads the text, the
 * dynamic-tag state and, for paragraphs, the fitting strategy, minimum font size, columns, column
 * gap and margin from `_elements`, then raises change notifications so bindings refresh. Text
 * edits are staged with WriteValue and applied by CommitAsync when the text box loses focus or
 * TextEnterCmd runs. Fitting strategy and minimum font size are instead written as custom CIM
 * properties on each TextElement inside a QueuedTask and applied with DoUpdateOperation. Create
 * must run before the commands are bound, and Dispose disconnects them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;
using ServiceContracts;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal partial class TextPanelVM : GeneralPanelVM
  {
    private bool _isTextEnabled = true;
    private string _dynamicToolTip;
    private string _text;
    private bool _textIsFocused;
    /// <summary>
    /// Null means the paragraphs disagree, or there was no TextElement to read.
    /// </summary>
    private ParagraphFittingStrategy? _fittingStrategy;
    private double? _minFontSize;
    private int? _columns = 1;
    private double? _columnGap = 1;
    private double? _margin = 1;
    /// <summary>
    /// Static, so every instance of this panel shares one value; Query resets it from the current
    /// text.
    /// </summary>
    private static bool _showDynamicView = true;

    internal override void Create()
    {
      base.Create();
      TextEnterCmd = new RelayCommand(OnTextEnter, true);
      ShowHelpCmd = new RelayCommand(id => OnShowHelp(id), () => true, true, true);
    }

    internal override void Dispose()
    {
      if (TextEnterCmd != null)
      {
        TextEnterCmd.Disconnect();
        TextEnterCmd = null;
      }
      if (ShowHelpCmd != null)
      {
        ShowHelpCmd.Disconnect();
        ShowHelpCmd = null;
      }
      base.Dispose();
    }

    internal override async Task Query()
    {
      // With no elements, Query returns before the base query, and every field keeps its previous
      // value.
      if (_elements == null || _elements.Length < 1)
        return;

      // Text editing is turned off while inline editing is active in the layout.
      _isTextEnabled = !LayoutsModule.IsInlineEditing;
      NotifyPropertyChanged("IsTextEnabled");

      // In test mode the field is not set, and the DynamicToolTip getter falls back to the same
      // resource.
      if (!FrameworkApplication.TestMode)
      {
        _dynamicToolTip = Resources.DynamicTextTagsTip;
        NotifyPropertyChanged(nameof(DynamicToolTip));
      }
      _text = InitialValue("Graphic.Text", string.Empty);
      NotifyPropertyChanged("Text");
      _showDynamicView = HasDynamicTags;
      NotifyPropertyChanged(nameof(ShowDynamicView));

      if (IsParagraph)
      {
        var strategies = _elements?.OfType<TextElement>().Select(e => e.FittingStrategy);
        // A value is shown only when all TextElements agree. For example, two AdjustFontSize
        // paragraphs and one with another strategy give two distinct values, so the result is
        // null. No TextElements also gives null.
        _fittingStrategy = strategies != null && strategies.Any() && strategies.Distinct()?.Count() == 1 ? strategies.FirstOrDefault() : null;
        NotifyPropertyChanged("FittingStrategy");
        var minFontSizes = _elements?.OfType<TextElement>().Select(e => e.MinimumFontSize);
        _minFontSize = minFontSizes != null && minFontSizes.Any() && minFontSizes.Distinct()?.Count() == 1 ? minFontSizes.FirstOrDefault() : null;
        NotifyPropertyChanged("MinFontSize");

        NotifyPropertyChanged("IsMinFontSizeEnabled");

        _columns = InitialValue("Graphic.ColumnCount", 1);
        NotifyPropertyChanged("Columns");
        _columnGap = InitialValue("Graphic.ColumnGap", 0d);
        NotifyPropertyChanged("ColumnGap");
        _margin = InitialValue("Graphic.Margin", 0d);
        NotifyPropertyChanged("Margin");
      }

      NotifyPropertyChanged("InText");
      NotifyPropertyChanged("HasDynamicTags");
      NotifyPropertyChanged("IsSpellCheckingEnabled");
      NotifyPropertyChanged("IsParagraph");
      NotifyPropertyChanged("IsFittingStrategyEnabled");

      // The base query runs after this panel's own fields are filled and notified.
      await base.Query();
    }

    internal override string Caption => Resources.TextOptions;

    /// <summary>
    /// Only the first element is checked for spell-check support, and any dynamic tag turns spell
    /// checking off.
    /// </summary>
    public bool IsSpellCheckingEnabled => !HasDynamicTags && FrameworkApplication.ApplicationProperties.IsSpellCheckingEnabled && (_elements?.FirstOrDefault()?.SupportsSpellCheck ?? false);

    public string DynamicToolTip
    {
      get => !string.IsNullOrEmpty(_dynamicToolTip) ? _dynamicToolTip : Resources.DynamicTextTagsTip;
      set
      {
        if (!SetProperty(ref _dynamicToolTip, value, () => DynamicToolTip))
          return;
        // Updates a screen tip that is already open, so the new text shows without reopening it.
        if (ScreenTipService.CurrentScreenTip != null)
        {
          ScreenTipService.CurrentScreenTip.Description = DynamicToolTip;
        }
      }
    }

    public bool ShowDynamicView
    {
      get
      {
        return _showDynamicView;
      }
      set
      {
        // Setting true is stored as false when the text has no dynamic tags.
        SetProperty(ref _showDynamicView, HasDynamicTags & value, () => ShowDynamicView);
      }
    }

    /// <summary>
    /// A plain substring search, so any "&lt;dyn" anywhere counts. Null text makes the lifted
    /// comparison false.
    /// </summary>
    public bool HasDynamicTags => _text?.IndexOf("<dyn") >= 0;

    public string Text
    {
      get => _text;
      set
      {
        // Null assignments from the binding are ignored, so `_text` is only set to null if
        // InitialValue returns null.
        if (value == null)
          return;
        if (!SetProperty(ref _text, value, () => Text))
          return;
        // InText is not notified here, so bindings on it refresh only after Query or a commit, not
        // on every keystroke.
        NotifyPropertyChanged("HasDynamicTags");
        NotifyPropertyChanged("IsSpellCheckingEnabled");
      }
    }

    public string InText => _text;

    public bool IsTextEnabled
    {
      get
      {
        // Editing needs exactly one element, whatever `_isTextEnabled` holds.
        return IsSingle && _isTextEnabled;
      }
      set
      {
        SetProperty(ref _isTextEnabled, value, () => IsTextEnabled);
      }
    }

    internal static TextPanelVM Current
    {
      get
      {
        // Walks dock pane, then plug-in, then panel, and returns null as soon as one step is not
        // the expected type.
        var elementDockpane = FrameworkApplication.DockPaneManager.Find("esri_layouts_elementDockPane") as ElementDockPaneVM;
        if (elementDockpane == null) return null;
        var elementOptionsPlugInVM = elementDockpane.PlugInVM as ElementOptionsPlugInVM;
        if (elementOptionsPlugInVM == null) return null;
        return elementOptionsPlugInVM.PanelVM as TextPanelVM;
      }
    }

    public bool TextIsFocused
    {
      get => _textIsFocused;
      set
      {
        // Only a change from focused to unfocused commits the text, so losing focus acts like
        // pressing Enter.
        if (_textIsFocused && !value)
        {
          OnTextEnter();
        }
        _textIsFocused = value;
      }
    }

    public RelayCommand TextEnterCmd
    {
      get; private set;
    }

    internal async void OnTextEnter()
    {
      // Commits when the text differs from the stored value, or when the report hook reports a
      // pending text change even though the text is equal.
      bool textHasChange = InitialValue("Graphic.Text", string.Empty) != Text || (LayoutsModule.ReportHook?.HasReportTextChange() == true);
      if (textHasChange)
      {
        await CommitTextAsync(Text);
        NotifyPropertyChanged("InText");
      }
    }

    internal Task CommitTextAsync(string text)
    {
      // The value must be staged before CommitAsync applies it under the update-texts operation
      // name.
      WriteValue("Graphic.Text", text);
      return CommitAsync(Resources.OperationUpdateTexts);
    }

    public RelayCommand ShowHelpCmd
    {
      get; private set;
    }

    internal void OnShowHelp(object o)
    {
      var topic = (string)o;
      // A null or empty topic opens no help.
      if (!string.IsNullOrEmpty(topic))
        FrameworkApplication.ShowHelpTopic(topic);
    }

    internal static bool ElementIsParagraph(Element e)
    {
      // Only the four paragraph element types count, and null is never a paragraph.
      if (e == null)
        return false;

      var type = e.ElementType;

      if (type == LayoutElementType.TextParagraph ||
          type == LayoutElementType.CircleParagraph ||
          type == LayoutElementType.EllipseParagraph ||
          type == LayoutElementType.RectangleParagraph)
        return true;

      return false;
    }

    public bool IsParagraph
    {
      get
      {
        // An empty set is not a paragraph set, and one non-paragraph makes the whole set false.
        if (_elements == null || !_elements.Any())
          return false;

        foreach (var element in _elements)
        {
          if (!ElementIsParagraph(element))
            return false;
        }

        return true;
      }
    }

    public bool IsFittingStrategyEnabled
    {
      get
      {
        // Needs a layout view, all elements being paragraphs, and a container that is not a Layout
        // with a report.
        if (LayoutsModule.ActiveElementView is LayoutViewInternal && IsParagraph && (_container as Layout)?.FindReport() == null)
        {
          // Fitting strategies only supported for rectangle paragraphs
          return _elements.All(e => e.ElementType == LayoutElementType.RectangleParagraph);
        }
        return false;
      }
    }

    public ParagraphFittingStrategy? FittingStrategy
    {
      get => _fittingStrategy;
      set
      {
        // Fire and forget. The field changes only inside CommitFittingStrategy, and only for a new
        // non-null value.
        _ = CommitFittingStrategy(value);
      }
    }
    internal async Task CommitFittingStrategy(ParagraphFittingStrategy? strategy)
    {
      // Clearing the selection to null writes nothing.
      if (!strategy.HasValue)
        return;

      var paragraphs = _elements.OfType<TextElement>();
      if (paragraphs == null || !paragraphs.Any())
        return;

      // Runs only when the strategy actually changes. IsMinFontSizeEnabled is re-notified because
      // it depends on the strategy.
      if (SetProperty(ref _fittingStrategy, strategy.Value, () => FittingStrategy))
      {
        NotifyPropertyChanged("IsMinFontSizeEnabled");

        await QueuedTask.Run(async () =>
        {
          // Committing stays true while the custom properties are written and the update operation
          // runs.
          Committing = true;
          foreach (var paragraph in paragraphs)
          {
            // The enum is stored as its integer value in text form.
            Element.SetCustomProperty(paragraph.CIMElement, "paragraphFitting", ((int)strategy.Value).ToString());
          }

          await DoUpdateOperation(_container, Resources.OperationUpdateTexts);
          Committing = false;
        });
      }
    }

    public double? MinFontSize
    {
      get => _minFontSize;
      set
      {
        _ = CommitMinFontSize(value);
      }
    }

    internal async Task CommitMinFontSize(double? minFontSize)
    {
      if (!minFontSize.HasValue)
        return;

      var paragraphs = _elements.OfType<TextElement>();
      if (paragraphs == null || !paragraphs.Any())
        return;

      // As with the fitting strategy, nothing is written unless the value differs from the current
      // field.
      if (SetProperty(ref _minFontSize, minFontSize.Value, () => MinFontSize))
      {
        await QueuedTask.Run(async () =>
        {
          Committing = true;
          foreach (var paragraph in paragraphs)
          {
            // The number is written with the current culture's default double formatting.
            Element.SetCustomProperty(paragraph.CIMElement, "paragraphMinSize", minFontSize.Value.ToString());
          }

          await DoUpdateOperation(_container, Resources.OperationUpdateTexts);
          Committing = false;
        });
      }
    }

    /// <summary>
    /// Minimum font size applies only to the AdjustFontSize strategy, so a null (mixed) strategy
    /// disables it.
    /// </summary>
    public bool IsMinFontSizeEnabled => _fittingStrategy == ParagraphFittingStrategy.AdjustFontSize;

    public int? Columns
    {
      get => _columns;
      set
      {
        // The field updates even for null, but only a non-null changed value is committed.
        if (!SetProperty(ref _columns, value, () => Columns) || !value.HasValue)
          return;

        _ = SetColumnsAsync(value.Value);
      }
    }

    internal Task SetColumnsAsync(int columns)
    {
      WriteValue("Graphic.ColumnCount", columns);
      return CommitAsync(Resources.OperationUpdateTexts);
    }

    public double? ColumnGap
    {
      get => _columnGap;
      set
      {
        // Same pattern as Columns: null is kept in the field but never written to the elements.
        if (!SetProperty(ref _columnGap, value, () => ColumnGap) || !value.HasValue)
          return;

        _ = SetColumnGapAsync(value.Value);
      }
    }
    internal Task SetColumnGapAsync(double columnGap)
    {
      WriteValue("Graphic.ColumnGap", columnGap);
      return CommitAsync(Resources.OperationUpdateTexts);
    }

    public double? Margin
    {
      get => _margin;
      set
      {
        // Same pattern as Columns: null is kept in the field but never written to the elements.
        if (!SetProperty(ref _margin, value, () => Margin) || !value.HasValue)
          return;

        _ = SetMarginAsync(value.Value);
      }
    }

    internal Task SetMarginAsync(double margin)
    {
      WriteValue("Graphic.Margin", margin);
      return CommitAsync(Resources.OperationUpdateTexts);
    }
  }
}
