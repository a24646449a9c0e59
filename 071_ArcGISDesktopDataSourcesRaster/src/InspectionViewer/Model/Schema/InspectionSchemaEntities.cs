using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Base;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema
{
    /// <summary>
    /// A field of the inspection schema. So far the build only hands it on in the viewer's events
    /// (the field editors that read its name, type and domain are not in yet).
    /// </summary>
    internal class InspectionFeatureAttribute : InspectionEntityWithId
    {
    }

    /// <summary>
    /// The value an inspection entry gives a field; so far only handed on in the viewer's events.
    /// </summary>
    internal class DefineInspectionFieldEntity
    {
    }

    /// <summary>
    /// A coded value of a field's domain; so far only handed on in the viewer's events.
    /// </summary>
    internal class DefineInspectionFieldDomainEntity
    {
    }

    /// <summary>
    /// The inspection state of the images after their depth maps were computed; so far only handed
    /// on in the viewer's events.
    /// </summary>
    internal class InspectionImagesState
    {
    }
}
