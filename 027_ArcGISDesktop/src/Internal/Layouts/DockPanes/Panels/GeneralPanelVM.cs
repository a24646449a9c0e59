/*
 * View model for a layout properties panel that shows and edits the name, visibility, locking and
 * alt text of the selected layout elements. Query reads the starting values from the selection,
 * stores them in the backing fields and raises change notifications for each bound property.
 * Visibility and locking are applied as soon as their setters see a real change. Name and alt text
 * are applied only when NameCmd or AltTextCmd runs. Create must run before those commands are
 * bound, and Dispose disconnects them.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class GeneralPanelVM : ElementPanelVMBase, IDataErrorInfo
  {
    /// <summary>
    /// Name of the first selected element when Query ran; validation skips the uniqueness check
    /// while Name still equals it, so an unchanged name is not reported as clashing with itself.
    /// </summary>
    private string _originalName = null;
    private string _name;
    /// <summary>
    /// Null when InitialValue supplies no value; the setters ignore null, so this state is shown
    /// but never committed.
    /// </summary>
    private bool? _isVisible;
    private bool? _isLocked;
    private string _altText = null;
    /// <summary>
    /// Backing field for ShowLocking; Query sets it from the first element only.
    /// </summary>
    public bool _showLocking = true;

    internal override void Create()
    {
      NameCmd = new RelayCommand(() => OnNameEnter(), true);
      AltTextCmd = new RelayCommand(() => OnAltTextEnter(), true);
    }

    internal override void Dispose()
    {
      if (NameCmd != null)
      {
        NameCmd.Disconnect();
        NameCmd = null;
      }
      if (AltTextCmd != null)
      {
        AltTextCmd.Disconnect();
        AltTextCmd = null;
      }
    }

    internal override string Caption
    {
      get { return Resources.GeneralOptions; }
    }

    internal override Task Query()
    {
      // With no selection this returns a completed task without calling base.Query, so the fields
      // keep their earlier values and no notifications are raised.
      if (_elements == null || _elements.Length < 1)
        return Task.FromResult(0);

      _originalName = _elements[0].CIMElement?.Name;

      _name = InitialValue("Name", string.Empty);
      _isVisible = InitialValue<bool?>("Visible", null);
      _isLocked = InitialValue<bool?>("Locked", null);
      _showLocking = _elements[0].CanLock;
      _altText = QueryAltText();

      // The fields were assigned directly, bypassing SetProperty, so each bound property is
      // notified here; ShowAltText has no field but depends on the new selection.
      NotifyPropertyChanged("Name");
      NotifyPropertyChanged("IsVisible");
      NotifyPropertyChanged("IsLocked");
      NotifyPropertyChanged("ShowLocking");
      NotifyPropertyChanged("ShowAltText");
      NotifyPropertyChanged("AltText");

      return base.Query();
    }

    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, () => Name); }
    }
    public RelayCommand NameCmd { get; private set; }
    internal async void OnNameEnter()
    {
      await CommitNameAsync(Name);
    }
    internal Task CommitNameAsync(string name)
    {
      // A non-empty error from the IDataErrorInfo indexer stops the commit, so a blank or clashing
      // name is never written.
      if (!string.IsNullOrEmpty(this["Name"]))
        return Task.FromResult(0);

      WriteValue("Name", name);

      return CommitAsync(Resources.OperationRenameElement, true);
    }

    public bool? IsVisible
    {
      get { return _isVisible; }
      set
      {
        // Assigning null does nothing, and a commit starts only when SetProperty reports that the
        // value changed.
        if (!value.HasValue) return;

        if (SetProperty(ref _isVisible, value, () => IsVisible))
        {
          CommitIsVisibleAsync(value.Value);
        }
      }
    }
    /// <summary>
    /// Every selected element receives the same flag, matched by name; for example, three selected
    /// elements and isVisible false give flags {false, false, false}.
    /// </summary>
    internal Task CommitIsVisibleAsync(bool isVisible)
    {
      WriteValue("Visible", isVisible);

      // an array the length of the selected elements
      bool[] flags = new bool[_cimElements.Length];
      // flag all selected elements with isVisible
      for (int i = 0; i < _cimElements.Length; i++)
      {
        flags[i] = isVisible;
      }

      // get the selected element names
      string[] names = _cimElements.Select((cimElement) => { return cimElement.Name; }).ToArray();

      // set the visibility flags for the selected elements
      return ElementUtil.SetElementFlagAsync(_container, names, ElementFlagTypes.VisibilityFlag, flags, Progressor.None);
    }

    public bool? IsLocked
    {
      get { return _isLocked; }
      set
      {
        // Works like IsVisible: null is ignored and only a changed value starts
        // CommitIsLockedAsync.
        if (!value.HasValue) return;

        if (SetProperty(ref _isLocked, value, () => IsLocked))
        {
          CommitIsLockedAsync(value.Value);
        }
      }
    }

    public bool ShowLocking
    {
      get { return _showLocking; }
      set { SetProperty(ref _showLocking, value, () => ShowLocking); }
    }

    internal Task CommitIsLockedAsync(bool isLocked)
    {
      WriteValue("Locked", isLocked);

      // an array the length of the selected elements
      bool[] flags = new bool[_cimElements.Length];
      // flag all selected elements with isLocked
      for (int i = 0; i < _cimElements.Length; i++)
      {
        flags[i] = isLocked;
      }

      // get the selected element names
      string[] names = _cimElements.Select((cimElement) => { return cimElement.Name; }).ToArray();

      // set the locking flags for the selected elements
      return ElementUtil.SetElementFlagAsync(_container, names, ElementFlagTypes.LockedFlag, flags, Progressor.None);
    }

    /// <summary>
    /// set the AltText for the panel based upon the selected Elements
    /// </summary>
    /// <returns></returns>
    private string QueryAltText()
    {
      // bail if there are no selected elements
      if (_elements == null || !_elements.Any()) return null;
      // select the first Elements AltText - this will either set the panel AltText to the correct value (if all the items have are
      // the same) or to empty (if at least one doesnt match the first)
      string altText = _elements[0].GetCustomProperty(@"AltText");
      // Element 0 is the baseline, so the loop starts at 1; for the values "A", "A", "B" the
      // result is the empty string, and a single element returns its own value.
      for (int i = 1; i < _elements.Length; i++)
      {
        string newText = _elements[i].GetCustomProperty(@"AltText");
        if (altText != newText)
        {
          // empty
          altText = string.Empty;
          break;
        }
      }

      // return the result
      return altText;
    }

    public bool ShowAltText
    {
      get
      {
        // bail if there are not selected elements
        if (_elements == null || !_elements.Any()) return false;
        // only show the altText for groups of pictures, maps etc
        foreach (Element element in _elements)
        {
          // Returns true as soon as any one element has a listed type, so a mixed selection that
          // holds one picture still shows the alt text field.
          switch (element.ElementType)
          {
            case LayoutElementType.Picture:
            case LayoutElementType.PolygonMapFrame:
            case LayoutElementType.RectangleMapFrame:
            case LayoutElementType.CircleMapFrame:
            case LayoutElementType.EllipseMapFrame:
            case LayoutElementType.Chart:
            case LayoutElementType.TopoNorthArrow:
            case LayoutElementType.MeterReferenceGuide:
            case LayoutElementType.ElevationGuideBar:
            case LayoutElementType.SlopeGuide:
            case LayoutElementType.TerrainObstacleProfile:
            case LayoutElementType.ProductFeatureGuide:
            case LayoutElementType.ProductGridStreetIndex:
            case LayoutElementType.GlossaryTable:
            case LayoutElementType.LassoMapFrame:
            case LayoutElementType.DynamicPicture:
              // show it
              return true;
          }
        }
        return false;
      }
    }
    public string AltText
    {
      get { return _altText; }
      set { SetProperty(ref _altText, value, () => AltText); }
    }
    public RelayCommand AltTextCmd { get; private set; }
    internal async void OnAltTextEnter()
    {
      await CommitAltTextAsync(AltText);
    }

    internal Task CommitAltTextAsync(string altText)
    {
      // bail if there are no selected elements
      if (_elements == null || !_elements.Any()) return Task.FromResult(0);
      // The same text is written to every selected element on the QueuedTask thread, which
      // replaces any values that differed before.
      return QueuedTask.Run(() =>
      {
        foreach (Element element in _elements)
        {
          element.SetCustomProperty("AltText", altText);
        }
      });
    }

    protected override string ValidateProperty(string propertyName)
    {
      if (_elements == null)
        return null;

      // The name rules apply only to a single selected element with a container; with several
      // elements selected, Name never reports an error.
      if (propertyName == "Name" && _elements.Length == 1 && _container != null)
      {
        if (DataErrorUtil.IsBlank(Name))
        {
          return Resources.ElementMustHaveAName;
        }

        if (_originalName != Name)
        {
          // Uniqueness is checked on the trimmed name, while CommitNameAsync writes Name as
          // entered.
          string trimmedName = Name.Trim();
          if (!LayoutUtil.IsNameUnique(_container, trimmedName))
          {
            return Resources.ElementNameMustBeUnique;
          }
        }
      }
      return null;
    }
  }
}
