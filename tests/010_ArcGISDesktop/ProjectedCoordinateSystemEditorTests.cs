using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class ProjectedCoordinateSystemEditorTests
  {
    public class PropertySet : DispatchProxy
    {
      internal Dictionary<string, object> Values = new Dictionary<string, object>();
      protected override object Invoke(MethodInfo method, object[] args)
      {
        switch (method.Name)
        {
          case nameof(INativePropertySet.Count): return Values.Count;
          case nameof(INativePropertySet.GetValue): return Values[(string)args[0]];
          case nameof(INativePropertySet.SetValue): Values[(string)args[0]] = args[1]; return null;
          case nameof(INativePropertySet.GetKeyValue):
            var pair = Values.ElementAt((int)args[0]);
            args[1] = pair.Key; args[2] = pair.Value; return null;
          default: return null;
        }
      }
    }

    /// <summary>UTM zone 11N: meters, transverse Mercator with a false easting of 500000.</summary>
    public class Projected : DispatchProxy
    {
      internal static INativePropertySet Parameters;
      protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
      {
        nameof(IProjectedCoordinateSystemInterop.GetName) => "WGS_1984_UTM_Zone_11N",
        nameof(IProjectedCoordinateSystemInterop.GetLinearUnit) => 1.0,
        nameof(IProjectedCoordinateSystemInterop.GetLinearUnitName) => "Meter",
        nameof(IProjectedCoordinateSystemInterop.GetProjection) => "Transverse_Mercator",
        nameof(IProjectedCoordinateSystemInterop.GetProjectionParameters) => Parameters,
        _ => null
      };
    }

    // Job: editing a projected coordinate system: the projection row reads the system's projection parameters, a change of
    // linear unit rescales the linear ones (500000 m of false easting become about 1640420 ft), and the row writes them
    // back into the system. (The whole editor row, CSFieldPCS, checks its name through WPF code and is not run here.)
    [Fact]
    public void ProjectionRowRescalesAndWritesBackItsParameters()
    {
      var parameters = DispatchProxy.Create<INativePropertySet, PropertySet>();
      var values = ((PropertySet)(object)parameters).Values = new Dictionary<string, object> { { "False_Easting", 500000.0 }, { "Scale_Factor", 0.9996 } };
      Projected.Parameters = parameters;
      var system = DispatchProxy.Create<IProjectedCoordinateSystemInterop, Projected>();

      var row = new CSFieldProjection();
      row.AssignDefaultFromPCS(system);
      var rows = new System.Collections.ObjectModel.ObservableCollection<CSField>();
      row.AddToDataGrid(rows);
      Assert.Equal(new[] { "False_Easting", "Scale_Factor" }, rows.OfType<CSPropertySetField>().Single().PropertyFields.Select(f => f.Label));

      row.UpdateProperty("False_Easting", 1.0 / 0.3048);
      row.UpdatePCS(system);
      Assert.Equal(500000.0 / 0.3048, (double)values["False_Easting"], 6);
      Assert.Equal(0.9996, values["Scale_Factor"]);
    }
  }
}
