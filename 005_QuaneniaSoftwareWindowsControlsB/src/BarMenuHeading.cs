using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <include file='Documentation/CodeComments.xml' path='CodeComments/Classes/Class[@name="BarMenuHeading"]/*' />
	[ToolboxItem(false)]
	public class BarMenuHeading : MenuItem {
		public static readonly DependencyProperty LabelProperty;

        #region Constructors and Destructor
		
		static BarMenuHeading() {
			// AddOwner keeps the same property identity as BarControlService.LabelProperty, so
			// values and bindings that target that property also apply here.
			LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(BarMenuHeading));
			// Changing the default metadata to true marks every heading as a menu control without
			// setting it on each instance, and a local value can still override it.
			BarControlService.IsMenuControlProperty.OverrideMetadata(typeof(BarMenuHeading), new FrameworkPropertyMetadata(true));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BarMenuHeading"/> class.
		/// </summary>
		public BarMenuHeading() : base() {
			// Without this key, the inherited MenuItem theme style would be used instead of the
			// heading's own.
			this.DefaultStyleKey = typeof(BarMenuHeading);
		}

		/// <include file='Documentation/CodeComments.xml' path='CodeComments/Class[@name="BarMenuHeading"]/Construct[@name="String"]/*' />
		public BarMenuHeading(string label) : this() {
			this.Label = label;
		}

        #endregion

        #region Properties

		/// <include file='Documentation/CodeComments.xml' path='CodeComments/Class[@name="BarMenuHeading"]/Property[@name="Label"]/*' />
		[Localizability(LocalizationCategory.Title)]
		public string Label {
			get { return (string)this.GetValue(LabelProperty); }
			set { this.SetValue(LabelProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// When overridden in a derived class, returns class-specific <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> subclass to associate with the <see cref="T:System.Windows.UIElement"/> derived class.
        /// </summary>
        /// <returns>
        /// The class-specific subclass of <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> to associate with the <see cref="T:System.Windows.UIElement"/> derived class. The default is null (no associated <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/>).
        /// </returns>
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer() {
            return new Automation.Peers.BarMenuHeadingAutomationPeer(this);
        }

		/// <include file='Documentation/CodeComments.xml' path='CodeComments/MemberGroup[@name="Object.ToString"]/*' />
		public override string ToString() {
			// A null label becomes empty text, giving
			// "QuaneniaSoftware.Windows.Controls.Bars.BarMenuHeading[Label='']".
			return this.GetType().FullName + "[Label='" + this.Label + "']";
		}

        #endregion
	}
}
