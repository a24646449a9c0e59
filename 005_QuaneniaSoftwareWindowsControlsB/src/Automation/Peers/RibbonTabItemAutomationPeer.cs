using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers
{
	/// <summary>
	/// Represents the user interface (UI) item that corresponds to the <see cref="RibbonTabItem"/> control for UI Automation.
	/// </summary>
	public class RibbonTabItemAutomationPeer : FrameworkElementAutomationPeer, IScrollProvider
	{
		/// <summary>
		/// Filled in only when a client requests the Scroll pattern. Until then, all scroll members
		/// below report defaults.
		/// </summary>
		private IScrollProvider scrollProvider;

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonTabItemAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The element associated with this automation peer.</param>
		public RibbonTabItemAutomationPeer(RibbonTabItem owner) : base(owner) { }

		/// <summary>
		/// Gets a value that indicates whether the control can scroll horizontally.
		/// </summary>
		bool IScrollProvider.HorizontallyScrollable
		{
			// With no overflow presenter the content pane reports that it cannot scroll
			// horizontally.
			get => (this.scrollProvider?.HorizontallyScrollable).GetValueOrDefault();
		}

		/// <summary>
		/// Gets a value that indicates the current horizontal scroll position.
		/// </summary>
		double IScrollProvider.HorizontalScrollPercent
		{
			// -1 is UI Automation's no-scroll value, returned whenever no presenter has been
			// found.
			get => (this.scrollProvider?.HorizontalScrollPercent).GetValueOrDefault(-1);
		}

		/// <summary>
		/// Gets a value that indicates the horizontal extent that is visible.
		/// </summary>
		double IScrollProvider.HorizontalViewSize
		{
			// 100 percent visible goes with the -1 position: the pane appears fully shown.
			get => (this.scrollProvider?.HorizontalViewSize).GetValueOrDefault(100);
		}

		/// <summary>
		/// Gets a value that indicates whether the control can scroll vertically.
		/// </summary>
		bool IScrollProvider.VerticallyScrollable
		{
			get => (this.scrollProvider?.VerticallyScrollable).GetValueOrDefault();
		}

		/// <summary>
		/// Gets a value that indicates the current vertical scroll position.
		/// </summary>
		double IScrollProvider.VerticalScrollPercent
		{
			// The vertical defaults match the horizontal ones: -1 for position and 100 for view
			// size.
			get => (this.scrollProvider?.VerticalScrollPercent).GetValueOrDefault(-1);
		}

		/// <summary>
		/// Gets a value that indicates the vertical extent that is visible.
		/// </summary>
		double IScrollProvider.VerticalViewSize
		{
			get => (this.scrollProvider?.VerticalViewSize).GetValueOrDefault(100);
		}

		/// <summary>
		/// Scrolls the content area of a control in the horizontal and vertical directions.
		/// </summary>
		/// <param name="horizontalAmount">A value of the enumeration.</param>
		/// <param name="verticalAmount">A value of the enumeration.</param>
		void IScrollProvider.Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
		{
			// The scroll amounts are passed to the presenter unchanged. Without one, the call does
			// nothing instead of throwing.
			this.scrollProvider?.Scroll(horizontalAmount, verticalAmount);
		}

		/// <summary>
		/// Sets the horizontal and vertical scroll position as a percentage of the total content area within the control.
		/// </summary>
		/// <param name="horizontalPercent">The horizontal position as a percentage of the control's scrollable area.</param>
		/// <param name="verticalPercent">The vertical position as a percentage of the control's scrollable area.</param>
		void IScrollProvider.SetScrollPercent(double horizontalPercent, double verticalPercent)
		{
			// Percent values go to the presenter unchanged, and with no presenter they are
			// dropped.
			this.scrollProvider?.SetScrollPercent(horizontalPercent, verticalPercent);
		}

		/// <summary>
		/// Returns the overflow presenter of the owner.
		/// </summary>
		private OverflowPresenter GetOverflowPresenter()
		{
			if (this.Owner is RibbonTabItem owner)
				return owner.OverflowPresenter;
			// A null result here keeps scrollProvider null, so the Scroll pattern is not offered.
			return null;
		}

		/// <summary>
		/// Gets the control type for the element that is associated with the automation peer.
		/// </summary>
		/// <returns>A value of the enumeration.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Pane;

		/// <summary>
		/// Gets the string that uniquely identifies the element that is associated with the automation peer.
		/// </summary>
		/// <returns>The AutomationId.</returns>
		protected override string GetAutomationIdCore() => this.ResolveAutomationId(base.GetAutomationIdCore);

		/// <summary>
		/// Gets the name of the underlying control type that the automation peer represents.
		/// </summary>
		/// <returns>The type name.</returns>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() => "ribbon content";

		/// <summary>
		/// Gets the string that describes the functionality of the control that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The name.</returns>
		protected override string GetNameCore() => this.ResolveName(base.GetNameCore);

		/// <summary>
		/// Gets a value that indicates whether the control that is associated with the automation peer is laid out in a specific direction.
		/// </summary>
		/// <returns>A value of the enumeration.</returns>
		protected override AutomationOrientation GetOrientationCore() => AutomationOrientation.Horizontal;

		/// <summary>
		/// Returns the object that supports the specified control pattern of the control that is associated with the automation peer.
		/// </summary>
		/// <param name="patternInterface">A value of the enumeration.</param>
		/// <returns>If patternInterface is PatternInterface.Scroll, the return value is <see langword="this"/> (which implements IScrollProvider).
		/// If patternInterface is not a supported value, the return value is <see langword="null"/>.</returns>
		public override object GetPattern(PatternInterface patternInterface)
		{
			if (patternInterface == PatternInterface.Scroll)
			{
				// Each request refreshes the presenter reference. A presenter that disappears
				// makes later scroll calls fall back to defaults.
				this.scrollProvider = this.GetOverflowPresenter();
				// Returning this only when a presenter exists keeps clients from seeing a Scroll
				// pattern that cannot act.
				if (this.scrollProvider != null)
					return this;
			}

			// The base peer handles every other pattern, and Scroll when no presenter exists.
			return base.GetPattern(patternInterface);
		}
	}
}
