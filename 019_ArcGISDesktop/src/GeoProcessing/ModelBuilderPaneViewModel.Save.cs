using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// The model saved where it stands (the Save command, the autosave, an overwrite of itself)
	/// and its diagram written out as XML.
	/// </summary>
	internal partial class ModelBuilderPaneViewModel
	{
		/// <summary>
		/// Saves the model to its own toolbox under its own name, with the diagram and the view's
		/// bounds, centre and scale, as Save As does; a model with no path yet goes through Save As.
		/// With check, the model is validated first. False when nothing was saved.
		/// </summary>
		internal async Task<bool> SaveModelAsync(bool check)
		{
			if (_disposed || !isPaneLoaded) return false;
			if (check)
				await ValidateModelAsync(false);

			var path = GetPath();
			if (string.IsNullOrEmpty(path))
				return await SaveAsModelAsync();
			var toolbox = Path.GetDirectoryName(path);
			var name = Path.GetFileName(path);

			var xmlDoc = new XmlDocument();
			diagram.SaveToXml(xmlDoc);
			var diagramXml = xmlDoc.OuterXml;
			Rect bounds = diagram.Bounds;
			var center = new Point(DiagramView.ScrollX, DiagramView.ScrollY);
			var scale = DiagramView.ZoomFactor;

			_PerfLog.MetricStart(nameof(SaveModelAsync));
			string result = await QueuedTask.Run(() =>
			{
				try
				{
					return _processor?.SaveAs(toolbox, name, diagramXml, bounds.X, bounds.Y, bounds.Width, bounds.Height, center.X, center.Y, scale);
				}
				catch
				{
					return null;
				}
			});
			Interlocked.Exchange(ref _autosave_pending, 0);
			_PerfLog.MetricStop(nameof(SaveModelAsync));
			if (_disposed || string.IsNullOrEmpty(result))
				return false;

			_dirty = false;
			IsSettingsDirty = false;
			try
			{
				// As after Save As: the answer's root names the toolbox to refresh.
				PostRefreshCatalog(XDocument.Parse(result).Root.Attribute("path").Value, false);
			}
			catch { }
			return true;
		}

		/// <summary>Writes the diagram, as it is saved with the model, to an XML file.</summary>
		internal void GenerateDiagramXML(string fileName)
		{
			var xmlDoc = new XmlDocument();
			diagram.SaveToXml(xmlDoc);
			var folder = Path.GetDirectoryName(fileName);
			if (!string.IsNullOrEmpty(folder))
				Directory.CreateDirectory(folder);
			xmlDoc.Save(fileName);
		}
	}
}
