using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers
{
	/// <summary>
	/// Represents the user interface (UI) item that corresponds to the <see cref="RibbonTabHeaderItemsControl"/> control for UI Automation.
	/// </summary>
	public class RibbonTabHeaderItemsControlAutomationPeer : FrameworkElementAutomationPeer, IScrollProvider, ISelectionProvider
	{
		/// <summary>
		/// Assigned only by GetPattern(Scroll). Until a client asks for that pattern, every scroll
		/// member falls back to its default.
		/// </summary>
		private IScrollProvider scrollProvider;

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonTabHeaderItemsControlAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The element associated with this automation peer.</param>
		public RibbonTabHeaderItemsControlAutomationPeer(RibbonTabHeaderItemsControl owner) : base(owner) { }

		/// <summary>
		/// Gets a value that indicates whether the control can scroll horizontally.
		/// </summary>
		bool IScrollProvider.HorizontallyScrollable
		{
			// With no presenter, the strip reports that it cannot scroll horizontally.
			get => (this.scrollProvider?.HorizontallyScrollable).GetValueOrDefault();
		}

		/// <summary>
		/// Gets a value that indicates the current horizontal scroll position.
		/// </summary>
		double IScrollProvider.HorizontalScrollPercent
		{
			// -1 is UI Automation's no-scroll value. With no presenter the strip reports no
			// horizontal position.
			get => (this.scrollProvider?.HorizontalScrollPercent).GetValueOrDefault(-1);
		}

		/// <summary>
		/// Gets a value that indicates the horizontal extent that is visible.
		/// </summary>
		double IScrollProvider.HorizontalViewSize
		{
			// 100 means the whole extent is visible. Paired with -1 above, this describes a strip
			// that is not scrolled.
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
			// The vertical defaults mirror the horizontal ones: -1 for position and 100 for view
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
			// With no presenter the request is ignored rather than throwing.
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
		/// Gets a value that indicates whether the UI automation provider allows more than one child element to be selected concurrently.
		/// </summary>
		bool ISelectionProvider.CanSelectMultiple
		{
			// Only one tab header can be selected at a time, which matches the header refusing
			// RemoveFromSelection.
			get => false;
		}

		/// <summary>
		/// Gets a UI automation provider that represents all selected child elements.
		/// </summary>
		/// <returns>A UI automation provider that represents all selected child elements.</returns>
		IRawElementProviderSimple[] ISelectionProvider.GetSelection()
		{
			// The children are the header peers. Only those that expose ISelectionItemProvider and
			// report selected are returned.
			var items = this.GetChildren();
			if ((items != null) && (items.Count > 0))
			{
				var result = new List<IRawElementProviderSimple>(items.Count);
				for (var i = 0; i < items.Count; i++)
				{
					if (items[i] is ISelectionItemProvider provider && provider.IsSelected)
						result.Add(this.ProviderFromPeer(items[i]));
				}
				// This returns an empty array when headers exist but none is selected.
				return result.ToArray();
			}

			// This returns null, not an empty array, when there are no children at all.
			return null;
		}

		/// <summary>
		/// Gets a value that indicates whether the UI automation provider requires at least one child element to be selected.
		/// </summary>
		bool ISelectionProvider.IsSelectionRequired
		{
			// Declared required because a header never allows itself to be deselected.
			get => true;
		}

		/// <summary>
		/// Returns the overflow presenter of the owner.
		/// </summary>
		private OverflowPresenter GetOverflowPresenter()
		{
			if (this.Owner is RibbonTabHeaderItemsControl owner)
				return owner.OverflowPresenter;
			return null;
		}

		internal void RaiseSelectionChangedAutomationEvent(SelectionChangedEventArgs e)
		{
			// The event arguments are not used. Only invalidation is raised, so clients must query
			// GetSelection again.
			this.RaiseAutomationEvent(AutomationEvents.SelectionPatternOnInvalidated);
		}

		/// <summary>
		/// Gets the control type for the element that is associated with the automation peer.
		/// </summary>
		/// <returns>A value of the enumeration.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Tab;

		/// <summary>
		/// Gets the name of the underlying control type that the automation peer represents.
		/// </summary>
		/// <returns>The type name.</returns>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <summary>
		/// Gets a <see cref="Point"/> that represents the clickable space that is on the element.
		/// </summary>
		/// <returns>The point on the element that allows a click.</returns>
		protected override Point GetClickablePointCore() => new Point(double.NaN, double.NaN);

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() => "ribbon tabs";

		/// <summary>
		/// Gets a value that indicates whether the control that is associated with the automation peer is laid out in a specific direction.
		/// </summary>
		/// <returns>A value of the enumeration.</returns>
		protected override AutomationOrientation GetOrientationCore() => AutomationOrientation.Horizontal;

		/// <summary>
		/// Returns the object that supports the specified control pattern of the control that is associated with the automation peer.
		/// </summary>
		/// <param name="patternInterface">A value of the enumeration.</param>
		/// <returns>If patternInterface is PatternInterface.Scroll, the return value is <see langword="this"/> (which implements IScrollProvider) and  if patternInterface is PatternInterface.Selection, the return value is <see langword="this"/> (which implements ISelectionProvider).
		/// If patternInterface is not a supported value, the return value is <see langword="null"/>.</returns>
		public override object GetPattern(PatternInterface patternInterface)
		{
			if (patternInterface == PatternInterface.Scroll)
			{
				// The presenter is looked up again on every request, so one created after
				// templating is picked up. The field keeps the result of the last lookup.
				this.scrollProvider = this.GetOverflowPresenter();
				// Without an overflow presenter the Scroll request falls through to the base peer
				// instead of returning a provider that cannot scroll.
				if (this.scrollProvider != null)
					return this;
			}
			else if (patternInterface == PatternInterface.Selection)
				return this;

			// Selection is always offered, whether or not scrolling is available.
			return base.GetPattern(patternInterface);
		}
	}
}
