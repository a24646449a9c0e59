/*
 * Tests the evaluate-site wizard's travel mode loading against a proxy registered as the engine's
 * data source service for the test's duration. The proxy answers by method name: calls returning
 * nested interfaces get new proxies of the same class, every count is 2, and value objects are
 * filled field by field through reflection. A static flag decides whether the network reports
 * itself licensed, so the same model is loaded once licensed and once not.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.EvaluateSite.Models;
using ArcGIS.Desktop.BusinessAnalyst.Exceptions;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  [Collection("BA engine services")]
  public class EvaluateSiteWizardTests
  {
    /// <summary>The engine's data source service with one network: its licence, two travel modes and one search tolerance unit.</summary>
    public class Engine : DispatchProxy
    {
      /// <summary>
      /// Read on each GetNetworkDataSource call, so changing it between loads changes the next
      /// answer.
      /// </summary>
      internal static bool Licensed;

      /// <summary>
      /// Creates the type through its parameterless constructor and sets each named public field;
      /// GetField returns null for an unknown name, so a misspelt field throws.
      /// </summary>
      private static object Fill(Type type, params (string field, object value)[] values)
      {
        object result = Activator.CreateInstance(type);
        foreach (var (field, value) in values)
          type.GetField(field).SetValue(result, value);
        return result;
      }

      protected override object Invoke(MethodInfo method, object[] args)
      {
        switch (method.Name)
        {
          case "GetNetworkDataSource":
            return Fill(method.ReturnType, ("IsLicensed", Licensed));
          case "GetTravelModes":
          // Both return interfaces, which are answered by a fresh Engine proxy of that type;
          // Create<T, TProxy> is generic, so it is found by name and arity and closed over at run
          // time.
          case "get_GetSearchToleranceUnits":
            return typeof(DispatchProxy).GetMethod(nameof(DispatchProxy.Create), 2, Type.EmptyTypes)
              .MakeGenericMethod(method.ReturnType, typeof(Engine)).Invoke(null, null);
          case "get_Count":
            // Every collection, whether of travel modes or of units, reports two entries.
            return 2L;
          case "GetTravelMode":
            // Index 0 becomes mode m0, Driving Time, with distance type enum value 0; index 1
            // becomes m1, Walking Distance, with value 1.
            return Fill(method.ReturnType, ("ID", "m" + args[0]), ("Name", (long)args[0] == 0 ? "Driving Time" : "Walking Distance"),
              ("DistanceType", Enum.ToObject(method.ReturnType.GetField("DistanceType").FieldType, (long)args[0] == 0 ? 0 : 1)));
          case "GetTravelUnits":
            return Fill(method.ReturnType, ("Text", "Meters " + args[0]));
        }
        // Any other call returns a default: a zeroed value type, or null for reference types and
        // void.
        return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
      }
    }

    [Fact]
    public async Task DriveTimeAreasOfferTheNetworksTravelModesAndRefuseAnUnlicensedNetwork()
    {
      ServiceManager.Register<IDataSourceService>(DispatchProxy.Create<IDataSourceService, Engine>());
      try
      {
        var model = new EvaluateSiteWizardModel();
        Engine.Licensed = true;
        await model.LoadTravelModesInfo();
        Assert.Equal(new[] { "Driving Time", "Walking Distance" }, model.DistanceTypesCollection.Select(m => m.Name));
        // The second mode was given the engine's distance type value 1, which the model shows as
        // DriveDistance.
        Assert.Equal(DistanceCalcType.DriveDistance, model.DistanceTypesCollection[1].DistanceType);
        // Two units, because get_Count answers 2 for the units collection as well.
        Assert.Equal(2, model.SearchToleranceUnits.Count);

        Engine.Licensed = false;
        await Assert.ThrowsAsync<NetworkDatasetIsUnlicensedException>(() => model.LoadTravelModesInfo());
      }
      finally
      {
        // Clears the registration so that later tests in the shared collection do not reach this
        // proxy.
        ServiceManager.Register<IDataSourceService>(null);
      }
    }
  }
}
