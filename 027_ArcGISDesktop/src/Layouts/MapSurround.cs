using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Layouts
{
  public class MapSurround : Element
  {
    /// <summary>
    /// The associated MapFrame for this surround. Can be null.
    /// </summary>
    public MapFrame MapFrame
    {
      get
      {
        // Null comes back when the element is not a map surround, there is no host, or no element
        // has the stored name.
        string mfName = (CIMElement as CIMMapSurround)?.MapFrame;
        return _host?.FindElement(mfName, true) as MapFrame;
      }
    }

    /// <summary>
    /// Set the Map frame associated with this MapSurround.  It cannot be null.
    /// </summary>
    /// <param name="mapFrame">MapFrame to associated with this MapSurround.</param>
    public void SetMapFrame(MapFrame mapFrame)
    {
      LayoutUtil.EnsureCIMThread();
      // Only the frame's name is stored, so a null mapFrame throws inside the update.
      ElementUtil.UpdateElement(_host, Name, Resources.OperationUpdateAssociatedMapFrame, (cimElement) =>
      {
        (cimElement as CIMMapSurround).MapFrame = mapFrame.Name;
      });
    }

    internal MapSurround(IElementContainer container,
                           Layout layout) : base(container, layout)
    {
    }

    internal override string ToolTip => string.Format(Resources.MapSurroundTip, MapFrameName);

    internal override void Init(ArcGIS.Core.CIM.CIMElement cimElement)
    {
      base.Init(cimElement);
      // Cached here for the tooltip, which shows this name without looking the frame up.
      MapFrameName = (cimElement as CIMMapSurround).MapFrame;
    }

    internal string MapFrameName
    {
      get;
      private set;
    }
  }
}
