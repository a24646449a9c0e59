/*
 * Address inspector flags and status values. AddressInspectorFlags is a flag set whose None is 0,
 * and Waiting, being 0, is the default status.
 */
using System;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon;

[Flags]
public enum AddressInspectorFlags
{
    None = 0,
    /// <summary>
    /// Test this bit with a mask such as (flags &amp; KeepPopupOnEnd) != 0.
    /// </summary>
    KeepPopupOnEnd = 1
}

public enum AddressInspectorStatus
{
    Waiting,
    Begin,
    End,
    Inspect,
    Error
}
