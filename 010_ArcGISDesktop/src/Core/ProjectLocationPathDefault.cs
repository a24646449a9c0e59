/*
 * Path-based location subtype with no added members, inheriting Path and IsTopItem unchanged.
 */
namespace ArcGIS.Desktop.Core
{
   internal class ProjectLocationPathDefault : ProjectLocationPath
   {
   }
}
