using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// The model pane's diagram read back: from its saved string (undo, redo, the stored diagram),
	/// the labels of an older (10.x) diagram file, the connection properties of links saved
	/// without them, and the diagram view's events.
	/// </summary>
	internal partial class ModelBuilderPaneViewModel
	{
		/// <summary>Replaces the diagram's content with a saved one; the pane counts it as loading meanwhile.</summary>
		internal void LoadFromString(string diagramXML)
		{
			if (string.IsNullOrEmpty(diagramXML) || _diagram == null) return;
			var wasLoading = _isDiagramLoading;
			_isDiagramLoading = true;
			try
			{
				diagram.LoadFromString(diagramXML);
			}
			finally
			{
				_isDiagramLoading = wasLoading;
			}
		}

		/// <summary>Ties the view's zoom, scroll, size, load and wheel to the pane (and the diagram's group changes).</summary>
		private void BindDiagramViewEvents()
		{
			_DiagramView.ZoomFactorChanged -= OnDiagramViewZoomFactorChangedAsync;
			_DiagramView.ZoomFactorChanged += OnDiagramViewZoomFactorChangedAsync;
			_DiagramView.ScrollChanged -= OnDiagramViewScrollChanged;
			_DiagramView.ScrollChanged += OnDiagramViewScrollChanged;
			_DiagramView.SizeChanged -= OnDiagramViewSizeChangedAsync;
			_DiagramView.SizeChanged += OnDiagramViewSizeChangedAsync;
			_DiagramView.Loaded -= OnDiagramViewLoadedAsync;
			_DiagramView.Loaded += OnDiagramViewLoadedAsync;
			_DiagramView.PreviewMouseWheel -= OnDiagramViewPreviewMouseWheel;
			_DiagramView.PreviewMouseWheel += OnDiagramViewPreviewMouseWheel;
			diagram.ContainerChildRemoved -= diagram_ContainerChildRemoved;
			diagram.ContainerChildRemoved += diagram_ContainerChildRemoved;
		}

		/// <summary>
		/// One label of an older diagram file, placed as its nodes are (centre and size scaled by
		/// sizeFactor, y flipped) and attached to its node when it has one; the bounds of what was
		/// read grow by it.
		/// </summary>
		private void CreateLabelNodeFromTS(XElement label, MBNode owner, XElement resources, ref Rect bounds)
		{
			var node = CreateLabelNodeFromTS(label, owner);
			if (node != null)
				bounds.Union(node.Bounds);
		}

		/// <summary>A label of a link of an older diagram file (the index is its place among the link's labels).</summary>
		private void CreateLabelNodeFromTS(XElement label, MBLink owner, XElement resources, int index)
		{
			CreateLabelNodeFromTS(label, null);
		}

		private ShapeNode CreateLabelNodeFromTS(XElement label, DiagramNode owner)
		{
			string text = label.Element("text")?.Attribute("value")?.Value ?? label.Element("name")?.Attribute("value")?.Value;
			var center = label.Element("center");
			var size = label.Element("size");
			if (string.IsNullOrEmpty(text) || center == null || size == null)
				return null;

			double x0 = ConvertToDouble(center.Attribute("x").Value);
			double y0 = ConvertToDouble(center.Attribute("y").Value);
			double w0 = ConvertToDouble(size.Attribute("width").Value);
			double h0 = ConvertToDouble(size.Attribute("height").Value);
			var location = new Point((x0 - w0 / 2.0) * sizeFactor, (y0 + h0 / 2.0) * sizeFactor * flip);
			return CreateRawLabel(text, location, new Size(w0 * sizeFactor, h0 * sizeFactor), owner);
		}

		/// <summary>
		/// The connection properties of a link read without them: the first connection the engine
		/// reports between its two elements, tried as a parameter, an environment and a
		/// precondition in that order; null when there is none (the link is then dropped).
		/// </summary>
		private async Task<object> CreateConnectionPropertiesAsync(DiagramLink link)
		{
			if (!(link.Origin is MBNode origin) || !(link.Destination is MBNode destination))
				return null;
			string from = origin.Tag as string;
			string to = destination.Tag as string;
			foreach (var type in new[] { LinkTypeEnum.Parameter, LinkTypeEnum.Environment, LinkTypeEnum.PreCondition })
			{
				string properties = await QueuedTask.Run(() => _processor?.GetConnectionProperties(from, to, (int)type));
				if (_disposed)
					return null;
				if (string.IsNullOrEmpty(properties))
					continue;
				var connection = XDocument.Parse(properties).Root?.Descendants("Connection").FirstOrDefault();
				if (connection == null)
					continue;
				string parameterName = type == LinkTypeEnum.PreCondition ? "precondition" : connection.Attribute("parameterName")?.Value;
				return new ConnectionProperties(from, (int)origin.ElementType, to, (int)destination.ElementType, parameterName, (int)type);
			}
			return null;
		}
	}
}
