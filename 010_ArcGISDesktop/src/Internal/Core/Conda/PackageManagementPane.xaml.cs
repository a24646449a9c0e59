/*
 * Process states, with Default at 0. A process passes through pending, running or canceling and
 * ends as either FinishedOK or FinishedFailed.
 */
using System.Windows;


using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework.Utilities;

using System.Windows.Interop;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core.Behaviors;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.Conda
{
	public enum ProcessStatus
	{
		Default,
		Pending,
		Running,
		Canceling,
		FinishedOK,
		FinishedFailed
	};
}
