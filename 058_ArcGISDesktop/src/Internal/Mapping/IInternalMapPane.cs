namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// This is the interface definition for the MapPane class.  The MapPane class is actually a polymorphic type whose concrete type is derived from the contribution type 
  /// being used.  The contribution types that inherit from IMapPaneView are: Map, Scene, 3DAnalystGlobe, PublicationLayout and Document.
  /// In addition, the base class type for CASE layout views implements IMapPaneView, although in the future we will be adjusting this hierarchy so that CASE and ORBITAL
  /// are no longer derived from each other and both are separately derived from the same base "layout view" type.
  /// </summary>
  /// <remarks>
  /// MapPane is a polymorphic type.  The type of MapPane is determined by the plugin content type being used.  Below are example types for the following plugins:
  /// 
  /// Map plugin: ICategoryMapView
  /// Scene plugin:  ICategorySceneView
  /// 
  /// This way the developer has the ability to get a specific type from the MapPane.  In for example a Map plugin the developer can say:
  /// 
  /// MapPane pane;
  /// IMapMapView view = pane as ICategoryMapView;
  /// 
  /// then the view variable will contain a ICategoryMapView type version of the MapPane.
  /// 
  /// A developer writing an add-in can find a mappane of a specific type (such as a Map):
  /// 
  /// <![CDATA[
  /// IEnumerable<MapPane> foundPanes = PaneManager.Current.Panes<MapPane>().Where(pane => pane is ICategoryMapView);  
  /// ]]>
  /// 
  /// </remarks>
  public interface IInternalMapPane
  {
    /// <summary>
    /// Method to de-activate the 'NonActive' state for the given SYNCHRONIZED LayoutView
    /// </summary>
    void DeactivateNonActivePaneState(ArcGIS.Desktop.Framework.Contracts.Pane secondaryPane);
  }

}
