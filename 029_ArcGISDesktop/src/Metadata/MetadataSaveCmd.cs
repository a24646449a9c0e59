/*
 * Declares a button command with no logic of its own; MetadataButtonCmdBase does the work, set up
 * only by constructor arguments.
 */
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Metadata.Properties;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Metadata
{
  internal sealed class MetadataSaveCmd : MetadataButtonCmdBase
  {
    /// <summary>
    /// Passes false as the first base argument, unlike the apply command, plus tooltips for the
    /// enabled and disabled states.
    /// </summary>
    public MetadataSaveCmd() :
      base(false, Resources.Save_Button_Enabled_ToolTip, Resources.Save_Button_Disabled_ToolTip)
    { }
  }
}
