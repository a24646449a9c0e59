using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	/// <summary>
	/// The details dialog of one coordinate system: its well-known ID and its well-known text.
	/// </summary>
	public class CoordinateSystemDetailsViewModel : ViewModelBase
	{
		private int _wkid;
		private string _wkt;

		public int Wkid
		{
			get => _wkid;
			private set => SetProperty(ref _wkid, value, () => Wkid);
		}

		public string Wkt
		{
			get => _wkt;
			private set => SetProperty(ref _wkt, value, () => Wkt);
		}

		public Task InitializeAsync(int wkid, string wkt)
		{
			Wkid = wkid;
			Wkt = wkt;
			return Task.CompletedTask;
		}
	}
}
