using System;
using System.Windows;
using System.Windows.Media.Animation;
using QuaneniaSoftware.Windows.Controls.Views.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Views
{
	/// <summary>A corner of a book page.</summary>
	public enum Corner
	{
		/// <summary>The top left corner.</summary>
		TopLeft,
		/// <summary>The top right corner.</summary>
		TopRight,
		/// <summary>The bottom left corner.</summary>
		BottomLeft,
		/// <summary>The bottom right corner.</summary>
		BottomRight,
	}

	/// <summary>A face of a book page.</summary>
	public enum BookPageFace
	{
		/// <summary>The front face.</summary>
		Front,
		/// <summary>The back face.</summary>
		Back,
	}

	/// <summary>What a book is animating.</summary>
	public enum BookAnimationState
	{
		/// <summary>Nothing.</summary>
		None,
		/// <summary>A page corner curls toward the pointer.</summary>
		Curling,
		/// <summary>A page flips over.</summary>
		Flipping,
		/// <summary>A flip is finishing.</summary>
		Committing,
		/// <summary>A flip is going back.</summary>
		Canceling,
	}

	/// <summary>Book page event data that a handler may cancel.</summary>
	public class CancelBookPageRoutedEventArgs : BookPageRoutedEventArgs
	{
		/// <summary>Initializes a new instance for the corner and face of the page.</summary>
		public CancelBookPageRoutedEventArgs(RoutedEvent routedEvent, object source, Corner corner, BookPageFace face)
			: base(routedEvent, source, corner, face) { }

		/// <summary>Gets or sets whether the action is cancelled.</summary>
		public bool Cancel { get; set; }
	}

	/// <summary>The parts of an element's arrangement that an arrange animation animates; values may be combined.</summary>
	[Flags]
	public enum ArrangeAnimations
	{
		/// <summary>Nothing is animated.</summary>
		None = 0x00,
		/// <summary>The opacity fades.</summary>
		Fade = 0x01,
		/// <summary>The position moves.</summary>
		Move = 0x02,
		/// <summary>The size changes.</summary>
		Size = 0x04,
		/// <summary>The element scales.</summary>
		Scale = 0x08,
		/// <summary>The element rotates.</summary>
		Rotate = 0x10,
		/// <summary>The element slides in from, or out to, an offset.</summary>
		Translate = 0x20,
	}

	/// <summary>Where an element of a panel stands in its arrangement.</summary>
	public enum ArrangeStatus
	{
		/// <summary>Not known yet.</summary>
		Unknown,
		/// <summary>The element is being added.</summary>
		Entering,
		/// <summary>The element is being removed.</summary>
		Leaving,
		/// <summary>The element stays where it was.</summary>
		Remaining,
		/// <summary>The panel's layout changed.</summary>
		LayoutChanged,
		/// <summary>The element moves because the layout changes.</summary>
		LayoutUpdating,
		/// <summary>The element moves because its arrangement changes.</summary>
		ArrangeUpdating,
	}

	/// <summary>Where a panel places an element that doesn't fit.</summary>
	public enum ElementLayoutPlacement
	{
		/// <summary>The element is hidden.</summary>
		Hidden,
		/// <summary>The element goes below the others.</summary>
		Below,
		/// <summary>The element wraps to a new line.</summary>
		Wrap,
	}

	/// <summary>Makes the storyboard that animates an element of a panel into its new arrangement.</summary>
	public interface IArrangeAnimation
	{
		/// <summary>Returns the storyboard for the element in its arrange state; <c>null</c> for none.</summary>
		Storyboard GetStoryboard(PanelBase panel, UIElement element, ArrangeState state);
	}
}

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives
{
	/// <summary>Turns wheel and touch scrolling into scrolling that keeps going and slows down.</summary>
	internal interface IInertiaProcessor
	{
		/// <summary>Occurs for each step of a wheel scroll.</summary>
		event EventHandler<InertiaScrollEventArgs> MouseWheelScrollWithInertia;

		/// <summary>Occurs for each step of a touch scroll.</summary>
		event EventHandler<InertiaScrollEventArgs> TouchScrollWithInertia;

		/// <summary>Starts a wheel scroll by the delta.</summary>
		void MouseWheelScroll(double delta);

		/// <summary>Starts following a touch.</summary>
		void TouchDown(double xPosition, double yPosition, double timestamp);

		/// <summary>Follows a touch.</summary>
		void TouchMove(double xPosition, double yPosition, double timestamp);

		/// <summary>Ends a touch; the scroll goes on with the touch's speed.</summary>
		void TouchUp();

		/// <summary>Gets or sets how far an inertia scroll goes for its speed.</summary>
		double VelocityDistanceRatio { get; set; }

		/// <summary>Gets or sets how long an inertia scroll lasts for its speed.</summary>
		double VelocityTimeRatio { get; set; }
	}
}
