namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>A layer's full URI carried as one string: ProjectID|MapURI|URI.</summary>
	public partial struct LayerURI
	{
		public override string ToString() => $"{ProjectID}|{MapURI}|{URI}";

		public static implicit operator string(LayerURI uri) => uri.ToString();

		public static implicit operator LayerURI(string text)
		{
			var parts = (text ?? "").Split('|');
			int.TryParse(parts[0], out int projectId);
			return new LayerURI { ProjectID = projectId, MapURI = parts.Length > 1 ? parts[1] : null, URI = parts.Length > 2 ? parts[2] : null };
		}
	}
}
