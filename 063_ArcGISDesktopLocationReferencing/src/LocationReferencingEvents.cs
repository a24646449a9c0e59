// The namespace the centerline sequence map page imports; the part declares no event types in it yet.
namespace ArcGIS.Desktop.LocationReferencing.Events
{
}
