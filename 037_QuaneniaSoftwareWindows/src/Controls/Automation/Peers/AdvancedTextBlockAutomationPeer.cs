using System.Security.Permissions;
using System.Windows;
using System.Windows.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
    /// <summary>
    /// Exposes an <see cref="AdvancedTextBlock"/> to UI automation.
    /// </summary>
    public class AdvancedTextBlockAutomationPeer : FrameworkElementAutomationPeer {

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedTextBlockAutomationPeer"/> class.
        /// </summary>
        public AdvancedTextBlockAutomationPeer(AdvancedTextBlock owner)
            : base(owner) {
        }

        /// <summary>
        /// When overridden in a derived class, gets the control type for the element that is associated with the UI Automation peer.
        /// </summary>
        protected override AutomationControlType GetAutomationControlTypeCore() {
            // This element is reported to UI Automation as a Text control.
            return AutomationControlType.Text;
        }

        /// <summary>
        /// When overridden in a derived class, gets the name of the class for the
        /// element that is associated with this type of <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/>.
        /// </summary>
        protected override string GetClassNameCore() {
            // The runtime type name is used, so derived classes report their own class name.
            return this.Owner.GetType().Name;
        }

        /// <summary>
        /// Gets the control type, as a localized string.
        /// </summary>
        protected override string GetLocalizedControlTypeCore() {
            // This is a fixed English string and is not localized.
            return "text";
        }

        /// <summary>
        /// Gets the text label of the element that is associated with this peer.
        /// </summary>
        protected override string GetNameCore() {
            // The name is always the Text value, so AutomationProperties.Name set on the owner is
            // not consulted here.
            return ((AdvancedTextBlock)this.Owner).Text;
        }

    }

}
