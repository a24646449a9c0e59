namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>A layer's full URI carried as one string: ProjectID|MapURI|URI.</summary>
	public partial struct LayerURI
	{
		public override string ToString() => $"{ProjectID}|{MapURI}|{URI}";

		public static implicit operator string(LayerURI uri) => uri.ToString();
	}
}
