/*
 * Provides a description attribute whose constructor text is a resource key, not display text. The
 * first read of Description looks that key up through the static ResourceManager property of the
 * supplied type and caches the result.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Reflection;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
    /// <summary>
    /// Intended to be used in lieu of the DescriptionAttribute when
    /// the description is derived from a resource table created
    /// for globalization.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        private readonly System.Type _resourcesType;
        /// <summary>
        /// Set before the lookup, so later reads return the stored value without another reflection
        /// call.
        /// </summary>
        private bool _isLocalized;

        public LocalizableDescriptionAttribute(string description, Type resourcesType)
            : base(description)
        {
            _resourcesType = resourcesType;
        }

        public override string Description
        {
            get
            {
                if (_isLocalized)
                    return DescriptionValue;

                // Reads a static property named ResourceManager, whether public or not; any result
                // that is not a ResourceManager becomes null through the cast.
                ResourceManager manager =
                  _resourcesType.InvokeMember(
                    "ResourceManager",
                    BindingFlags.Static |
                    BindingFlags.Public |
                    BindingFlags.NonPublic |
                    BindingFlags.GetProperty,
                    null, null, System.Array.Empty<object>())
                  as ResourceManager;

                _isLocalized = true;
                // With no manager the key itself stays as the description; a key missing from the
                // table becomes an empty string.
                if (manager != null)
                    DescriptionValue =
                      manager.GetString(DescriptionValue) ?? string.Empty;

                return DescriptionValue;
            }
        }
    }
}
