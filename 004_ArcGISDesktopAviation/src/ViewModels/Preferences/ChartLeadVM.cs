/*
 * Backs the chart lead preference page, mirroring a ChartLeadPreference model into bindable
 * properties and writing user edits back into it. The constructor copies the simple values (line
 * feature class, offset, flips); InitializeAsync must then run to build the dataset list, the From
 * and To text view models, the text symbol and the font editor. Changes in the From and To view
 * models, font choices and style picks are written straight into the model, after which Modified
 * and Complete are recomputed from it. Picking a different line feature class reloads its field
 * list into both text view models, and UndoAllChanges restores everything from the model.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
  internal class ChartLeadVM : PreferenceViewModel
  {
    /// <summary>
    /// Workspace that supplies the dataset names, the field lists and the data connection used by
    /// the expression builder.
    /// </summary>
    private AviationWorkspace _Workspace;

    public ChartLeadVM(ChartLeadPreference model, AviationWorkspace aviationWorkspace)
      : base((PreferenceModel) model)
    {
      this.Model = (object) model;
      this._Workspace = aviationWorkspace;
      // Only the plain values are copied here; the From and To view models, lists and symbol stay
      // null until InitializeAsync runs.
      this.SetModelProperties();
    }

    /// <summary>
    /// Detaches the handlers attached in InitializeAsync, checking for null because InitializeAsync
    /// may never have run.
    /// </summary>
    ~ChartLeadVM()
    {
      if (this.FromField != null)
        this.FromField.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.OnFromFieldChanged);
      if (this.ToField != null)
        this.ToField.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.OnToFieldChanged);
    }

    /// <summary>
    /// Typed view of the base Model; it is null if Model holds anything other than a
    /// ChartLeadPreference.
    /// </summary>
    private ChartLeadPreference _model
    {
      get
      {
        return this.Model as ChartLeadPreference;
      }
    }

    public async Task InitializeAsync()
    {
      // Fills the picker with the workspace's datasets of the mitaDorPolyline geometry type,
      // copied into a new list so the empty entry inserted next does not change the workspace's
      // result.
      this.LineFeatureClasses = new System.Collections.Generic.List<string>((System.Collections.Generic.IEnumerable<string>) this._Workspace.GetDatasetsByGeoType(mitaDorType.mitaDorPolyline));
      // The empty first entry lets the picker show that no line feature class is chosen.
      this.LineFeatureClasses.Insert(0, "");
      this.FromField = new ChartLeadTextViewModel(this._model.FromField);
      // The handler is attached only after the view model is built from the stored From value, so
      // building it does not write back into the model.
      this.FromField.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnFromFieldChanged);
      this.ToField = new ChartLeadTextViewModel(this._model.ToField);
      this.ToField.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnToFieldChanged);
      // With no stored line feature class there is nothing to read fields from, so Fields stays
      // null until the user picks one.
      if (!string.IsNullOrWhiteSpace(this.LineFeatureClass))
      {
        System.Collections.Generic.List<string> fieldsAsync = await this._Workspace.GetFieldsAsync(this.LineFeatureClass, false);
        this.Fields = new System.Collections.Generic.List<string>((System.Collections.Generic.IEnumerable<string>) fieldsAsync);
        this.FromField.UpdateSourceFields(this.Fields);
        this.ToField.UpdateSourceFields(this.Fields);
      }
      // An empty stored symbol means none has been chosen yet, so a default 10 pt bold black
      // Tahoma text symbol is built on the QueuedTask worker thread.
      if (string.IsNullOrWhiteSpace(this._model.Symbol))
      {
        CIMSymbolReference cimSymbolReference = await QueuedTask.Run<CIMSymbolReference>((Func<CIMSymbolReference>) (() => new CIMSymbolReference()
        {
          Symbol = (CIMSymbol) SymbolFactory.Instance.ConstructTextSymbol(ColorFactory.Instance.BlackRGB, 10.0, "Tahoma", "Bold")
        }));
        this.TextSymbol = cimSymbolReference;
      }
      else
        this.TextSymbol = this._model.CIMSymbol;
      // Color and size are read from the symbol just set, whichever branch supplied it.
      this.SymbolColor = this._TextSymbol.Symbol.GetColor();
      this.SymbolSize = this._TextSymbol.Symbol.GetSize();
      System.Collections.Generic.List<CIMTextSymbol> symbols = new System.Collections.Generic.List<CIMTextSymbol>();
      symbols.Add(this._TextSymbol.Symbol as CIMTextSymbol);
      // The font editor reports each font choice through UpdateFonts, which writes it into the
      // current text symbol.
      this._FontVM = new FontViewModel(new Action<string[], string[], FontType[], CIMFontVariation[][]>(this.UpdateFonts));
      await this.FontVM.Initialize(symbols);
      // The change is raised by hand because _FontVM was assigned through the field rather than
      // the FontVM setter.
      this.NotifyPropertyChanged<FontViewModel>((System.Linq.Expressions.Expression<Func<FontViewModel>>) (() => this.FontVM));
      this.ShowFromExpressionBuilderCmd = new RelayCommand((Action) (() => this.ShowExpressionBuilder(true)), true);
      this.ShowToExpressionBuilderCmd = new RelayCommand((Action) (() => this.ShowExpressionBuilder(false)), true);
      this.SymbolCmd = new RelayCommand((Action) (() => this.TextSymbolEdits()), true);
    }

    /// <summary>
    /// Copies the stored values into the bindable properties; UndoAllChanges calls it again to
    /// discard unsaved edits.
    /// </summary>
    protected override void SetModelProperties()
    {
      base.SetModelProperties();
      this.LineFeatureClass = this._model.LineFeatureClass;
      this.Offset = this._model.Offset;
      this.TopFlip = this._model.TopFlip;
      this.BottomFlip = this._model.BottomFlip;
      this.LeftFlip = this._model.LeftFlip;
      this.RightFlip = this._model.RightFlip;
    }

    /// <summary>
    /// The async work runs after the base handling so that a new line feature class reloads the
    /// field list even though event handlers cannot be awaited.
    /// </summary>
    protected override async void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(sender, e);
      await this.OnPropertyChangedAsync(sender, e);
    }

    private async Task OnPropertyChangedAsync(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Only a change of line feature class needs work: its field list is loaded and pushed to
      // both text view models.
      if (e.PropertyName == "LineFeatureClass")
      {
        System.Collections.Generic.List<string> fieldsAsync = await this._Workspace.GetFieldsAsync(this.LineFeatureClass, false);
        this.Fields = new System.Collections.Generic.List<string>((System.Collections.Generic.IEnumerable<string>) fieldsAsync);
        // During construction SetModelProperties sets LineFeatureClass before the From and To view
        // models exist, so the field list is stored but not passed on.
        if (this.FromField != null && this.ToField != null)
        {
          this.FromField.UpdateSourceFields(this.Fields);
          this.ToField.UpdateSourceFields(this.Fields);
        }
      }
    }

    /// <summary>
    /// Rebuilds the model's To entry whenever the To view model's field or expression changes; for
    /// example choosing field NAME stores Type field with Value NAME, and an expression stores its
    /// text with Type expression.
    /// </summary>
    private void OnToFieldChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!(sender is ChartLeadTextViewModel))
        return;
      if (e.PropertyName == "Field" || e.PropertyName == "Expression")
      {
        this._model.ToField = new ChartLeadText()
        {
          Type = this.ToField.IsExpression ? ChartLeadFieldType.expression : ChartLeadFieldType.field,
          Value = this.ToField.IsExpression ? this.ToField.Expression : this.ToField.Field
        };
        // Modified and Complete are taken from the model after the write, so they reflect the
        // stored state rather than the view model.
        this.Modified = this._model.IsEdited;
        this.Complete = this._model.IsComplete;
        this.NotifyPropertyChanged("Modified");
      }
    }

    /// <summary>
    /// Same write-back as OnToFieldChanged, for the From entry.
    /// </summary>
    private void OnFromFieldChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!(sender is ChartLeadTextViewModel))
        return;
      if (e.PropertyName == "Field" || e.PropertyName == "Expression")
      {
        this._model.FromField = new ChartLeadText()
        {
          Type = this.FromField.IsExpression ? ChartLeadFieldType.expression : ChartLeadFieldType.field,
          Value = this.FromField.IsExpression ? this.FromField.Expression : this.FromField.Field
        };
        this.Modified = this._model.IsEdited;
        this.Complete = this._model.IsComplete;
        this.NotifyPropertyChanged("Modified");
      }
    }

    private string _LineFeatureClass;

    public string LineFeatureClass
    {
      get
      {
        return this._LineFeatureClass;
      }
      set
      {
        this.SetProperty<string>(ref this._LineFeatureClass, value, "LineFeatureClass");
      }
    }

    private ChartLeadTextViewModel _FromField;

    public ChartLeadTextViewModel FromField
    {
      get
      {
        return this._FromField;
      }
      set
      {
        this.SetProperty<ChartLeadTextViewModel>(ref this._FromField, value, "FromField");
      }
    }

    private ChartLeadTextViewModel _ToField;

    public ChartLeadTextViewModel ToField
    {
      get
      {
        return this._ToField;
      }
      set
      {
        this.SetProperty<ChartLeadTextViewModel>(ref this._ToField, value, "ToField");
      }
    }

    private double _Offset;

    public double Offset
    {
      get
      {
        return this._Offset;
      }
      set
      {
        this.SetProperty<double>(ref this._Offset, value, "Offset");
      }
    }

    private bool _TopFlip;

    public bool TopFlip
    {
      get
      {
        return this._TopFlip;
      }
      set
      {
        this.SetProperty<bool>(ref this._TopFlip, value, "TopFlip");
      }
    }

    private bool _BottomFlip;

    public bool BottomFlip
    {
      get
      {
        return this._BottomFlip;
      }
      set
      {
        this.SetProperty<bool>(ref this._BottomFlip, value, "BottomFlip");
      }
    }

    private bool _LeftFlip;

    public bool LeftFlip
    {
      get
      {
        return this._LeftFlip;
      }
      set
      {
        this.SetProperty<bool>(ref this._LeftFlip, value, "LeftFlip");
      }
    }

    private bool _RightFlip;

    public bool RightFlip
    {
      get
      {
        return this._RightFlip;
      }
      set
      {
        this.SetProperty<bool>(ref this._RightFlip, value, "RightFlip");
      }
    }

    /// <summary>
    /// Names offered in the line feature class picker, headed by the empty entry added in
    /// InitializeAsync.
    /// </summary>
    private System.Collections.Generic.List<string> _LineFeatureClasses;

    public System.Collections.Generic.List<string> LineFeatureClasses
    {
      get
      {
        return this._LineFeatureClasses;
      }
      set
      {
        this.SetProperty<System.Collections.Generic.List<string>>(ref this._LineFeatureClasses, value, "LineFeatureClasses");
      }
    }

    /// <summary>
    /// Fields of the chosen line feature class, passed to both text view models as their choices.
    /// </summary>
    private System.Collections.Generic.List<string> _Fields;

    public System.Collections.Generic.List<string> Fields
    {
      get
      {
        return this._Fields;
      }
      set
      {
        this.SetProperty<System.Collections.Generic.List<string>>(ref this._Fields, value, "Fields");
      }
    }

    private double _SymbolSize;

    public double SymbolSize
    {
      get
      {
        return this._SymbolSize;
      }
      set
      {
        this.SetProperty<double>(ref this._SymbolSize, value, "SymbolSize");
      }
    }

    private CIMColor _SymbolColor;

    public CIMColor SymbolColor
    {
      get
      {
        return this._SymbolColor;
      }
      set
      {
        this.SetProperty<CIMColor>(ref this._SymbolColor, value, "SymbolColor");
      }
    }

    private FontViewModel _FontVM;

    public FontViewModel FontVM
    {
      get
      {
        return this._FontVM;
      }
      set
      {
        this.SetProperty<FontViewModel>(ref this._FontVM, value, "FontVM");
      }
    }

    /// <summary>
    /// Symbol edited by the font editor and the style picker; its serialized XML is stored in the
    /// model's Symbol.
    /// </summary>
    private CIMSymbolReference _TextSymbol;

    public CIMSymbolReference TextSymbol
    {
      get
      {
        return this._TextSymbol;
      }
      set
      {
        this.SetProperty<CIMSymbolReference>(ref this._TextSymbol, value, "TextSymbol");
      }
    }

    /// <summary>
    /// Order matters: the base undo runs first, then the bindable values, the From and To view
    /// models and the text symbol are reloaded from the model.
    /// </summary>
    protected override void UndoAllChanges()
    {
      base.UndoAllChanges();
      this.SetModelProperties();
      this.FromField.UndoChanges();
      this.ToField.UndoChanges();
      // Raised by hand because the view model instances stay the same and only their content was
      // undone.
      this.NotifyPropertyChanged("FromField");
      this.NotifyPropertyChanged("ToField");
      this.ReloadTextSymbol();
    }

    /// <summary>
    /// Rebuilds the text symbol the same way InitializeAsync does, but reuses the existing font
    /// editor instead of creating a new one.
    /// </summary>
    private async void ReloadTextSymbol()
    {
      if (string.IsNullOrWhiteSpace(this._model.Symbol))
        this.TextSymbol = await QueuedTask.Run<CIMSymbolReference>((Func<CIMSymbolReference>) (() => new CIMSymbolReference()
        {
          Symbol = (CIMSymbol) SymbolFactory.Instance.ConstructTextSymbol(ColorFactory.Instance.BlackRGB, 10.0, "Tahoma", "Bold")
        }));
      else
        this.TextSymbol = this._model.CIMSymbol;
      this.SymbolColor = this._TextSymbol.Symbol.GetColor();
      this.SymbolSize = this._TextSymbol.Symbol.GetSize();
      System.Collections.Generic.List<CIMTextSymbol> symbols = new System.Collections.Generic.List<CIMTextSymbol>();
      symbols.Add(this._TextSymbol.Symbol as CIMTextSymbol);
      await this.FontVM.Initialize(symbols);
    }

    /// <summary>
    /// Opens the Arcade expression builder for the From entry when fromBuilder is true, otherwise
    /// for the To entry, with the data connection of the chosen line feature class.
    /// </summary>
    internal async void ShowExpressionBuilder(bool fromBuilder = true)
    {
      string conStrAsync = await this._Workspace.GetDataConnectionAsync(this.LineFeatureClass);
      // With no connection string the builder gets a null connection instead of a deserialized
      // one.
      CIMDataConnection cimObjectAsync = string.IsNullOrEmpty(conStrAsync) ? (CIMDataConnection) null : await Util.DeserializeCIMObjectAsync<CIMDataConnection>(conStrAsync);
      ExpressionBuilderPopupViewModel builderPopupViewModel = new ExpressionBuilderPopupViewModel(new TextExpressionViewModel(cimObjectAsync, ""));
      builderPopupViewModel.Properties.LabelExpressionEngine = LabelExpressionEngine.Arcade;
      // A plain field is turned into an Arcade expression to start from; for example field NAME
      // opens as $feature.NAME.
      if (fromBuilder)
      {
        if (this.FromField.IsExpression)
          builderPopupViewModel.Properties.Expression = this.FromField.Expression;
        else
          builderPopupViewModel.Properties.Expression = "$feature." + this.FromField.Field;
      }
      else if (this.ToField.IsExpression)
        builderPopupViewModel.Properties.Expression = this.ToField.Expression;
      else
        builderPopupViewModel.Properties.Expression = "$feature." + this.ToField.Field;
      DialogManager.ShowDialog((ViewModelBase) builderPopupViewModel, (ViewModelBase) null, (EventHandler) null);
      // Cancelling or returning an empty expression leaves both entries unchanged.
      if (!builderPopupViewModel.DialogResult.GetValueOrDefault() || string.IsNullOrEmpty(builderPopupViewModel.Properties.Expression))
        return;
      this.NotifyPropertyChanged("Fields");
      if (fromBuilder)
      {
        // IsExpression is set before Expression, so when the Expression change reaches the change
        // handler the model entry is stored with the expression type.
        this.FromField.IsExpression = true;
        this.FromField.Expression = builderPopupViewModel.Properties.Expression;
      }
      else
      {
        this.ToField.IsExpression = true;
        this.ToField.Expression = builderPopupViewModel.Properties.Expression;
      }
    }

    /// <summary>
    /// Only the first font name, style, type and variation are used, since the font editor was
    /// given exactly one symbol; an empty list yields null or the type's default.
    /// </summary>
    private async void UpdateFonts(System.Collections.Generic.IList<string> fontNames, System.Collections.Generic.IList<string> fontStyles, System.Collections.Generic.IList<FontType> fontTypes, System.Collections.Generic.IList<CIMFontVariation[]> fontVariations)
    {
      string fontName = fontNames.FirstOrDefault<string>();
      string fontStyle = fontStyles.FirstOrDefault<string>();
      FontType fontType = fontTypes.FirstOrDefault<FontType>();
      CIMFontVariation[] fontVariation = fontVariations.FirstOrDefault<CIMFontVariation[]>();
      (this._TextSymbol.Symbol as CIMTextSymbol).FontFamilyName = fontName;
      (this._TextSymbol.Symbol as CIMTextSymbol).FontStyleName = fontStyle;
      (this._TextSymbol.Symbol as CIMTextSymbol).FontType = fontType;
      (this._TextSymbol.Symbol as CIMTextSymbol).FontVariationSettings = fontVariation;
      System.Collections.Generic.List<CIMTextSymbol> textSymbols = new System.Collections.Generic.List<CIMTextSymbol>();
      textSymbols.Add(this._TextSymbol.Symbol as CIMTextSymbol);
      // The edited symbol is serialized into the model so that Modified and Complete, read next,
      // take the new font into account.
      this._model.Symbol = this._TextSymbol.ToXml();
      this.Modified = this._model.IsEdited;
      this.Complete = this._model.IsComplete;
      // The font editor is refreshed from the edited symbol so that its display matches what was
      // stored.
      await this.FontVM.Initialize(textSymbols);
    }

    public Task ApplyAsync(System.Collections.Generic.IList<string> fontNames, System.Collections.Generic.IList<string> fontStyles, System.Collections.Generic.IList<FontType> fontTypes, System.Collections.Generic.IList<CIMFontVariation[]> fontVariations)
    {
      return Task.FromResult<int>(0);
    }

    /// <summary>
    /// Opens the style picker for text symbols and, if the user confirms an item with XML,
    /// deserializes it on the QueuedTask worker thread.
    /// </summary>
    private async void TextSymbolEdits()
    {
      if (this.TextSymbol != null)
      {
        CIMSymbolReference result = (CIMSymbolReference) null;
        StyleItemPickerViewModel styleItemPickerViewModel = new StyleItemPickerViewModel("Text Symbol", StyleItemType.TextSymbol, "Text Symbol", (IStyleContentFilterInterop) null);
        styleItemPickerViewModel.StyleItemSearch.ForceNonMapContext = true;
        DialogManager.ShowDialog((ViewModelBase) styleItemPickerViewModel, (ViewModelBase) null, (EventHandler) null);
        result = (CIMSymbolReference) null;
        if (styleItemPickerViewModel.DialogResult.GetValueOrDefault() && styleItemPickerViewModel.SelectedItem?.ItemXml != null)
        {
          await QueuedTask.Run<CIMSymbolReference>((Func<CIMSymbolReference>) (() => result = XmlUtil.DeserializeCIMObject(styleItemPickerViewModel.SelectedItem.ItemXml) as CIMSymbolReference));
        }
        // The as cast leaves result null when the item is not a symbol reference, so the current
        // symbol and the model stay as they were.
        if (result != null)
        {
          this.TextSymbol = result;
          this._model.Symbol = this.TextSymbol.ToXml();
          this.Modified = this._model.IsEdited;
          this.Complete = this._model.IsComplete;
        }
      }
    }

    /// <summary>
    /// Same picker flow as TextSymbolEdits, with a different dialog title, but only TextSymbol is
    /// replaced; the model is not written.
    /// </summary>
    private async Task SymbolProperties()
    {
      try
      {
        CIMSymbolReference result = (CIMSymbolReference) null;
        StyleItemPickerViewModel styleItemPickerViewModel = new StyleItemPickerViewModel("Chart Lead Text Properties", StyleItemType.TextSymbol, "Chart Lead Text", (IStyleContentFilterInterop) null);
        styleItemPickerViewModel.StyleItemSearch.ForceNonMapContext = true;
        DialogManager.ShowDialog((ViewModelBase) styleItemPickerViewModel, (ViewModelBase) null, (EventHandler) null);
        result = (CIMSymbolReference) null;
        if (styleItemPickerViewModel.DialogResult.GetValueOrDefault() && styleItemPickerViewModel.SelectedItem?.ItemXml != null)
        {
          await QueuedTask.Run<CIMSymbolReference>((Func<CIMSymbolReference>) (() => result = XmlUtil.DeserializeCIMObject(styleItemPickerViewModel.SelectedItem.ItemXml) as CIMSymbolReference));
        }
        if (result != null)
          this.TextSymbol = result;
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Bound to the From entry's expression button; created in InitializeAsync, so it is null
    /// before that runs.
    /// </summary>
    public RelayCommand ShowFromExpressionBuilderCmd { get; private set; }

    public RelayCommand ShowToExpressionBuilderCmd { get; private set; }

    /// <summary>
    /// Opens the text symbol style picker through TextSymbolEdits.
    /// </summary>
    public RelayCommand SymbolCmd { get; private set; }
  }
}
