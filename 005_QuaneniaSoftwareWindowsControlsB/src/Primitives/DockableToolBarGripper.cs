using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>Represents a gripper on a <see cref="DockableToolBar"/> used to move and dock it.</summary>
	/// <threadsafety static="true" instance="false" />
	[ToolboxItemAttribute(false)]
	public class DockableToolBarGripper : Control, IOrientedElement {
		
		/// <summary>Identifies the <see cref="Orientation"/> dependency property.</summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(DockableToolBarGripper), new FrameworkPropertyMetadata(Orientation.Horizontal));

		/// <summary>Initializes a new instance of the <see cref="DockableToolBarGripper"/> class.</summary>
		public DockableToolBarGripper() {
			// Sets the key used to look up the default control template for this type.
			this.DefaultStyleKey = typeof(DockableToolBarGripper);
		}

		/// <summary>Gets or sets the coordinate system the element uses for object measurement, arrangement, painting, and input hit-testing functions.</summary>
		public Orientation Orientation {
			// Orientation is a plain dependency property here that nothing in this class reads; it
			// only feeds IOrientedElement and any styling bound to it.
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}
	}
}
