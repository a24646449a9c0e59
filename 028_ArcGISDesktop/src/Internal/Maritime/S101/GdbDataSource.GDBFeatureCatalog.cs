namespace ArcGIS.Desktop.Internal.Maritime.S101
{
}
