/*
 * Gives each inspection entity a string id, serialized as "id" and created on first read when
 * missing.
 */
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Base
{
	internal abstract class InspectionEntityWithId : PropertyChangedBase
	{
		#region Members/Properties
		private string _id;

		[JsonProperty(PropertyName = "id")]
		public string Id
		{
			get
			{
				// A null or blank id becomes a new GUID without hyphens (32 hex digits), which is
				// cached for later reads.
				if (string.IsNullOrWhiteSpace(_id))
				{
					_id = Guid.NewGuid().ToString().Replace("-", string.Empty);
				}
				return _id;
			}
			protected set { _id = value; }
		}
		#endregion Members/Properties

		#region Constructors
		internal InspectionEntityWithId()
		{
		}

		internal InspectionEntityWithId(string id)
		{
			_id = id;
		}
		#endregion Constructors
	}
}
