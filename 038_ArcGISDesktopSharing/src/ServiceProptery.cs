/*
 * Exposes one named service property as a bindable value whose storage depends on the host flag.
 * Host properties are read and written in the parent's HostWFSProps dictionary, and all others go
 * through the parent's current manifest via SharingUtilities. The constructor seeds the dictionary
 * entry only for host WFS properties, and each write raises a change notification for
 * PropertyValue.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
	internal class ServiceProptery : PropertyChangedBase
	{
		private WebLayerViewModel _parent;
		private string _extension;
		private bool _isHost;

		public ServiceProptery(WebLayerViewModel parent, bool isHost, string extension, string propertyName, string propertyValue = "")
		{
			if (parent == null)
				return;

			_parent = parent;
			_extension = extension;
			PropertyName = propertyName;
			_isHost = isHost;
			if (isHost && extension == WebLayerViewModel.WFSServerExtension)
			{
				// An existing key keeps its entry here, but the assignment below still overwrites
				// it with propertyValue.
				if (!_parent.HostWFSProps.ContainsKey(propertyName))
				{
					_parent.HostWFSProps.Add(propertyName, propertyValue);
				}
				PropertyValue = propertyValue;
			}
		}

		public string PropertyName { get; private set; }

		public string PropertyValue
		{
			get
			{
				if (_isHost)
					return _parent.HostWFSProps[PropertyName];
				else
				{
					var manifest = _parent.GetCurrentManifest();
					// With no manifest, reads return an empty string, writes are dropped, and the
					// change notification still fires.
					if (manifest != null)
					{
						return SharingUtilities.GetPropertyValue(manifest, _extension, PropertyName, ePropertySet.ePropertySetProps);
					}
					else
						return "";
				}
			}

			set
			{
				if (_isHost)
				{
					_parent.HostWFSProps[PropertyName] = value;
				}
				else
				{
					var manifest = _parent.GetCurrentManifest();
					if (manifest != null)
					{
						SharingUtilities.SetPropertyValue(manifest, _extension, PropertyName, value);
					}
				}
				NotifyPropertyChanged("PropertyValue");
			}
		}
	}
}
