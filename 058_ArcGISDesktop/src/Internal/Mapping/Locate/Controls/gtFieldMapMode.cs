/*
 * Field-map modes; NotSet is 0, so an unassigned value of this type reads as NotSet.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
{
    public enum gtFieldMapMode
    {
        NotSet,
        Multiline,
        SingleLine,
        SingleLinePlusCountry
    }
} // namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
