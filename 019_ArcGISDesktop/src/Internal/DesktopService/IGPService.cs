using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The engine's geoprocessing service, found through the service manager. The engine's
  /// declaration is not in the first commit: the members are the ones the callers use.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public partial interface IGPService
  {
    /// <summary>Sets an engine option by name; values are "true"/"false" or the setting's text.</summary>
    void SetOption([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string value);

    /// <summary>The tools of a toolbox as XML (tool elements with their name and displayname).</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryTools([In, MarshalAs(UnmanagedType.BStr)] string toolboxPath);

    /// <summary>The parameter data types as XML: one element a type, with its name and displayname.</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryDatatypesInfo();

    /// <summary>A processor of the tool (toolbox alias and tool name, or its path) that holds its parameters' values.</summary>
    IGPToolProcessor NewToolProcessor([In, MarshalAs(UnmanagedType.BStr)] string toolPath);

    /// <summary>An editor of the properties of the tool at the path (an empty path: a tool made new).</summary>
    IGPToolPropertyEditor ToolPropertyEditor([In, MarshalAs(UnmanagedType.BStr)] string toolPath);

    /// <summary>
    /// The tool prediction model's next tool (its vocabulary token) after the prompt of tool tokens, sampled with the
    /// temperature and top-p given; 0 where it has none. A null prompt probes the model (E_NOTIMPL where there is none).
    /// </summary>
    int GenerateNextSuggestion([In] int[] prompt, [In] float temperature, [In] float topp);

    /// <summary>Writes a repaired copy of the damaged toolbox (.atbx) at the source path to the new path; its messages.</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string RepairToolbox([In, MarshalAs(UnmanagedType.BStr)] string sourcePath, [In, MarshalAs(UnmanagedType.BStr)] string newPath);
  }

  /// <summary>The properties of a model or script tool as XML, read and changed through the engine.</summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IGPToolPropertyEditor
  {
    /// <summary>The tool's general properties: a root holding its tool element and its summary, script and password settings.</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryGeneralInfo();

    /// <summary>The tool's parameters: a root holding one param element a parameter.</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryParametersInfo();

    /// <summary>The environments the tool takes: a root holding one environment element each (by name).</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryEnvironmentsInfo();

    /// <summary>Writes the tool element's changed properties to the tool; returns the engine's message (empty when it went well).</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string UpdateTool([In, MarshalAs(UnmanagedType.BStr)] string toolXml);
  }

  /// <summary>One tool with its parameters' values, validated by the engine.</summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IGPToolProcessor
  {
    /// <summary>The parameters as XML: one param element a parameter (name, displayname, datatype, ...).</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryParametersInfo([In] bool values);

    /// <summary>The parameter's value as XML (its value, message, choice list).</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryParameterValue([In, MarshalAs(UnmanagedType.BStr)] string name);

    void SetParameterValue([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string value);

    /// <summary>Validates the parameters; the environments as XML, or null for the current ones.</summary>
    void Validate([In, MarshalAs(UnmanagedType.BStr)] string environments);

    /// <summary>The part of the tool's metadata named (as XML).</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryMetadata([In, MarshalAs(UnmanagedType.BStr)] string part);
  }

  /// <summary>The geoprocessing service's environments (implemented by the same engine object).</summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IGPEnvironmentService
  {
    /// <summary>The environments as XML: one param element an environment (name, displayname, category, value).</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryEnvironmentsInfo();

    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryEnvironmentValue([In, MarshalAs(UnmanagedType.BStr)] string name);

    /// <summary>Sets the environment's value (as the value element holds it).</summary>
    void SetEnvironmentValue([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string value);
  }

  /// <summary>Receives the geoprocessing service's notifications (XML events) on the engine thread.</summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IGPServiceSync
  {
    void OnNotify([In, MarshalAs(UnmanagedType.BStr)] string xml_event);
  }
}
