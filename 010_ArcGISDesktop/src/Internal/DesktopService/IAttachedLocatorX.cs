/*
 * Declares a COM interface of eight parameterless getters, each returning a string through default
 * COM marshaling. Its vtable slots follow declaration order, so the getters can't be reordered.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport, Guid("0af20684-18fe-4c5a-a2fd-0822001a282e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAttachedLocatorX
    {
        string GetSourceUri();

        string GetTableInputFields();

        string GetTableOutputFields();

        string GetLocatorInputFields();

        string GetLocatorPath();

        string GetCategory();

        string GetLocationType();

        string GetCountry();
    }
}
