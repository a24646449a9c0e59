/*
 * Declares a COM interface, bound by GUID with IUnknown layout, that supplies map, layer and
 * object-ID inputs and accepts per-object results.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.DefenseMapping.ServiceContracts
{
    //
    //  CAUTION - do not change the interface     
    //
    [Guid("D977CB62-4C4C-475D-A189-D63E255C86DF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    [ComImport()]
    internal interface ITreeQuery
    {
        /// <summary>
        /// Method order sets the COM vtable slots, so reordering or inserting members breaks the
        /// binary layout.
        /// </summary>
        int MapID();
        int LayerID();
        Int64[] OIDSet();

        void Add(Int64 oid, bool exists, string displayExpression, bool hasChildren);
    }
}
