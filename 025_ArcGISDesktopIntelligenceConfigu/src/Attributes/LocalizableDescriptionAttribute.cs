/*
 * Description attribute whose constructor text is a resource key. The first read of Description
 * uses reflection to fetch the static ResourceManager and Culture properties of the given
 * resources type, then replaces the key with the localized string, which later reads return.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace ArcGIS.Desktop.Intelligence.Configuration.Attributes
{
	[AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
	public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
	{
		private readonly Type _resourcesType;

		private bool _isLocalized;

		public LocalizableDescriptionAttribute(String description, Type resourcesType) : base(description)
		{
			_resourcesType = resourcesType;
		}

		public override String Description
		{
			get
			{
				if (!_isLocalized)
				{
					// ReSharper disable once PossibleNullReferenceException
					ResourceManager resourceManager = _resourcesType.InvokeMember("ResourceManager",
							BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty, null, null,
							new Object[0]) as ResourceManager;

					CultureInfo resourceCulture = _resourcesType.InvokeMember("Culture",
							BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty, null, null,
							new Object[0]) as CultureInfo;

					// Set before the lookup so the reflection runs only once, even when no
					// ResourceManager is found and the key is returned unchanged.
					_isLocalized = true;

					if (resourceManager != null)
					{
						// A null culture makes ResourceManager use the current UI culture.
						DescriptionValue = resourceManager.GetString(DescriptionValue, resourceCulture);
					}
				}

				return DescriptionValue;
			}
		}
	}
}
