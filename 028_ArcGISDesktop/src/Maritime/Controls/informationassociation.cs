/*
 * Association node type for information associations; it adds nothing to AssociationBase.
 */
namespace ArcGIS.Desktop.Maritime.Controls
{
    internal class InformationAssociation : AssociationBase
    {
    }
}
