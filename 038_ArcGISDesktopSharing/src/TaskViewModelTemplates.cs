/*
 * Builds tree-view models for sharing geoprocessing tools from tool XML. GPTaskViewModel reads the
 * tool's name, display name, description and Param elements into TaskParameter objects. It then
 * reads flags that decide whether the output feature service and output image service options are
 * shown, enabled and checked, seeding them from the parent sharing view model. Its enable setters
 * remember the checked state while an option is disabled and restore it when it is enabled again.
 * DataType parses a datatype element tree, classifies it by name and can write it back to XML.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Sharing
{
  internal class GPTaskViewModel : TreeViewItemViewModel
  {
    private bool _addOutputFeatureServiceParameter;
    private bool _addOutputImageService;
    private string _description;
    private string _displayName;
    private bool _doEmptyAllValues;
    private bool _enableAddOutputImageService;
    private bool _enableOutputFeatureServiceButton;
    /// <summary>
    /// Null when no checked state is held; set while an option is disabled or not yet enabled, and
    /// cleared once it is restored.
    /// </summary>
    private bool? _previousState_AddOutputFeatureServiceParameter;
    private bool? _previousState_AddOutputImageService;
    private readonly GPSharingWebToolViewModel _parentSharingVM;

    public GPTaskViewModel(HistoryItem hItem, XDocument toolXml, GPSharingWebToolViewModel sharingVM,
      ITreeViewRootNode root = null, TreeViewItemViewModel parent = null, bool lazyLoadChildren = false)
      : base(root, parent, lazyLoadChildren)
    {
      HistoryItem = hItem;
      ToolXml = toolXml;
      // Two XML shapes are accepted: a Tool element under the root, or a root that is itself Tool.
      // Either must have a Description, else Name, DisplayName, Description and Parameters stay
      // unset. The name and displayName attributes are read without null checks, so a Tool lacking
      // them throws.
      if (toolXml.Root.Element("Tool") != null && toolXml.Root.Element("Tool").Element("Description") != null)
      {
        Name = toolXml.Root.Element("Tool").Attribute("name").Value;
        DisplayName = toolXml.Root.Element("Tool").Attribute("displayName").Value;
        Description = toolXml.Root.Element("Tool").Element("Description").Value;
        Parameters =
          new ObservableCollection<TaskParameter>(
            toolXml.Root.Element("Tool").Elements("Param")
              .Select(it => new TaskParameter(it, this, sharingVM)));
      }
      else if (toolXml.Element("Tool") != null && toolXml.Element("Tool").Element("Description") != null)
      {
        Name = toolXml.Element("Tool").Attribute("name").Value;
        DisplayName = toolXml.Element("Tool").Attribute("displayName").Value;
        Description = toolXml.Element("Tool").Element("Description").Value;
        Parameters =
          new ObservableCollection<TaskParameter>(
            toolXml.Element("Tool").Elements("Param")
              .Select(it => new TaskParameter(it, this, sharingVM)));
      }

      _parentSharingVM = sharingVM;
      var canShowOfsButton = false;
      // Service parent view models never show the output feature service option. Otherwise the
      // flag is read from the Tool element first, then from the root, which covers a root that is
      // Tool itself; only the exact text true counts.
      if (!(_parentSharingVM is GPServiceViewModel))
      {
        if (toolXml.Root?.Element("Tool")?.Attribute("canCreateOutputFeatureService") != null)
        {
          canShowOfsButton =
            toolXml.Root.Element("Tool").Attribute("canCreateOutputFeatureService").Value == "true";
        }
        else if (toolXml.Root?.Attribute("canCreateOutputFeatureService") != null)
        {
          canShowOfsButton = toolXml.Root.Attribute("canCreateOutputFeatureService").Value == "true";
        }
      }

      ShowOutputFeatureServiceButton = canShowOfsButton;
      EnableOutputFeatureServiceButton = canShowOfsButton && _parentSharingVM.DoesConfigurationSupportOutputFeatureService();
      // The previous state is stored before EnableOutputFeatureServiceButton is set. If that
      // setter flips it to true, it restores and clears this value; if the configuration is
      // unsupported, it stays false and the value is kept for a later enable. Example: shown,
      // unsupported, all-add true gives Enable false, Add false, previous true, so enabling later
      // checks the box.
      _previousState_AddOutputFeatureServiceParameter = canShowOfsButton && _parentSharingVM.AllAddOutputFeatureServiceParameter;
      AddOutputFeatureServiceParameter = EnableOutputFeatureServiceButton && _parentSharingVM.AllAddOutputFeatureServiceParameter;

      var showAddOutputImageServiceButton = false;
      if(toolXml.Root?.Element("Tool")?.Attribute("canCreateOutputImageService") != null)
      {
        showAddOutputImageServiceButton =
          toolXml.Root.Element("Tool").Attribute("canCreateOutputImageService").Value == "true";
      }
      else if (toolXml.Root?.Attribute("canCreateOutputImageService") != null)
      {
        showAddOutputImageServiceButton = toolXml.Root.Attribute("canCreateOutputImageService").Value == "true";
      }

      // Same pattern as the feature service option, except the flag is read whatever the parent
      // type is.
      ShowAddOutputImageService = showAddOutputImageServiceButton;
      EnableAddOutputImageService = showAddOutputImageServiceButton && _parentSharingVM.CanEnableOutputImageService();
      _previousState_AddOutputImageService = showAddOutputImageServiceButton && _parentSharingVM.AllAddOutputImageService;
      AddOutputImageService = EnableAddOutputImageService && _parentSharingVM.AllAddOutputImageService;
      // The field starts false, so this only pushes a value into the parameters when the parent's
      // setting is true.
      DoEmptyAllValues = _parentSharingVM.AllDoEmptyAllValues;
    }

    public string Description
    {
      get => _description;
      set => SetProperty(ref _description, value, () => Description);
    }

    public HistoryItem HistoryItem { get; init; }

    public string Name { get; private set; }

    public XDocument ToolXml { get; private set; }

    public string DisplayName
    {
      get => _displayName;
      set => SetProperty(ref _displayName, value, () => DisplayName);
    }

    public ObservableCollection<TaskParameter> Parameters { get; private set; }

    public bool ShowOutputFeatureServiceButton { get; set; }
    public bool AddOutputFeatureServiceParameter
    {
      get => _addOutputFeatureServiceParameter;
      set => SetProperty(ref _addOutputFeatureServiceParameter, value, () => AddOutputFeatureServiceParameter);
    }

    public bool EnableOutputFeatureServiceButton
    {
      get => _enableOutputFeatureServiceButton;
      set
      {
        if (value != _enableOutputFeatureServiceButton)
        {
          // On enable, the remembered state is restored, defaulting to checked when none is held;
          // on disable, the current state is remembered and the box unchecked. The field is
          // written through SetProperty so AddOutputFeatureServiceParameter raises its change
          // notice.
          if (value)
          {
            SetProperty(ref _addOutputFeatureServiceParameter,
              _previousState_AddOutputFeatureServiceParameter.GetValueOrDefault(true), () => AddOutputFeatureServiceParameter);
            _previousState_AddOutputFeatureServiceParameter = null;
          }
          else
          {
            _previousState_AddOutputFeatureServiceParameter =
              AddOutputFeatureServiceParameter;
            SetProperty(ref _addOutputFeatureServiceParameter, false, () => AddOutputFeatureServiceParameter);
          }
        }

        //Always set as the value may have not changed, but the underlying parameters have and 
        // we need to reset it to the passed in value
        SetProperty(ref _enableOutputFeatureServiceButton, value, () => EnableOutputFeatureServiceButton);
      }
    }

    public bool DoEmptyAllValues
    {
      get => _doEmptyAllValues;
      set
      {
        // Only a real change is pushed down, and each parameter whose EnableDoEmptyValue is false
        // keeps its own DoEmptyValue.
        if (value != _doEmptyAllValues)
        {
          SetProperty(ref _doEmptyAllValues, value, () => DoEmptyAllValues);
          // Parameters is null when the tool XML had no Description; then there is nothing to update.
          foreach (var tp in Parameters ?? Enumerable.Empty<TaskParameter>())
          {
            if(tp.EnableDoEmptyValue)
              tp.DoEmptyValue = _doEmptyAllValues;
          }
        }
      }
    }

    /// <summary>
    /// False when Parameters is null, since a null count does not compare greater than zero.
    /// </summary>
    public bool ShowEmptyAllValues => Parameters?.Count > 0;

    public bool AddOutputImageService
    {
      get => _addOutputImageService;
      set => SetProperty(ref _addOutputImageService, value, () => AddOutputImageService);
    }

    public bool ShowAddOutputImageService { get; set; }

    public bool EnableAddOutputImageService
    {
      get => _enableAddOutputImageService;
      set
      {
        // Unlike the feature service option, a missing remembered state restores to unchecked, and
        // nothing is raised when the value is unchanged.
        if (value != _enableAddOutputImageService)
        {
          if (value)
          {
            AddOutputImageService = _previousState_AddOutputImageService.GetValueOrDefault();
            _previousState_AddOutputImageService = null;
          }
          else
          {
            _previousState_AddOutputImageService = AddOutputImageService;
            AddOutputImageService = false;
          }
          NotifyPropertyChanged(() => AddOutputImageService);

          SetProperty(ref _enableAddOutputImageService, value, () => EnableAddOutputImageService);
        }
      }
    }
  }

  internal class DataType
  {
    /// <summary>
    /// The primary type decides whether ToXml writes sub types; only eSimple omits them.
    /// </summary>
    public enum Type
    {
      eSimple,
      eMulti,
      eTable,
      eComposite
    }

    private readonly string _name;
    private string _displayName;
    private readonly DataType[] _subTypes;
    private readonly Type _primaryType;

    public DataType(XElement node)
    {
      // A null node leaves every field at its default, including the sub type array.
      if (node == null)
        return;
      // The name attribute is required and throws if absent. The displayname attribute falls back
      // to empty, and IsDropped and IsDefaultedStringVM are true only for the exact text true.
      _name = node.Attribute("name").Value;
      _displayName = node.Attribute("displayname")?.Value ?? string.Empty;
      IsDropped = node.Attribute("IsDropped")?.Value == "true";
      IsDefaultedStringVM = (node.Attribute("IsDefaultedStringVM")?.Value ?? "") == "true";
      _subTypes = node.Elements("datatype").Select(it => new DataType(it)).ToArray();
      // Any name other than the three container kinds, including unknown ones, is treated as
      // simple.
      switch (_name)
      {
        case "GPMultiValue":
          _primaryType = Type.eMulti;
          break;
        case "GPValueTable":
          _primaryType = Type.eTable;
          break;
        case "GPComposite":
          _primaryType = Type.eComposite;
          break;
        default:
          _primaryType = Type.eSimple;
          break;
      }
    }

    public string Name => _name;

    public string DisplayName
    {
      get => _displayName;
      // Null is stored as empty, so ToXml has text for the displayname attribute.
      set => _displayName = value ?? string.Empty;
    }

    public bool IsDropped { get; private set; }

    public bool IsDefaultedStringVM { get; private set; }

    public DataType[] SubTypes => _subTypes;

    /// <summary>
    /// Writes only name and displayname, so IsDropped and IsDefaultedStringVM are not kept, and sub
    /// types of a simple type are parsed but dropped here. Example: a GPValueTable with two
    /// children writes both, while a simple type with a child writes none.
    /// </summary>
    private XElement ToXml(DataType dt)
    {
      var children = dt._subTypes.Select(it => ToXml(it));
      var retval = new XElement("datatype");
      retval.Add(new XAttribute("name", dt._name));
      retval.Add(new XAttribute("displayname", dt._displayName));
      switch (dt._primaryType)
      {
        case Type.eMulti:
        case Type.eTable:
        case Type.eComposite:
          retval.Add(children);
          break;
        case Type.eSimple:
          break;
      }

      return retval;
    }

    public XElement ToXml()
    {
      return ToXml(this);
    }
  }
}
