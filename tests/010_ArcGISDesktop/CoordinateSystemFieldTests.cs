/*
 * DispatchProxy classes answer the interface calls the linear unit row makes.
 * SpatialReferenceService lists two units, each a PropertySet read by key. VerticalSystem records
 * every Set call by method name. The test registers the service with ServiceManager, fills the
 * row, chooses units by name and checks what the row writes into the vertical system. The finally
 * block registers null, so later tests find no service.
 */
using System.Collections.Generic;
using System.Reflection;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Core.CoordinateSystem;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class CoordinateSystemFieldTests
  {
    public class SpatialReferenceService : DispatchProxy
    {
      /// <summary>
      /// Any method other than the unit query returns null, so the row gets data from this call
      /// only.
      /// </summary>
      protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
      {
        nameof(ISpatialReferenceService.QueryCoordinateSystemLinearUnits) => new[]
        {
          Unit("Meters", "Meter", 1.0), Unit("Feet", "Foot", 0.3048)
        },
        _ => null
      };

      private static INativePropertySet Unit(string plural, string name, double metersPerUnit)
      {
        // Create is DispatchProxy's static factory, reached from inside the subclass; the cast
        // through object reaches the proxy's Values field.
        var unit = Create<INativePropertySet, PropertySet>();
        ((PropertySet)(object)unit).Values = new Dictionary<string, object>
        {
          { "PluralDisplayName", plural }, { "UnformattedName", name }, { "MetersPerUnit", metersPerUnit }
        };
        return unit;
      }
    }

    public class PropertySet : DispatchProxy
    {
      internal Dictionary<string, object> Values;
      /// <summary>
      /// The dictionary is indexed directly, so asking for a key that Unit did not set throws
      /// KeyNotFoundException.
      /// </summary>
      protected override object Invoke(MethodInfo method, object[] args) =>
        method.Name == nameof(INativePropertySet.GetValue) ? Values[(string)args[0]] : null;
    }

    public class VerticalSystem : DispatchProxy
    {
      internal readonly Dictionary<string, object> Set = new Dictionary<string, object>();
      protected override object Invoke(MethodInfo method, object[] args)
      {
        // Only the first argument is kept, keyed by method name, so a second call to the same
        // setter overwrites the first.
        if (method.Name.StartsWith("Set"))
          Set[method.Name] = args[0];
        return null;
      }
    }

    // Job: the editor's linear unit row: a unit chosen from the service's list gives its meters per unit and locks it,
    // a name that no unit has falls to the custom entry, which unlocks the value, and the row writes the unit into the system.
    [Fact]
    public void LinearUnitRowTakesTheChosenUnitAndWritesItIntoTheSystem()
    {
      ServiceManager.Register(DispatchProxy.Create<ISpatialReferenceService, SpatialReferenceService>());
      try
      {
        var row = new CSFieldLinearUnit();
        row.PopulateChoices(new CSFieldPreferences());
        // The count is 3: the two listed units, Meters and Feet, plus the custom entry.
        Assert.Equal(3, row.ChoiceCount);

        row.SetSelectedField("Foot");
        Assert.Equal("Feet", row.SelectedFieldText());
        Assert.Equal(0.3048, row.MetersPerUnit.FieldValue);
        Assert.True(row.MetersPerUnit.IsReadOnly);

        var vcs = DispatchProxy.Create<IVerticalCoordinateSystemInterop, VerticalSystem>();
        row.UpdateVCS(vcs);
        var set = ((VerticalSystem)(object)vcs).Set;
        Assert.Equal("Foot", set[nameof(IVerticalCoordinateSystemInterop.SetLinearUnitName)]);
        Assert.Equal(0.3048, set[nameof(IVerticalCoordinateSystemInterop.SetLinearUnit)]);

        row.SetSelectedField("Furlong");
        Assert.Equal(CoordinateSystemRes.CustomChoice, row.SelectedFieldText());
        Assert.False(row.MetersPerUnit.IsReadOnly);
        // The custom entry keeps the last value, 0.3048 from Feet, but now leaves it editable.
        Assert.Equal(0.3048, row.MetersPerUnit.FieldValue);
      }
      finally
      {
        ServiceManager.Register<ISpatialReferenceService>(null);
      }
    }
  }
}
