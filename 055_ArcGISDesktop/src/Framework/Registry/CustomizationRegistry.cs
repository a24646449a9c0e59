using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Representations;

namespace ArcGIS.Desktop.Framework.Registry
{
  /// <summary>The kinds of record that the configuration holds.</summary>
  public enum esriCustomizationRecordType
  {
    esriRecTypeModule,
    esriRecTypeCommand,
    esriRecTypeCategory,
    esriRecTypePane,
    esriRecTypeDockPane,
    esriRecTypeCondition,
    esriRecTypeQuickAccessToolbar,
    esriCustomizationRecordTypeMonetizedExtension,
    esriRecTypeDropHandler,
    esriRecTypePropertySheet,
    esriRecTypeWizard,
    esriRecTypeBackstageTab,
    esriRecTypeDockPaneSet,
    esriRecTypeTab,
    esriRecTypeGroup,
  }

  /// <summary>Something the configuration declares.</summary>
  public interface ICustomizationRecord
  {
    string ID { get; }
  }

  /// <summary>
  /// One element of the configuration: its ID, its XML, and the assembly (container) whose
  /// configuration declared it, which holds its class.
  /// </summary>
  public class Record : ICustomizationRecord
  {
    internal readonly XElement _element;
    internal readonly string _containerType;

    internal Record(XElement element, string containerType)
    {
      _element = element;
      _containerType = containerType;
      ID = (string)element.Attribute("id") ?? (string)element.Attribute("refID") ?? string.Empty;
    }

    public string ID { get; }

    /// <summary>The class that the record creates, as the configuration names it.</summary>
    public string ClassName => ReadAttribute("className");

    public string Caption => ReadAttribute("caption");

    /// <summary>Returns the attribute's value, or null when the record has none.</summary>
    public string ReadAttribute(string name) => (string)_element.Attribute(name);

    /// <summary>The record's XML.</summary>
    public XElement GetContent() => _element;
  }

  /// <summary>A record that creates an object (module, command, pane, component).</summary>
  public class ComponentRecord : Record
  {
    internal ComponentRecord(XElement element, string containerType) : base(element, containerType) { }
  }

  /// <summary>A module: the framework creates it the first time it is asked for, or at start when autoLoad is true.</summary>
  public class ModuleRecord : ComponentRecord
  {
    internal ModuleRecord(XElement element, string containerType) : base(element, containerType) { }

