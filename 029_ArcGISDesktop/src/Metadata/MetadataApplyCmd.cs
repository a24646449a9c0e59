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
  internal sealed class MetadataApplyCmd : MetadataButtonCmdBase
  {
    /// <summary>
    /// The first base argument is true here and false in the save command, the only difference
    /// between the two.
    /// </summary>
    public MetadataApplyCmd() :
      base(true, Resources.Apply_Button_Enabled_ToolTip, Resources.Apply_Button_Disabled_ToolTip)
    { }
  }
}
