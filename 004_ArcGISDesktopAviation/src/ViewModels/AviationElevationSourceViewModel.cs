/*
 * Holds an elevation or raster source in two forms: a plain value struct that carries the four
 * values, and a bindable view model that raises change notifications when any of them is set. Both
 * implement IAviationElevationSource. The view model is built from a struct whose fields it copies
 * once, and because the struct is passed by value, later edits on either side do not reach the
 * other.
 */
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
	/// <summary>
	/// Defines raster or elevation source.
	/// </summary>
	internal struct AviationElevationSource : IAviationElevationSource
		{
		/// <summary>
		/// The layer argument is optional and defaults to null, so a source can be made from type,
		/// name and URI alone.
		/// </summary>
		public AviationElevationSource(ElevationSourceType t, string n, string uri, ElevationSurfaceLayer el = null)
		{
			this.Type = t;
			this.Name = n;
			this.URI = uri;
			this.ElevationLayer = el;
		}

		public ElevationSourceType Type { get; set; }
		public string Name { get; set; }
		public string URI { get; set; }
		public ElevationSurfaceLayer ElevationLayer { get; set; }
	}

	internal sealed class AviationElevationSourceViewModel : Framework.Contracts.ViewModelBase, IAviationElevationSource
	{
		private ElevationSourceType _Type;
		private string _Name;
		private string _URI;
		private ElevationSurfaceLayer _ElevationLayer;

		/// <summary>
		/// Type of the elevation source.
		/// </summary>
		public ElevationSourceType Type
		{
			get
			{
				return _Type;
			}
			set
			{
				SetProperty(ref _Type, value, () => Type);
			}
		}

		/// <summary>
		/// Name of the elevation source.
		/// </summary>
		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				SetProperty(ref _Name, value, () => Name);
			}
		}

		/// <summary>
		/// IAviationElevation URI.
		/// </summary>
		public string URI
		{
			get
			{
				return _URI;
			}
			set
			{
				SetProperty(ref _URI, value, () => URI);
			}
		}

		public ElevationSurfaceLayer ElevationLayer
		{
			get
			{
				return _ElevationLayer;
			}
			set
			{
				SetProperty(ref _ElevationLayer, value, () => ElevationLayer);
			}
		}

		/// <summary>
		/// Writes the backing fields directly rather than going through the properties, so building
		/// the view model raises no PropertyChanged events.
		/// </summary>
		public AviationElevationSourceViewModel(AviationElevationSource source)
		{
			this._Type = source.Type;
			this._Name = source.Name;
			this._URI = source.URI;
			this._ElevationLayer = source.ElevationLayer;
		}
	}
}
