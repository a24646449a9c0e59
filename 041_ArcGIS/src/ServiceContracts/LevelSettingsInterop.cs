// The engine's level settings as the territory list reads them: interop declarations in the type
// library's namespace, beside the enums and ITDAdvancedOptions of ServicesConstants. The level settings
// objects of ESRI.ArcGIS.TerritoryDesign derive from these, so what the solution hands out is read here.
using System.Runtime.InteropServices;

namespace seldaRex
{
    /// <summary>A level's basic options: its attribute constraints, distance constraints and advanced options.</summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("2C3B5A0E-7E61-4C8B-9E0B-6F1C2D6A4E11")]
    public interface ITDLevelBasicOptions
    {
        /// <summary>The level's ITDAttributeConstraint objects, one a variable.</summary>
        braroZo.IArray AttributeConstraints { get; set; }
        ITDDistanceConstraints DistanceConstraints { get; set; }
        /// <summary>An ITDAdvancedOptions; its option values are variants, read as the callers take them.</summary>
        dynamic AdvancedOptions { get; set; }
        /// <summary>An ESRI.ArcGIS.TerritoryDesign.ITDPolyEdgesAdjacencyOptions.</summary>
        object FeatureAdjacencyOptions { get; set; }
    }

    /// <summary>The distance constraints of a level, each a value with its units.</summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5D0E8C7A-3B2F-4A61-8C3E-1F7B9A2D4C52")]
    public interface ITDDistanceConstraints
    {
        void GetBufferDistance(out double value, out ETDMeasureUnits units);
        void GetMaxRadius(out double value, out ETDMeasureUnits units);
        void GetCenterMinDistance(out double value, out ETDMeasureUnits units);
        void SetBufferDistance(double value, ETDMeasureUnits units);
        void SetMaxRadius(double value, ETDMeasureUnits units);
        void SetCenterMinDistance(double value, ETDMeasureUnits units);
    }

    /// <summary>The solver a level measures distances with (the members of the class's ESRI.ArcGIS.TerritoryDesign interface).</summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("E0611400-0000-4000-8000-000000000001")]
    public interface ITDDistanceSolverSettings : ESRI.ArcGIS.TerritoryDesign.ITDDistanceSolverSettings
    {
        ETDDistanceSolvers SolverType { get; set; }
    }

    /// <summary>A network solver's network, travel mode and locator search tolerance.</summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("E0611400-0000-4000-8000-000000000002")]
    public interface ITDNetworkSolverSettings : ITDDistanceSolverSettings
    {
        string NetworkDatasetPath { get; set; }
        quaraRel.INetworkTravelMode TravelMode { get; set; }
        void GetLocatorMaxTolerance(out double value, out braroZo.esriUnits units);
        void SetLocatorMaxTolerance(double value, braroZo.esriUnits units);
    }

    /// <summary>The network analyst solver's time of day (local or UTC) and network index use.</summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("E0611400-0000-4000-8000-000000000003")]
    public interface ITDNASolverSettings : ITDNetworkSolverSettings
    {
        esriTDTimeOfDayUsage TimeOfDayUsage { get; set; }
        bool UseNetworkIndex { get; set; }
        void GetTimeOfDay(out System.DateTime timeOfDay, out bool useUTC);
        void SetTimeOfDay(System.DateTime timeOfDay, bool useUTC);
    }

    /// <summary>Whether the network solver uses a time of day; no file gives the engine's numbers.</summary>
    public enum esriTDTimeOfDayUsage
    {
        esriTDTimeOfDayNotUsed = 1400,
        esriTDTimeOfDayUseAsStartTime = 1401
    }

    /// <summary>The limits and balancing weight that a level puts on one variable (NaN: no limit).</summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("8A4F2E6B-1C9D-4B73-A5E2-3D8C7F1B6E93")]
    public interface ITDAttributeConstraint
    {
        string VariableFieldName { get; set; }
        double MinimumValue { get; set; }
        double MaximumValue { get; set; }
        double IdealValue { get; set; }
        double BalancingWeight { get; set; }
    }

    /// <summary>A level's variables (field names), and the variables of a level above that rest on a base level.</summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("B7E1C3D5-9F2A-4E86-8B4D-6A1E5C3F7D24")]
    public interface ITDLevelVariables
    {
        int Count { get; }
        /// <summary>The field name of the variable at the index.</summary>
        string this[int index] { get; }
        /// <summary>The variables that rest on the given base level; null when none.</summary>
        ITDLevelVariables FindByBaseLevel(int baseLevel);
        /// <summary>The expression (the related field's name) of the variable at the index, and the statistic that sums it up.</summary>
        ETDSummarizations get_Expression(int index, out string expression);
    }
}

namespace seldaRex
{
    /// <summary>The lock bits of a territory's TerritoryLockedStates mask (a territory can hold both).</summary>
    public enum ETDTerritoryLocks
    {
        esriTDTL_Locked = 1,
        esriTDTL_CenterLocked = 2
    }
}
