namespace ArcGIS.Desktop.Internal.DesktopService
{
	public partial struct LayerURI
	{
		/// <summary>The string form (ProjectID|MapURI|URI) read back, as the raster module hands a layer's full URI to its services.</summary>
		public static implicit operator LayerURI(string text)
		{
			var parts = (text ?? "").Split('|');
			int.TryParse(parts[0], out int projectId);
			return new LayerURI { ProjectID = projectId, MapURI = parts.Length > 1 ? parts[1] : null, URI = parts.Length > 2 ? parts[2] : null };
		}
	}
}
