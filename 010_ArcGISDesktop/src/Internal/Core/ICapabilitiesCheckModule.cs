/*
 * Tracks which capabilities of an enum type T are enabled; the Enum constraint restricts T to enum
 * types.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    using System;

    public interface ICapabilitiesCheckModule<T> where T : Enum
    {
        bool AreCapabilitiesEnabled(T capabilities);

        void EnableCapabilities(T capabilities);

        void DisableCapabilities(T capabilities);

        T[] EnabledCapabilities();

        void EnableCapabilities(); // Enables everything
    }
}
