using System;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// Removes the overlay graphic with the given id from the view on dispose; an id of -1 means
  /// nothing to remove.
  /// </summary>
  internal class DisposeRemoveGraphicOverlay : IDisposable
  {
    private View _view;
		private int _id = -1;
    public DisposeRemoveGraphicOverlay(View view, int id)
    {
      _view = view;
			_id = id;
    }

    /// <summary>The symbol the overlay was drawn with (MapView.UpdateOverlay keeps it).</summary>
    internal ArcGIS.Core.CIM.CIMSymbolReference Symbol { get; set; }

    /// <summary>Replaces the graphic in the view; false once removed.</summary>
    internal bool Update(ArcGIS.Core.CIM.CIMGraphic graphic)
    {
      if (_view == null || _id == -1)
        return false;
      _view.UpdateOverlayGraphic(ref _id, ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(graphic));
      return true;
    }

    public void Dispose()
    {
      // Clearing both fields after removal makes a second Dispose a no-op.
      if (_view != null && _id != -1)
      {
				_view.RemoveOverlayGraphicAsync(_id);
      }
			_view = null;
			_id = -1;
    }
  }
}
