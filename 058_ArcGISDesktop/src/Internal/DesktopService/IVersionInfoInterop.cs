/*
 * Declares a COM interface through which managed code reads and writes each field of a native
 * record through its own Get and Set methods. The runtime binds it by the IID in the Guid
 * attribute and calls its methods by slot, in declaration order after the three IUnknown slots, so
 * members must not be reordered, inserted or removed unless the native vtable changes the same
 * way. No method uses PreserveSig, so a failing HRESULT from the native side becomes a managed
 * exception.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    #region IVersionInfoInterop

    [ComImport]
    [Guid("800519D3-2BB7-40E7-AB39-4C2FC55F55CA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:Field names should begin with lower-case letter", Justification = "Property naming needs to match UN rule object property naming to work with ArcObjects PropertySet APIs.")]
	internal interface IVersionInfoInterop
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName();
        void SetName([MarshalAs(UnmanagedType.BStr)] string name);
        string GetDescription();
        void SetDescription([MarshalAs(UnmanagedType.BStr)] string Description);
        /// <summary>
        /// VersionAccessLevel crosses as its underlying integer, so its member values must match
        /// the native numbering.
        /// </summary>
        VersionAccessLevel GetAccess();
        void SetAccess(VersionAccessLevel Access);
        /// <summary>
        /// The value crosses as a VARIANT mapped to object, so its runtime type is whatever the
        /// native side stored, and callers must check it before converting.
        /// </summary>
        object GetCreated();
        void SetCreated(object DateCreated);
        object GetModified();
        void SetModified(object DateModified);
        /// <summary>
        /// VariantBool makes the native side see a two-byte VARIANT_BOOL, where true is -1, not a
        /// four-byte BOOL.
        /// </summary>
        [return:MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsOwner();
        void SetIsOwner([MarshalAs(UnmanagedType.VariantBool)]bool isOwner);
        IVersionInfoInterop GetParent();
        void SetParent(IVersionInfoInterop Parent);
        string GetParentName();
        void SetParentName([MarshalAs(UnmanagedType.BStr)] string name);
        IVersionInfoInterop[] GetChildren();
        void SetChildren(IVersionInfoInterop[] children);
        object GetReconciled();
        void SetReconciled(object DateReconciled);
        object GetValidated();
        void SetValidated(object DateValidated);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetBranchService();
        void SetBranchService([MarshalAs(UnmanagedType.BStr)] string service);
        string GetBranchGUID();
        void SetBranchGUID([MarshalAs(UnmanagedType.BStr)] string branchGUID);
        object GetCommonAncestor();
        void SetCommonAncestor(object commonAncestor);
        object GetPreviousAncestor();
        void SetPreviousAncestor(object previousAncestor);
    } 
    #endregion
}
