/*
 * A bindable name and value pair that runs an optional validation callback after either property
 * changes through its setter.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
	internal class MapParameter : PropertyChangedBase
	{
		public MapParameter()
		{
		}

		/// <summary>
		/// The backing fields are set directly, so building the object neither raises change
		/// notifications nor runs the callback.
		/// </summary>
		public MapParameter(string propertyName, string propertyValue, Action validateCallback)
		{
			_propertyName = propertyName;
			_propertyValue = propertyValue;
			ValidateCallback = validateCallback;
		}

		private string _propertyName;
		public string PropertyName
		{
			get => _propertyName;
			set
			{
				// The callback runs only when SetProperty reports a change, so assigning the same
				// value again does not revalidate.
				if (SetProperty(ref _propertyName, value, () => PropertyName) &&
					(ValidateCallback != null))
					ValidateCallback.Invoke();
			}
		}
		private string _propertyValue;
		public string PropertyValue
		{
			get => _propertyValue;
			set
			{
				if (SetProperty(ref _propertyValue, value, () => PropertyValue) && 
					(ValidateCallback != null))
					ValidateCallback.Invoke();
			}
		}


		public Action ValidateCallback { get; set; }
	}
}
