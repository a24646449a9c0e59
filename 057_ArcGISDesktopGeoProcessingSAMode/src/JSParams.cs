using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The values handed to the chart page's scripts (the page reads them back as "externalDataHelper"): the
  /// arguments of the last script call and the selection, as the geoprocessing pane's chart helper keeps its own.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDual)]
  public class JSParams
  {
    internal string[] _parameters;
    internal string _selection;

    public string[] getParameters()
    {
      return _parameters;
    }

    public string getSelection()
    {
      return _selection;
    }

    public void Clear()
    {
      _parameters = null;
      _selection = null;
    }
  }

  /// <summary>What a drag in the chart page does (numbered as the page reads it).</summary>
  public enum MouseModeType
  {
    MouseModeType_Select,
    MouseModeType_Zoom
  }
}
