// The territory design engine's level settings objects (COM classes) as this part's code uses them: plain
// interop declarations of the members called. The engine is not present here; the identities below are this
// program's own, so creating one outside the engine fails as any COM class that is not registered.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.TerritoryDesign
{
  /// <summary>A level's basic options (constraints, adjacency, advanced options), read from and written to the engine as JSON.</summary>
  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("685473C8-B0AC-4317-A835-895DC20767F3")]
  public interface ITDLevelBasicOptions : seldaRex.ITDLevelBasicOptions
  {
  }

  [ComImport, Guid("0C58625B-533C-4C38-B1B9-9CB3A77478A0"), CoClass(typeof(TDLevelBasicOptionsClass))]
  public interface TDLevelBasicOptions : ITDLevelBasicOptions
  {
  }

  [ComImport, Guid("0E9CDEE8-0290-4D57-A6B5-3C1DF0961880"), ClassInterface(ClassInterfaceType.None)]
  public class TDLevelBasicOptionsClass
  {
  }

  /// <summary>A level's distance solver settings, read from and written to the engine as JSON.</summary>
  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("149678C8-A8E4-4B85-A93A-8F86CF438817")]
  public interface ITDDistanceSolverSettings
  {
  }

  [ComImport, Guid("3F374F17-F1BB-4C59-892F-AF09A3766126"), CoClass(typeof(TDDistanceSolverSettingsClass))]
  public interface TDDistanceSolverSettings : ITDDistanceSolverSettings
  {
  }

  [ComImport, Guid("A69F8030-D4C5-46B0-AF29-DFE0FB09DEB9"), ClassInterface(ClassInterfaceType.None)]
  public class TDDistanceSolverSettingsClass
  {
  }

  /// <summary>The buffer tolerance of a level's polygon edges adjacency (feature adjacency parameters).</summary>
  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("E0611400-0000-4000-8000-000000000004")]
  public interface ITDPolyEdgesAdjacencyOptions
  {
    void GetBufferTolerance(out double value, out braroZo.esriUnits units);
    void SetBufferTolerance(double value, braroZo.esriUnits units);
  }

  /// <summary>A level's variables, read from and written to the engine as JSON.</summary>
  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("E1DD8588-CFA2-4B14-9B3D-080F2C4E97CF")]
  public interface ITDLevelVariables : seldaRex.ITDLevelVariables
  {
  }

  [ComImport, Guid("C0167FDA-FD61-4D83-B9A9-58BF8AEF2839"), CoClass(typeof(TDLevelVariablesClass))]
  public interface TDLevelVariables : ITDLevelVariables
  {
  }

  [ComImport, Guid("1467DC07-32E7-4A2C-9673-FD379DDD2E2F"), ClassInterface(ClassInterfaceType.None)]
  public class TDLevelVariablesClass
  {
  }
}
