/*
 * Abstract base for popup page items that also act as cells in a layout grid. It exposes an
 * editor's edit command, popup data and field menus, and wraps a data object given to Initialize.
 * When that data is a CIMMediaInfo, row, column and span properties read and write straight
 * through to it. For any other data they report cell 0,0 with spans of 1 and ignore writes. Extent
 * and ColumnWidth live only in this object. Initialize stores the data, clears the dirty flag,
 * re-announces the grid properties and marks the item initialized. Uninitialize and Dispose clear
 * the editor and data, and most editor-backed members read _pageEditor without a null check.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Core;
using System.Collections.ObjectModel;
using System.Drawing;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
  internal abstract class PageItemViewModel : PageViewModel, IPageItemViewModel, IGridElement
  {
    /// <summary>
    /// Source of the edit command, popup data and field menus; set to null by Dispose and
    /// Uninitialize.
    /// </summary>
    protected IPopupPageEditor _pageEditor;

    /// <summary>
    /// Grid properties test this for CIMMediaInfo to decide whether cell placement can be read or
    /// written.
    /// </summary>
    protected object _data;
    /// <summary>
    /// Local time captured by ToLongTimeString when the instance was created; it does not change
    /// afterwards.
    /// </summary>
    public string TimeStamp { get { return _timeStamp; } }
    protected string _timeStamp = DateTime.Now.ToLongTimeString();

    protected ImageSource _image;

    /// <summary>
    /// Both formats wrap text in the same div, p and span markup. GetPlainDisplayText treats the
    /// normal wrapper with empty content as empty text.
    /// </summary>
    protected static string _HTML_NORMAL_FORMAT = "<div><p><span>{0}</span></p></div>";
    protected static string _HTML_CAPTION_FORMAT = "<div><p><span>{0}</span></p></div>";

    /// <summary>
    /// Only one state is held at a time, so at most one of the IsDragDrop* flags is true.
    /// </summary>
    protected DragDropState _dragDropState = DragDropState.None;

    protected int _requiredLayoutPosition = -1;

    /// <summary>
    /// True by default; only subclasses can change it, through the protected setter.
    /// </summary>
    protected bool _canHaveMultiple = true;

    protected bool _isHtmlSourceMode = false;

    public PageItemViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor)
      : base(pageController)
    {
      _pageEditor = pageEditor;
      IsNewItem = false;
    }

    protected override void Dispose(bool disposing)
    {
      // since this implements IDisposable which implies that a class has
      // disposable objects - so override the dispose method and make sure
      // we dispose of our properties and set our internal variables null

      IsInitialized = false;

      // IsInitialized is cleared first, so StartEditing does nothing from here on. The base call
      // also drops the page controller.
      base.Dispose(disposing);

      this._pageEditor = null;
      _data = null;
    }

    public abstract void RemoveFromPopup();

    #region IPageItemViewModel

    public virtual ICommand EditPopupItemCmd
    {
      get
      {
        return _pageEditor.EditPopupItemCmd;
      }
    }

    public bool CanHaveMultiple
    {
      get
      {
        return _canHaveMultiple;
      }
      protected set
      {
        SetProperty(ref _canHaveMultiple, value, () => CanHaveMultiple);
      }
    }

    public object Data
    {
      get
      {
        return _data;
      }
      set
      {
        SetProperty(ref _data, value, () => Data);
      }
    }

    public ImageSource Image
    {
      get
      {
        return _image;
      }
      set
      {
        SetProperty(ref _image, value, () => Image);
      }
    }

    public bool IsDragDropReplace
    {
      get
      {
        return this._dragDropState == DragDropState.Replace;
      }
    }
    public bool IsDragDropInsertBeforeRow
    {
      get
      {
        return this._dragDropState == DragDropState.InsertBeforeRow;
      }
    }
    public bool IsDragDropInsertAfterRow
    {
      get
      {
        return this._dragDropState == DragDropState.InsertAfterRow;
      }
    }

    public DragDropState DragDropState
    {
      get
      {
        return _dragDropState;
      }
      set
      {
        // The three flags have no backing fields of their own, so they are re-notified after every
        // assignment, even an unchanged one.
        SetProperty(ref _dragDropState, value, () => DragDropState);

        NotifyPropertyChanged("IsDragDropReplace");
        NotifyPropertyChanged("IsDragDropInsertBeforeRow");
        NotifyPropertyChanged("IsDragDropInsertAfterRow");
      }
    }

    public ObservableCollection<PopupInfoField> PopupInfoFields
    {
      get
      {
        // Unlike PopupData below, this does not guard against a released editor.
        return this._pageEditor.PopupData.FieldInfos;
      }
    }

    public PopupData PopupData
    {
      get
      {
        // Null once the editor has been released.
        return _pageEditor?.PopupData;
      }
    }

    public virtual PopupHierarchicalFieldMenuItem FieldsMenu
    {
      get
      {
        return _pageEditor.FieldsMenu;
      }
    }

    public PopupHierarchicalFieldMenuItem AttachmentsFieldsMenu
    {
      get
      {
        return _pageEditor.AttachmentsFieldsMenu;
      }
    }

    public PopupHierarchicalFieldMenuItem NumericFieldsMenu
    {
      get
      {
        return _pageEditor.NumericFieldsMenu;
      }
    }

    /// <summary>
    /// Generic unless a subclass overrides it.
    /// </summary>
    public virtual PopupItemTypes Type
    {
      get
      {
        return PopupItemTypes.Generic;
      }
    }

    public virtual string TypeName
    {
      get
      {
        return LocalResources.PopupsDockPaneRes.TextPopupItem;
      }
    }

    public virtual bool IsHtmlSourceMode
    {
      get
      {
        return _isHtmlSourceMode;
      }
      set
      {
        SetProperty(ref _isHtmlSourceMode, value, "IsHtmlSourceMode");
      }
    }

    public virtual bool IsEditable
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// The callback is handed to the editor; nothing is returned or stored here.
    /// </summary>
    public virtual void CreateFieldsMenu(Action<PopupHierarchicalFieldMenuItem> selectionCallback)
    {
      _pageEditor.GetFieldsMenu(selectionCallback);
    }

    /// <summary>
    /// Order matters: Data is stored before the grid properties are re-announced, because their
    /// getters read it. IsInitialized is set last so that StartEditing is only enabled once all of
    /// this is done.
    /// </summary>
    public override void Initialize(object data)
    {
      base.Initialize(data);

      this.Data = data;

      // Loading data leaves the item clean, not dirty.
      IsDirtyInternal = false;

      UpdateGridElementProperties();

      IsInitialized = true;
    }

    /// <summary>
    /// Once _data is null the grid getters fall back to 0 and 1, and setters ignore writes.
    /// </summary>
    public override void Uninitialize()
    {
      IsInitialized = false;

      base.Uninitialize();

      _pageEditor = null;
      _data = null;
    }

    /// <summary>
    /// Does nothing before Initialize or after Uninitialize or Dispose. Otherwise it runs the
    /// editor's edit command with this item as the parameter, and skips quietly if the editor or
    /// command is null.
    /// </summary>
    public virtual void StartEditing()
    {
      if (!this.IsInitialized)
        return;

      _pageEditor?.EditPopupItemCmd?.Execute(this);
    }

    public bool CanStartEditing
    {
      get
      {
        // Unlike StartEditing, this reads the editor and command without null checks.
        return _pageEditor.EditPopupItemCmd.CanExecute(this);
      }
    }

    public virtual void OnExpressionsChanged(PopupExpressionChangedEventArgs args)
    {
    }

    #endregion IPageItemViewModel

    #region Helpers

    /// <summary>
    /// Uses CleanPlain when Plain holds anything besides spaces, CR and LF, otherwise Encoded when
    /// it does, otherwise empty. For example, Plain "  \r\n" with Encoded "&lt;b&gt;x&lt;/b&gt;"
    /// gives "&lt;b&gt;x&lt;/b&gt;".
    /// </summary>
    protected virtual void SetDisplayText(HtmlTextItem textItem)
    {
      string result = string.Empty;
      if (textItem != null)
      {
        if (!string.IsNullOrEmpty(textItem.Plain?.Trim(new char[] { ' ', '\r', '\n' })))
          result = textItem.CleanPlain;
        else if (!string.IsNullOrEmpty(textItem.Encoded?.Trim(new char[] { ' ', '\r', '\n' })))
          result = textItem.Encoded;
      }

      DisplayText = result;
    }

    /// <summary>
    /// Chooses text the same way as SetDisplayText but does not touch DisplayText. A null item
    /// yields empty, and a result equal to the normal wrapper with empty content is also turned
    /// into empty.
    /// </summary>
    protected static string GetPlainDisplayText(HtmlTextItem textItem)
    {
      if (textItem == null)
        return string.Empty;

      string result = string.Empty;
      if (!string.IsNullOrEmpty(textItem.Plain?.Trim(new char[] { ' ', '\r', '\n' })))
        result = textItem.CleanPlain;
      else if (!string.IsNullOrEmpty(textItem.Encoded?.Trim(new char[] { ' ', '\r', '\n' })))
        result = textItem.Encoded;

      if (result == string.Format(_HTML_NORMAL_FORMAT, ""))
        result = string.Empty;

      return result;
    }

    #endregion Helpers

    #region IGridElement

    /// <summary>
    /// These are composite format strings: doubled braces become single literal braces and {n}
    /// items are filled in by string.Format.
    /// </summary>
    protected static string TextExpressionTemplateFormat = @"return {{ 
  	type : 'text', 
text : '{0}' 
// {1} 
}}";
    protected static string FieldsExpressionTemplateFormat = @"return {{
     type: 'fields',
     //title: '', 
     //description : '',
     fieldInfos:  [{{
           fieldName: ""att1""  // {0}
         }},
         {{
           fieldName: ""att2""  // {0}
         }},
         {{
fieldName: ""att3""  // {0}    
         }}],
     attributes: {{ att1: 2, att2: 3, att3: 4 }}  // {1}
   }}";

    /// <summary>
    /// In the output, "{{expression/expr1}}" becomes "{expression/expr1}".
    /// </summary>
    protected static string ImageExpressionTemplateFormat = @"return {{
    type: 'media',
    // title : '{0}',
    // description : '',
    mediaInfos: [{{
        type : 'image',
        // title : '{1}',
        // caption : '{2}',
        altText : '', // {3}
        value : {{
            linkURL: ""{{expression/expr1}}"",
            sourceURL: ""https://www.vendor.example""
        }}
      }}]
    }}";

    /// <summary>
    /// Format items run from {0} to {6}, so string.Format needs at least seven arguments or it
    /// throws FormatException.
    /// </summary>
    protected static string ChartExpressionTemplateFormat = @"return {{
    type: 'media',
    // title : '{0}',
    attributes : {{att1 : 2, att2 : 3, att3 : 4}},  // {1}
    mediaInfos: [{{
        type : 'piechart', //linechart | barchart | piechart | columnchart
        title : '{2}',
        // caption : '{3}',
        altText : '', // {4}
        value : {{
          fields: [""att1"", ""att2"", ""att3""],  // {5}
          //normalizeField : '',  // {6} 
        }}
}}]
  }}";

    /// <summary>
    /// Items {3} and {4} appear in both media entries, and the highest is {7}, so eight arguments
    /// are needed.
    /// </summary>
    protected static string CarouselExpressionTemplateFormat = @"return {{
    type: 'media',
    // title : '{0}',
    attributes : {{att1 : 2, att2 : 3, att3 : 4}},  // {1}
    mediaInfos: [{{
        type : 'image',
        // title : '{2}',
        // caption : '{3}',
        altText: '', // {4}
        value : {{
            linkURL: ""{{expression/expr1}}"",
            sourceURL: ""https://www.vendor.example""
        }}
      }},{{
type: 'piechart', //linechart | barchart | piechart | columnchart
        title: '{5}',
        // caption : '{3}',
        altText: '', // {4}
        value:
  {{
  fields: [""att1"", ""att2"", ""att3""],  // {6}
          //normalizeField : '',  // {7} 
        }}
}}]
    }}";

    /// <summary>
    /// Extent and ColumnWidth are never written to _data, unlike the cell placement below.
    /// </summary>
    private Rect _extent = new Rect(0, 0, 1, 1);
    /// <summary>
    /// 100 matches the Extent setter's scaling of the default width 1.
    /// </summary>
    private double _columnWidth = 100;

    public virtual int Row
    {
      get
      {
        // Only CIMMediaInfo data carry cell placement, so any other data reports row 0.
        if (_data is CIMMediaInfo)
          return (_data as CIMMediaInfo).Row;

        return 0;
      }
      set
      {
        if (!(_data is CIMMediaInfo))
          return;

        (_data as CIMMediaInfo).Row = value;
        // CellExtent is built from this value, so it is notified as well.
        NotifyPropertyChanged("Row");
        NotifyPropertyChanged("CellExtent");
      }
    }

    public virtual int RowSpan
    {
      get
      {
        if (_data is CIMMediaInfo)
          return (_data as CIMMediaInfo).RowSpan;

        return 1;
      }
      set
      {
        // Negative spans are rejected before the type check; zero is accepted.
        if (value < 0)
          return;

        if (!(_data is CIMMediaInfo))
          return;

        (_data as CIMMediaInfo).RowSpan = value;
        NotifyPropertyChanged("RowSpan");
        NotifyPropertyChanged("CellExtent");
      }
    }

    public virtual int Column
    {
      get
      {
        if (_data is CIMMediaInfo)
          return (_data as CIMMediaInfo).Column;

        return 0;
      }
      set
      {
        if (!(_data is CIMMediaInfo))
          return;

        (_data as CIMMediaInfo).Column = value;
        NotifyPropertyChanged("Column");
        NotifyPropertyChanged("CellExtent");
      }
    }

    public virtual int ColumnSpan
    {
      get
      {
        if (_data is CIMMediaInfo)
          return (_data as CIMMediaInfo).ColumnSpan;

        return 1;
      }
      set
      {
        if (value < 0)
          return;

        if (!(_data is CIMMediaInfo))
          return;

        (_data as CIMMediaInfo).ColumnSpan = value;
        NotifyPropertyChanged("ColumnSpan");
        NotifyPropertyChanged("CellExtent");
      }
    }

    public virtual double ColumnWidth
    {
      get
      {
        return _columnWidth;
      }
      set
      {
        if (value < 0)
          return;

        _columnWidth = value;
        NotifyPropertyChanged("ColumnWidth");
      }
    }

    /// <summary>
    /// Data with ColumnSpan 3 gives true; data that is not media always gives false.
    /// </summary>
    public virtual bool IsMultipleSpan
    {
      get
      {
        return RowSpan > 1 || ColumnSpan > 1;
      }
    }

    private bool _isSelected = false;

    public virtual bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        // Notifies even when the value is unchanged.
        _isSelected = value;
        NotifyPropertyChanged("IsSelected");
      }
    }

    public double PercentTop
    {
      get
      {
        return _extent.Y;
      }
      set
      {
        _extent.Y = value;
        NotifyPropertyChanged("PercentTop");
        NotifyPropertyChanged("Extent");
      }
    }

    public double PercentLeft
    {
      get
      {
        return _extent.X;
      }
      set
      {
        _extent.X = value;
        NotifyPropertyChanged("PercentLeft");
        NotifyPropertyChanged("Extent");
      }
    }

    public double PercentWidth
    {
      get
      {
        return _extent.Width;
      }
      set
      {
        // A width of 0.3 sets ColumnWidth to 30 first. A negative width leaves ColumnWidth alone
        // but is still stored.
        ColumnWidth = value * 100;

        _extent.Width = value;
        NotifyPropertyChanged("PercentWidth");
        NotifyPropertyChanged("Extent");
      }
    }

    public double PercentHeight
    {
      get
      {
        return _extent.Height;
      }
      set
      {
        _extent.Height = value;
        NotifyPropertyChanged("PercentHeight");
        NotifyPropertyChanged("Extent");
      }
    }

    public Rect Extent
    {
      get
      {
        return _extent;
      }
      set
      {
        _extent = value;
        ColumnWidth = _extent.Width * 100;
        NotifyPropertyChanged("Extent");
      }
    }

    public Rectangle CellExtent
    {
      get
      {
        // X is Column, Y is Row, Width is ColumnSpan and Height is RowSpan.
        return new Rectangle(Column, Row, ColumnSpan, RowSpan);
      }
      set
      {
        // Each setter writes one field of media data and raises its own notifications. For other
        // data every write is dropped, yet CellExtent is still notified.
        Row = value.Y;
        Column = value.X;
        RowSpan = value.Height;
        ColumnSpan = value.Width;
        NotifyPropertyChanged("CellExtent");
      }
    }

    /// <summary>
    /// Called after Data changes because the grid getters read it. IsMultipleSpan and CellExtent
    /// are not included.
    /// </summary>
    protected void UpdateGridElementProperties()
    {
      NotifyPropertyChanged("Row");
      NotifyPropertyChanged("RowSpan");
      NotifyPropertyChanged("Column");
      NotifyPropertyChanged("ColumnSpan");
      NotifyPropertyChanged("IsSelected");
    }

    /// <summary>
    /// Copies only cell placement between the two definitions and leaves this instance untouched.
    /// Extent and ColumnWidth are not part of the data.
    /// </summary>
    public void CopyCellInfo(CIMMediaInfo source, CIMMediaInfo dest)
    {
      dest.Row = source.Row;
      dest.Column = source.Column;
      dest.RowSpan = source.RowSpan;
      dest.ColumnSpan = source.ColumnSpan;
    }

    /// <summary>
    /// Returning to None turns all three IsDragDrop* flags false.
    /// </summary>
    public virtual void Reset()
    {
      DragDropState = DragDropState.None;
    }

    #endregion IGridElement

    #region Commit

    /// <summary>
    /// When CanCommitDefinition is false this returns a completed task without committing;
    /// otherwise the message is passed to the popup data's commit.
    /// </summary>
    protected virtual Task CommitDefinition(string message = "")
    {
      if (!CanCommitDefinition)
        return Task.CompletedTask;

      return _pageEditor?.PopupData?.CommitPopupInfo(message);
    }

    #endregion Commit

    #region Page Loaded

    private RelayCommand _pageLoadedCmd = null;

    /// <summary>
    /// IControlFocus is checked before UIElement, so a control implementing both gets its own
    /// Focus. Any other parameter is ignored.
    /// </summary>
    protected virtual void OnPageLoaded(object parameter)
    {
      if (parameter is IControlFocus)
      {
        (parameter as IControlFocus).Focus();
        return;
      }

      if (parameter is UIElement)
      {
        (parameter as UIElement).Focus();
        return;
      }
    }

    public ICommand PageLoadedCmd
    {
      get
      {
        // Created on first access and reused after that; its can-execute check always returns
        // true.
        if (_pageLoadedCmd == null)
        {
          _pageLoadedCmd = new RelayCommand((x) =>
            {
              OnPageLoaded(x);
            }, (x) =>
            {
              return true;
            }, true, true);
        }

        return _pageLoadedCmd;
      }
    }

    #endregion Page Loaded
  }
}
