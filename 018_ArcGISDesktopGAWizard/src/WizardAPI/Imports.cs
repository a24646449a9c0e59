/*
 * Declares the COM interfaces through which managed code drives a native wizard engine, plus enums
 * it shares. IGAWizardService creates or reopens a wizard, and IGAWizard steps through pages with
 * Next and Back and hands out views. IGAWizardView receives resize, pan/zoom, hit-test and command
 * calls. The native side reports progress, status, command results and bitmap streams back through
 * IGAWizardSync objects passed into those calls. Because the interfaces derive from IUnknown, the
 * order of methods in each declaration fixes the vtable slots and must match the native
 * definition; strings cross as BSTR.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;

namespace WizardAPI
{
    [ComImport,
        Guid("D159093E-BA92-4422-A756-C7244B98A6D7"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IGAProgressSync
    {
        void OnProgressMessage([MarshalAs(UnmanagedType.BStr)] string txt);
        void OnProgressPos(int pos);
        int IsCanceled();
    }
    [ComImport,
        Guid("49C2466A-E49E-4304-B269-28869E28D922"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IGAWizard
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string name();
        [return: MarshalAs(UnmanagedType.BStr)]
        string Next();
        [return: MarshalAs(UnmanagedType.BStr)]
        string Back();
        IGAWizardView GetView(string name, IGAWizardSync pSync);
        [return: MarshalAs(UnmanagedType.BStr)]
        string Command(string cmd);
    }
    [ComImport,
        Guid("5E79B99F-0D4F-4024-A9DA-A04BB8AAFCB5"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IGAWizardSync : IGAProgressSync
    {
        /// <summary>
        /// For IUnknown-based interop the base interface's methods are not laid out automatically,
        /// so they are redeclared with new, first and in the base order, to keep the slots aligned.
        /// </summary>
        new void OnProgressMessage([MarshalAs(UnmanagedType.BStr)] string txt);
        new void OnProgressPos(int pos);
        new int IsCanceled();
        void OnStatus(int kind);
        void OnCommandComplete(string xml);
        void OnBitmapStream(System.Runtime.InteropServices.ComTypes.IStream p, string meta);
    }
    [ComImport,
        Guid("AA0978AC-76BE-46C8-9DF5-CE39B4EE8010"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IGAWizardService
    {
        IGAWizard New(int rep_id, string name, IGAWizardSync pSync);
        /// <summary>
        /// onlyCV is marshalled as a four-byte Win32 BOOL rather than a one-byte value.
        /// </summary>
        IGAWizard Open(
            int rep_id,
            string layer_uri,
            IGAWizardSync pSync,
            [MarshalAs(UnmanagedType.Bool)] bool onlyCV);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryDataset(int rep_id, string path);
    }
    [ComImport,
        Guid("8614A59B-72B9-47AE-ADE3-18E7FC3EBB91"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IGAWizardView
    {
        /// <summary>
        /// The size goes in as integers and comes back as doubles through the out parameters.
        /// </summary>
        void ReSize(
           int dx,
           int dy,
           [MarshalAs(UnmanagedType.BStr)] string meta,
           out double cx,
           out double cy);
        void Transform(
            double dx,
            double dy,
            double scale,
            [MarshalAs(UnmanagedType.BStr)] string meta);
        void HitTest(
            [In, MarshalAs(UnmanagedType.BStr)] string cmd,
            double x,
            double y);
        void Command([MarshalAs(UnmanagedType.BStr)] string cmd_xml);
    }
}

namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>
    /// Values are distinct bits, so they combine as flags: enable_next | enable_back is 3, and
    /// progress is bit 4, value 16.
    /// </summary>
    enum btn_status : int
    {
        none = 0,
        enable_next = 1,
        enable_back = 2,
        enable_finish = 4,
        progress = 1 << 4,
    }
    /// <summary>
    /// Backed by short with implicit values 0 through 5 in declaration order, so reordering members
    /// changes their numbers.
    /// </summary>
    enum ktype : short
    {
        Ordinary = 0,
        Simple,
        Universal,
        Indicator,
        Probability,
        Disjunctive
    }
    enum otype : short
    {
        Prediction = 0,
        Quantile,
        Probability,
        PredictionStandardError,
        StandardErrorOfIndicators
    }
}
