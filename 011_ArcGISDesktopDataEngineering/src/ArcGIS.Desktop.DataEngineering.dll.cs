/*
 * Declares interfaces for a field's name, type and editable display settings, which gets layer map
 * URIs through IDESource, and an internal enum of selection menu states.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.DataEngineering
{
    public interface IDEField : IDESource
    {
        string Name { get; }
        FieldType Type { get; }
        string Alias { get; set; }
        bool IsHighlighted { get; set; }
        bool IsReadOnly { get; set; }
        bool IsVisible { get; set; }
        int Length { get; set; }
        int Precision { get; set; }
        CIMNumberFormat NumberFormat { get; set; }
    }

    public interface IDESource
    {
        string LayerMapURIs { get; }
        /// <summary>
        /// LayerMapURIs has no setter, so this method is the interface's only way to change it.
        /// </summary>
        void SetLayerMapURI(string layerMapsURIs);
    }

    enum SelectionStateMenu
    {
        None,
        DisabledBySubSelection,
        DisabledCalculatedSelection
    }
}
