/*
 * Provides a server object extension with a fixed type name, display name and service type, and
 * one editable setting, Prop1. GetSOEProps and SetSOEProps exchange that setting as name/value
 * pairs, while the infos list and web capabilities are held as last set.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Sharing
{
  public partial class TestSimpleSOEViewModel: EmbeddableControl, ArcGIS.Desktop.Core.Sharing.IServerObjectExtension
  {
    private string _prop1;
    public string Prop1
    {
      get => _prop1;
      set => SetProperty(ref _prop1, value, () => Prop1);
    }
    public bool IsChecked { get; set; }

    /// <summary>
    /// Seeds defaults that a later SetSOEProps call may overwrite.
    /// </summary>
    protected TestSimpleSOEViewModel(XElement options, bool canChangeOptions) : base(options, canChangeOptions)
    {
      Prop1 = "Test Prop1";
      IsChecked = true;
    }

    public string GetSOETypeName()
    {
      return "TestSimpleSOE";
    }

    public string GetSOEDisplayName() => "Test Simple SOE";

    public string GetSOEServiceType() => "MapServer";

    private List<System.Tuple<string, string>> _infos = new List<System.Tuple<string, string>>();
    public List<System.Tuple<string, string>> GetSOEInfos() => _infos;
    public void SetSOEInfos(List<System.Tuple<string, string>> infos) => _infos = infos;

    private string _webCapabilities;
    public string GetSOEWebCapabilities() => _webCapabilities;
    public void SetSOEWebCapabilities(string capabilities) => _webCapabilities = capabilities;

    public List<System.Tuple<string, string>> GetSOEProps()
    {
      return new List<System.Tuple<string, string>> { new System.Tuple<string, string>(nameof(Prop1), Prop1)  };
    }

    /// <summary>
    /// Only a pair named Prop1 changes anything; other names are ignored, and with duplicate Prop1
    /// pairs the last one wins.
    /// </summary>
    public void SetSOEProps(List<System.Tuple<string, string>> props)
    {
      foreach (var prop in props)
      {
        if (prop.Item1 == nameof(Prop1))
          Prop1 = prop.Item2;
      }
    }
  }
}
