namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// Represents an information association; only its type sets it apart from feature
    /// associations.
    /// </summary>
    internal class InformationAssociation : AssociationBase
    {
    }
}