    public bool AutoLoad => string.Equals(ReadAttribute("autoLoad"), "true", StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>A command (button, tool, menu...) with its condition and category.</summary>
  public class CommandRecord : ComponentRecord
  {
    internal CommandRecord(XElement element, string containerType, string moduleID) : base(element, containerType)
    {
      ModuleID = moduleID;
    }

    /// <summary>The module whose configuration declares the command.</summary>
    public string ModuleID { get; }

    public string Condition => ReadAttribute("condition");

    public string CategoryID => ReadAttribute("categoryRefID");
  }

  /// <summary>A pane or dock pane.</summary>
  public class PaneRecord : ComponentRecord
  {
    internal PaneRecord(XElement element, string containerType, string moduleID, bool isDockPane) : base(element, containerType)
    {
      ModuleID = moduleID;
      IsDockPane = isDockPane;
    }

    public string ModuleID { get; }

    public bool IsDockPane { get; }
  }

  /// <summary>A category and the components that the configurations put in it.</summary>
  public class CategoryRecord : Record
  {
    private readonly List<ComponentRecord> _components = new List<ComponentRecord>();

    internal CategoryRecord(XElement element, string containerType) : base(element, containerType) { }

    internal void Add(ComponentRecord component) => _components.Add(component);

    public IEnumerable<ComponentRecord> GetComponentRecords() => _components;
  }

  /// <summary>A condition: a boolean expression over states (see StateManagement.Condition).</summary>
  public class ConditionRecord : Record
  {
    internal ConditionRecord(XElement element, string containerType) : base(element, containerType) { }
  }

  /// <summary>A dock pane set: a named set of dock panes that are shown together (its dockPane refIDs, in order).</summary>
  public class DockPaneSetRecord : Record
  {
    internal DockPaneSetRecord(XElement element, string containerType) : base(element, containerType) { }

    public List<string> GetDockPaneIDs() =>
      _element.Elements().Where(e => e.Name.LocalName == "dockPane").Select(e => (string)e.Attribute("refID")).Where(id => !string.IsNullOrEmpty(id)).ToList();
  }

  /// <summary>A command that the quick access toolbar shows by default.</summary>
  public class QuickAccessToolbarRecord : Record
  {
    internal QuickAccessToolbarRecord(XElement element, string containerType) : base(element, containerType) { }

    public bool IsChecked => !string.Equals(ReadAttribute("isChecked"), "false", StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>A licensed product or extension.</summary>
  /// <summary>A drop handler of the configuration: its class and the data types it takes (dataType: "*" or '|'-separated).</summary>
  /// <summary>A property sheet: its caption and its pages (each with its class and view), in order.</summary>
  public class PropertySheetRecord : Record
  {
    private readonly List<Record> _pages = new List<Record>();

    internal PropertySheetRecord(XElement element, string containerType) : base(element, containerType) { }

    internal void AddPage(Record page) => _pages.Add(page);

    public IReadOnlyList<Record> Pages => _pages;
  }

  /// <summary>A wizard: its caption and its pages (each with its class and view), in order.</summary>
  public class WizardRecord : PropertySheetRecord
  {
    internal WizardRecord(XElement element, string containerType) : base(element, containerType) { }
  }

  public class DropHandlerRecord : ComponentRecord
  {
    internal DropHandlerRecord(XElement element, string containerType) : base(element, containerType) { }

    public string DataType => ReadAttribute("dataType");
  }

  public class ProductRecord : Record
  {
    internal ProductRecord(XElement element, string containerType) : base(element, containerType) { }

    public string Code => ReadAttribute("code");
  }

  /// <summary>
  /// The configuration of the application: the records that the configuration files (one per
  /// extension or add-in) declare, combined, and the objects made from them.
  /// </summary>
  /// <remarks>
  /// A configuration file looks like:
  /// <code>
  /// &lt;ArcGIS&gt;
  ///   &lt;products&gt;&lt;insertProduct id="..." code="..." caption="..." monetized="true"/&gt;&lt;/products&gt;
  ///   &lt;conditions&gt;&lt;insertCondition id="..."&gt;&lt;and&gt;&lt;state id="..."/&gt;&lt;not&gt;&lt;state id="..."/&gt;&lt;/not&gt;&lt;/and&gt;&lt;/insertCondition&gt;&lt;/conditions&gt;
  ///   &lt;categories&gt;&lt;insertCategory id="..."/&gt;&lt;/categories&gt;
  ///   &lt;modules&gt;
  ///     &lt;insertModule id="..." className="Namespace.Module" autoLoad="false"&gt;
  ///       &lt;tabs&gt;&lt;tab id="..." caption="..." condition="(contextual tabs only)"&gt;&lt;group refID="..."/&gt;&lt;/tab&gt;&lt;/tabs&gt;
  ///       &lt;groups&gt;&lt;group id="..." caption="..."&gt;&lt;button refID="..."/&gt;&lt;splitButton refID="..."/&gt;&lt;menu refID="..."/&gt;&lt;/group&gt;&lt;/groups&gt;
  ///       &lt;controls&gt;&lt;button id="..." className="..." caption="..." condition="..." categoryRefID="..."/&gt;&lt;tool .../&gt;&lt;comboBox .../&gt;&lt;/controls&gt;
  ///       &lt;menus&gt;&lt;menu id="..." caption="..."&gt;&lt;button refID="..."/&gt;&lt;/menu&gt;&lt;/menus&gt;
  ///       &lt;splitButtons&gt;&lt;splitButton id="..."&gt;&lt;button refID="..."/&gt;&lt;tool refID="..."/&gt;&lt;/splitButton&gt;&lt;/splitButtons&gt;
  ///       &lt;galleries&gt;&lt;gallery id="..." className="..." caption="..."/&gt;&lt;/galleries&gt;
  ///       &lt;panes&gt;&lt;pane id="..." className="..."/&gt;&lt;/panes&gt;
  ///       &lt;dockPanes&gt;&lt;dockPane id="..." className="..." caption="..."/&gt;&lt;/dockPanes&gt;
  ///     &lt;/insertModule&gt;
  ///     &lt;updateModule refID="..."&gt;&lt;tabs&gt;&lt;updateTab refID="..."&gt;&lt;insertGroup refID="..."/&gt;&lt;/updateTab&gt;&lt;/tabs&gt;&lt;/updateModule&gt;
  ///   &lt;/modules&gt;
  ///   &lt;categories&gt;&lt;updateCategory refID="..."&gt;&lt;insertComponent id="..." className="..."/&gt;&lt;/updateCategory&gt;&lt;/categories&gt;
  ///   &lt;dockPaneSets&gt;&lt;insertDockPaneSet id="..." caption="..."&gt;&lt;dockPane refID="..."/&gt;&lt;/insertDockPaneSet&gt;&lt;/dockPaneSets&gt;
  ///   &lt;quickAccessToolbar&gt;&lt;button refID="..." isChecked="true"/&gt;&lt;/quickAccessToolbar&gt;
  /// &lt;/ArcGIS&gt;
  /// </code>
  /// </remarks>
  internal class CustomizationRegistry
  {
    private static readonly string[] CommandElements = { "button", "tool", "checkBox", "comboBox", "editBox", "dynamicMenu", "gallery", "customControl", "menu", "splitButton" };

    /// <summary>The sections of a module that declare its commands.</summary>
    private static readonly string[] CommandSections = { "controls", "menus", "splitButtons", "galleries" };

    private readonly object _lock = new object();
    private readonly Dictionary<esriCustomizationRecordType, Dictionary<string, Record>> _records =
      new Dictionary<esriCustomizationRecordType, Dictionary<string, Record>>();
    private readonly List<(string Container, XDocument Document)> _configurations = new List<(string, XDocument)>();
    /// <summary>The groups that configurations add to tabs of others (updateTab/insertGroup), in the order read.</summary>
    private readonly List<(string TabID, string GroupID)> _insertedGroups = new List<(string, string)>();

    /// <summary>Reads a configuration file; its classes are in the assembly at containerPath.</summary>
    internal void AddConfiguration(string configPath, string containerPath)
    {
      AddConfiguration(XDocument.Load(configPath), containerPath);
    }

    /// <summary>Adds the records of a configuration; its classes are in the assembly at containerPath.</summary>
    internal void AddConfiguration(XDocument config, string containerPath)
    {
      XElement root = config.Root ?? throw new ArgumentException("The configuration is empty.", nameof(config));
      lock (_lock)
      {
        _configurations.Add((containerPath, config));
        foreach (XElement product in Children(root, "products", "insertProduct"))
        {
          var record = new ProductRecord(product, containerPath);
          if (string.Equals(record.ReadAttribute("monetized"), "true", StringComparison.OrdinalIgnoreCase))
            Put(esriCustomizationRecordType.esriCustomizationRecordTypeMonetizedExtension, record);
        }
        foreach (XElement condition in Children(root, "conditions", "insertCondition"))
          Put(esriCustomizationRecordType.esriRecTypeCondition, new ConditionRecord(condition, containerPath));
        foreach (XElement category in Children(root, "categories", "insertCategory"))
          Put(esriCustomizationRecordType.esriRecTypeCategory, new CategoryRecord(category, containerPath));
        foreach (XElement module in Children(root, "modules", "insertModule"))
        {
          var moduleRecord = new ModuleRecord(module, containerPath);
          Put(esriCustomizationRecordType.esriRecTypeModule, moduleRecord);
          foreach (XElement control in module.Elements().Where(e => CommandSections.Contains(e.Name.LocalName)).Elements())
          {
            if (CommandElements.Contains(control.Name.LocalName))
              Put(esriCustomizationRecordType.esriRecTypeCommand, new CommandRecord(control, containerPath, moduleRecord.ID));
          }
          foreach (XElement pane in Children(module, "panes", "pane"))
            Put(esriCustomizationRecordType.esriRecTypePane, new PaneRecord(pane, containerPath, moduleRecord.ID, false));
          foreach (XElement pane in Children(module, "dockPanes", "dockPane"))
            Put(esriCustomizationRecordType.esriRecTypeDockPane, new PaneRecord(pane, containerPath, moduleRecord.ID, true));
          foreach (XElement tab in Children(module, "tabs", "tab"))
            Put(esriCustomizationRecordType.esriRecTypeTab, new Record(tab, containerPath));
          foreach (XElement group in Children(module, "groups", "group"))
            Put(esriCustomizationRecordType.esriRecTypeGroup, new Record(group, containerPath));
        }
        foreach (XElement update in Children(root, "modules", "updateModule").SelectMany(m => Children(m, "tabs", "updateTab")))
          foreach (XElement group in Named(update.Elements(), "insertGroup"))
            _insertedGroups.Add(((string)update.Attribute("refID"), (string)group.Attribute("refID")));
        foreach (XElement update in Children(root, "categories", "updateCategory"))
        {
          string categoryID = (string)update.Attribute("refID");
          if (!TryGet(esriCustomizationRecordType.esriRecTypeCategory, categoryID, out Record found))
          {
            found = new CategoryRecord(new XElement("insertCategory", new XAttribute("id", categoryID)), containerPath);
            Put(esriCustomizationRecordType.esriRecTypeCategory, found);
          }
          foreach (XElement component in Named(update.Elements(), "insertComponent"))
            ((CategoryRecord)found).Add(new ComponentRecord(component, containerPath));
        }
        foreach (XElement sheet in Children(root, "propertySheets", "insertSheet"))
        {
          var record = new PropertySheetRecord(sheet, containerPath);
          foreach (XElement page in Named(sheet.Elements(), "page"))
            record.AddPage(new Record(page, containerPath));
          Put(esriCustomizationRecordType.esriRecTypePropertySheet, record);
        }
        foreach (XElement tab in Children(root, "backstage", "insertTab"))
          Put(esriCustomizationRecordType.esriRecTypeBackstageTab, new Record(tab, containerPath));
        foreach (XElement wizard in Children(root, "wizards", "insertWizard"))
        {
          var record = new WizardRecord(wizard, containerPath);
          foreach (XElement page in Named(wizard.Elements(), "page"))
            record.AddPage(new Record(page, containerPath));
          Put(esriCustomizationRecordType.esriRecTypeWizard, record);
        }
        foreach (XElement update in Children(root, "propertySheets", "updateSheet"))
        {
          if (TryGet(esriCustomizationRecordType.esriRecTypePropertySheet, (string)update.Attribute("refID"), out Record sheet))
            foreach (XElement page in Named(update.Elements(), "insertPage"))
              ((PropertySheetRecord)sheet).AddPage(new Record(page, containerPath));
        }
        foreach (XElement handler in Children(root, "dropHandlers", "insertHandler").Concat(Children(root, "modules", "insertModule").SelectMany(m => Children(m, "dropHandlers", "insertHandler"))))
          Put(esriCustomizationRecordType.esriRecTypeDropHandler, new DropHandlerRecord(handler, containerPath));
        foreach (XElement set in Children(root, "dockPaneSets", "insertDockPaneSet"))
          Put(esriCustomizationRecordType.esriRecTypeDockPaneSet, new DockPaneSetRecord(set, containerPath));
        foreach (XElement qat in Named(root.Elements(), "quickAccessToolbar").Elements())
          Put(esriCustomizationRecordType.esriRecTypeQuickAccessToolbar, new QuickAccessToolbarRecord(qat, containerPath));
      }
    }

    /// <summary>
    /// The ribbon's tabs in the order the configurations declare them, each with its groups (its
    /// own, then those added by later configurations) and each group with the configured commands
    /// it names; groups and commands that no configuration declares are left out.
    /// </summary>
    internal List<TabRepresentation> GetTabs()
    {
      lock (_lock)
      {
        var tabs = new List<TabRepresentation>();
        if (!_records.TryGetValue(esriCustomizationRecordType.esriRecTypeTab, out var tabRecords))
          return tabs;
        foreach (Record tab in tabRecords.Values)
        {
          IEnumerable<string> groupIDs = Named(tab.GetContent().Elements(), "group").Select(g => (string)g.Attribute("refID"))
            .Concat(_insertedGroups.Where(g => g.TabID == tab.ID).Select(g => g.GroupID));
          var groups = new List<GroupRepresentation>();
          foreach (string groupID in groupIDs)
          {
            if (TryGet(esriCustomizationRecordType.esriRecTypeGroup, groupID, out Record group))
              groups.Add(new GroupRepresentation(group.ID, group.Caption,
                group.GetContent().Elements().Select(e => GetCommandRepresentation((string)e.Attribute("refID"))).Where(c => c != null)));
          }
          tabs.Add(new TabRepresentation(tab.ID, tab.Caption, tab.ReadAttribute("condition"), groups));
        }
        return tabs;
      }
    }

    /// <summary>
    /// The representation of the configured command: a split button holds its commands in order;
    /// null when no command of the ID is configured (or a split button holds none).
    /// </summary>
    internal CommandRepresentation GetCommandRepresentation(string id)
    {
      lock (_lock)
      {
        if (!TryGet(esriCustomizationRecordType.esriRecTypeCommand, id, out Record record))
          return null;
        if (record.GetContent().Name.LocalName != "splitButton")
          return new CommandRepresentation(id);
        var items = record.GetContent().Elements()
          .Select(e => (string)e.Attribute("refID")).Where(refID => TryGet(esriCustomizationRecordType.esriRecTypeCommand, refID, out _))
          .Select(refID => new CommandRepresentation(refID)).ToList();
        return items.Count == 0 ? null : new CommandRepresentationContainer(id, items);
      }
    }

    /// <summary>The shortcut tables of the configurations (shortcutTables/insertShortcutTable), in the order read.</summary>
    internal List<XElement> GetShortcutTables()
    {
      lock (_lock)
        return _configurations.Where(c => c.Document.Root != null).SelectMany(c => Children(c.Document.Root, "shortcutTables", "insertShortcutTable")).ToList();
    }

    /// <summary>The children of the groups of that name; names are matched whatever XML namespace the file uses.</summary>
    private static IEnumerable<XElement> Children(XElement parent, string group, string name) => Named(Named(parent.Elements(), group).Elements(), name);

    private static IEnumerable<XElement> Named(IEnumerable<XElement> elements, string localName) => elements.Where(e => e.Name.LocalName == localName);

    /// <summary>A later configuration replaces a record of the same ID.</summary>
    private void Put(esriCustomizationRecordType type, Record record)
    {
      if (!_records.TryGetValue(type, out var records))
        _records[type] = records = new Dictionary<string, Record>(StringComparer.Ordinal);
      records[record.ID] = record;
    }

    private bool TryGet(esriCustomizationRecordType type, string id, out Record record)
    {
      record = null;
      return id != null && _records.TryGetValue(type, out var records) && records.TryGetValue(id, out record);
    }

    /// <summary>The records of a kind, by ID; with a filter only those whose ID starts with it.</summary>
    public Dictionary<string, Record> GetCustomizationRecords(esriCustomizationRecordType type, string filter = null)
    {
      lock (_lock)
      {
        if (!_records.TryGetValue(type, out var records))
          return new Dictionary<string, Record>();
        return records.Where(r => string.IsNullOrEmpty(filter) || r.Key.StartsWith(filter, StringComparison.Ordinal))
                      .ToDictionary(r => r.Key, r => r.Value);
      }
    }

    /// <summary>The record of the kind with the ID, or null.</summary>
    public Record Find(esriCustomizationRecordType type, string id)
    {
      lock (_lock)
        return TryGet(type, id, out Record record) ? record : null;
    }

    /// <summary>
    /// Evaluates a condition: the configured condition of the ID, or, when none is configured,
    /// the state of that ID. isStateActive tells whether a state is on.
    /// </summary>
    public bool IsConditionTrue(string conditionID, Func<string, bool> isStateActive)
    {
      Record record = Find(esriCustomizationRecordType.esriRecTypeCondition, conditionID);
      if (record == null)
        return isStateActive(conditionID);
      return new ArcGIS.Desktop.Internal.Framework.StateManagement.Condition(record.GetContent()).Evaluate(isStateActive);
    }

    /// <summary>Writes the combined configuration next to the user's customization file.</summary>
    public void WriteResults()
    {
      var combined = new XElement("ArcGIS");
      lock (_lock)
      {
        foreach (var (container, document) in _configurations)
          combined.Add(new XElement("configuration", new XAttribute("container", container ?? string.Empty), document.Root));
      }
      string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Esri");
      Directory.CreateDirectory(folder);
      combined.Save(Path.Combine(folder, "CombinedConfig.daml"));
    }

    /// <summary>
    /// Creates the object of a component record: its class is looked up in the record's
    /// assembly (loaded if needed), then among the loaded assemblies.
    /// </summary>
    public static object CreateInstance(Record record, params object[] args)
    {
      if (record == null)
        throw new ArgumentNullException(nameof(record));
      Type type = ResolveType(record.ClassName, record._containerType);
      if (type == null)
        throw new TypeLoadException($"The class '{record.ClassName}' of '{record.ID}' was not found.");
      return args == null || args.Length == 0 ? Activator.CreateInstance(type, true) : Activator.CreateInstance(type, args);
    }

    internal static Type ResolveType(string className, string containerPath)
    {
      if (string.IsNullOrEmpty(className))
        return null;
      Type type = Type.GetType(className, false);
      if (type != null)
        return type;
      if (!string.IsNullOrEmpty(containerPath) && File.Exists(containerPath))
      {
        type = Assembly.LoadFrom(containerPath).GetType(className, false);
        if (type != null)
          return type;
      }
      foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
      {
        type = assembly.GetType(className, false);
        if (type != null)
          return type;
      }
      return null;
    }
  }
}
