/*
 * Association node type for feature associations; it adds nothing to AssociationBase.
 */
namespace ArcGIS.Desktop.Maritime.Controls
{
    internal class FeatureAssociation : AssociationBase
    {
    }
}
