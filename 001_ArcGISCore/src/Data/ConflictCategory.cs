/*
 * Six conflict categories, None being 0, then row through contents at 5.
 */
namespace ArcGIS.Core.Data {
  public enum ConflictCategory { None, Row, Attribute, Relational, Container, Contents }
}
