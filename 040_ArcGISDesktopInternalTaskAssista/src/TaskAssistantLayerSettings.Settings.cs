/*
 * Holds five nullable layer flags beside visibility and reads and writes them as attributes of the
 * same "layersSettings" element. ReadSettings fills all five through ReadBoolean.
 * SettingAttributes yields an attribute only for a flag that is set, so a null flag writes nothing
 * and reads back as null. The seven-argument constructor first runs the two-argument one for map
 * members and visibility, then sets the flags.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The other five settings a step gives its layers beside visibility: selectable, editable,
  /// snappable, selected and labelled, each an attribute of "layersSettings" that is absent when not set.
  /// </summary>
  internal partial class TaskAssistantLayerSettings
  {
    /// <summary>
    /// Null means the step leaves that setting of the layers as it is.
    /// </summary>
    private bool? _selectable, _editable, _snappable, _selected, _labelled;

    internal TaskAssistantLayerSettings(IEnumerable<string> mapMembers, bool? visible, bool? selectable, bool? editable,
                                        bool? snappable, bool? selected, bool? labelled) : this(mapMembers, visible)
    {
      _selectable = selectable;
      _editable = editable;
      _snappable = snappable;
      _selected = selected;
      _labelled = labelled;
    }

    public bool? Selectable { get { return _selectable; } }
    public bool? Editable { get { return _editable; } }
    public bool? Snappable { get { return _snappable; } }
    public bool? Selected { get { return _selected; } }
    public bool? Labelled { get { return _labelled; } }

    /// <summary>
    /// Overwrites all five flags, whatever they held.
    /// </summary>
    private void ReadSettings(XElement p)
    {
      _selectable = ReadBoolean(p, "selectable");
      _editable = ReadBoolean(p, "editable");
      _snappable = ReadBoolean(p, "snappable");
      _selected = ReadBoolean(p, "selected");
      _labelled = ReadBoolean(p, "labelled");
    }

    /// <summary>
    /// A lazy iterator: with selectable true, labelled false and the rest null it yields two
    /// attributes, selectable then labelled.
    /// </summary>
    private IEnumerable<XAttribute> SettingAttributes()
    {
      if (_selectable != null) yield return new XAttribute("selectable", _selectable);
      if (_editable != null) yield return new XAttribute("editable", _editable);
      if (_snappable != null) yield return new XAttribute("snappable", _snappable);
      if (_selected != null) yield return new XAttribute("selected", _selected);
      if (_labelled != null) yield return new XAttribute("labelled", _labelled);
    }
  }
}
