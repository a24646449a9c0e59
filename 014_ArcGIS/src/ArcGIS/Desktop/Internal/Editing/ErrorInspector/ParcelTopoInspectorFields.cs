/*
 * Holds constants for a parcel topology error inspector: one field name and two fixed table column
 * indexes.
 */
namespace ArcGIS.Desktop.Internal.Editing.ErrorInspector
{
    internal static class ParcelTopoInspectorFields
    {
        internal const string ParcelRuleType = "VF_ParcelRuleType";
    }

    internal static class TableControl_ParcelTopoInspectorFieldIndexes
    {
        public const int TopoRuleIDIndex = 13;
        public const int ParcelRuleTypeIndex = 8;
    }
}
