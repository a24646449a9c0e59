namespace ArcGIS.Desktop.Workflow.Properties
{
  /// <summary>
  /// The part's strings under the name the files of ArcGIS.Desktop.Workflow (and the query filter page) give them,
  /// Properties.Resources: the resource class of ArcGIS.Desktop.Internal.Workflow.Properties, whose members it inherits.
  /// </summary>
  internal class Resources : ArcGIS.Desktop.Internal.Workflow.Properties.Resources
  {
  }
}
