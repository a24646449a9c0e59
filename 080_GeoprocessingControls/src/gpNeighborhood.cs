namespace Geoprocessing.Controls
{
} // Geoprocessing.Controls
