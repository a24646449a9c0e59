/*
 * Describes one relationship class by name, role and cardinality, with flags for rules, composite
 * and GlobalID, and the destination name in the field Destinationame.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal struct RelationshipClassProperties
  {
    public string Name;
    public RelateRole Role;
    public RelationshipCardinality Cardinality;
    public bool HasRules;
    public bool IsComposite;
    public string Destinationame;
    public bool HasGlobalID;
  }
}
