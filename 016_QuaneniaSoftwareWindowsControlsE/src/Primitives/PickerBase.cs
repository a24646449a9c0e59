/*
 * Abstract base control whose only shown behavior is supplying a UI Automation peer, so pickers
 * deriving from it are exposed to accessibility clients through PickerBaseAutomationPeer unless
 * they override this method.
 */
using QuaneniaSoftware.Windows.Input;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	/// <include file='Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.PickerBase.xml' path='Get[@for="PickerBase.Class"]/*'/>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	public abstract class PickerBase : Control {

		/// <include file='Documentation/QuaneniaSoftware.Windows.Controls.Editors.Primitives.PickerBase.xml' path='Get[@for="PickerBase.CreateAutomationPeer()"]/*'/>
		protected override AutomationPeer OnCreateAutomationPeer() {
			// The peer receives this control as the element it represents.
			return new QuaneniaSoftware.Windows.Controls.Editors.Automation.Peers.PickerBaseAutomationPeer(this);
		}
	}
	
}
