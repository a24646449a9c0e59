using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Bars;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Interop;
using QuaneniaSoftware.Windows.Media;
using MenuItem = System.Windows.Controls.MenuItem;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>
	/// Provides functionality for a <see cref="ScreenTip"/>.
	/// </summary>
	internal class ScreenTipProvider {

		/// <summary>
		/// Returns an input gesture display string to be appended to the screen tip header.
		/// </summary>
		/// <param name="element">The element on which to present a screen tip.</param>
		/// <returns>An input gesture to be appended to the screen tip header.</returns>
		private static string GetInputGestureTextForHeaderAppend(DependencyObject element) {
			// A gesture is appended only when the element is set to show input gesture text and
			// the display provider returns non-blank text. For example, "Ctrl+S" becomes "
			// (Ctrl+S)".
			if (BarControlService.GetIsInputGestureTextVisible(element)) {
				string text = BarControlService.Current.InputGestureDisplayStringProvider.GetDisplayString(element)?.Trim();
				if (!string.IsNullOrEmpty(text))
					return " (" + text + ")";
			}
			return null;
		}

		/// <summary>
		/// Retrieves the root bar control for the specified placement target.
		/// </summary>
		/// <param name="placementTarget">The placement target.</param>
		/// <returns>The <see cref="IRootBarControl"/> for the specified placement target.</returns>
		private static IRootBarControl GetRootBarControlForPlacementTarget(UIElement placementTarget) {
			// Falls back to the templated parent's root bar control, which covers targets that are
			// parts inside another control's template.
			IRootBarControl result = BarControlService.GetRootBarControl(placementTarget);
			if (result == null) {
				FrameworkElement element = placementTarget as FrameworkElement;
				if ((element != null) && (element.TemplatedParent != null))
					result = BarControlService.GetRootBarControl(element.TemplatedParent);
			}
			return result;
		}

		/// <summary>
		/// Retrieves the placement target for the screen tip.
		/// </summary>
		internal static FrameworkElement GetPlacementTargetForVerticalOffset(ScreenTip screenTip) {
			// Returns the element whose bottom edge sets the tip's vertical position, or null to
			// keep the default below-the-target placement.
			var placementTarget = screenTip?.PlacementTarget;
			if (placementTarget != null) {
				IRootBarControl rootBarControl = BarsHelper.GetRootBarControlVisualAncestor(placementTarget);
				if (rootBarControl != null) {
					Ribbon ribbon = (rootBarControl as Ribbon);
					if (ribbon != null) {
						// A Quick Access Toolbar control is aligned to the ribbon only when the
						// toolbar sits below the ribbon. Any other control must be inside a tab
						// item to be aligned.
						if (IsPlacementTargetInQuickAccessToolBar(placementTarget)) {
							if (ribbon.QuickAccessToolBarLocation != RibbonQuickAccessToolBarLocation.Below)
								return null;
						}
						else {
							if (placementTarget.GetAncestor<RibbonTabItem>() == null)
								return null;
						}
					}
					else if (rootBarControl is DockableToolBarHost)
						return null;
					// Ribbon tab controls and other root bar controls, apart from dockable toolbar
					// hosts, align to the root bar control.
					return (rootBarControl as FrameworkElement);
				}
				else if (!(placementTarget is BarGalleryItem)) {
					// Targets outside a root bar control, such as menu popup items, align to their
					// popup's child, but only when some root bar control owns them. Gallery items
					// are left out.
					var element = GetRootBarControlForPlacementTarget(placementTarget);
					if (element != null) {
						var parentPopup = placementTarget.GetAncestorPopup();
						return (parentPopup?.Child as FrameworkElement);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns whether the specified placement target is in the ribbon quick access tool bar.
		/// </summary>
		/// <param name="placementTarget">The placement target.</param>
		private static bool IsPlacementTargetInQuickAccessToolBar(UIElement placementTarget) {
			// Falls back to the templated parent's flag so that template parts of a Quick Access
			// Toolbar control count as inside it.
			bool result = BarControlService.GetIsInRibbonQuickAccessToolBar(placementTarget);
			if (!result) {

				FrameworkElement element = placementTarget as FrameworkElement;
				if ((element != null) && (element.TemplatedParent != null))
					result = BarControlService.GetIsInRibbonQuickAccessToolBar(element.TemplatedParent);
			}

			return result;
		}

		/// <summary>
		/// Creates a screen tip based on the specified screen tip content.
		/// </summary>
		/// <param name="element">The element for which to generate a screen tip.</param>
		/// <param name="screenTipContent">The screen tip content.</param>
		/// <returns>
		/// The screen tip to use.
		/// </returns>
		public virtual ScreenTip CreateScreenTipUsingContent(DependencyObject element, object screenTipContent) {
			// Blank string content is dropped, so whitespace alone never creates a tip.
			string screenTipContentString = (screenTipContent as string);
			if ((screenTipContentString != null) && (string.IsNullOrWhiteSpace(screenTipContentString)))
				screenTipContent = null;

			bool hasScreenTipHeader = false, headerFromLabel = false;
			// An explicit ScreenTipHeader takes precedence. The control's label is used only when
			// no header is set.
			object screenTipHeader = ScreenTipService.GetScreenTipHeader(element);
			if (screenTipHeader == null) {
				headerFromLabel = true;
				screenTipHeader = BarControlService.CoerceTitleFromLabel(element);
			}
			var headerAsString = (screenTipHeader as string);
			if (headerAsString != null) {
				// After the null check, the ?. and ?? string.Empty operators cannot change the
				// result. Only the Trim matters here.
				headerAsString = headerAsString?.Trim() ?? string.Empty;
				screenTipHeader = (string.IsNullOrEmpty(headerAsString) ? null : headerAsString);
				if (screenTipHeader != null) {
					string _inputGestureText = GetInputGestureTextForHeaderAppend(element);
					// hasScreenTipHeader is set only when a gesture was appended. It marks the
					// header as carrying more than the label.
					if (!string.IsNullOrWhiteSpace(_inputGestureText)) {
						hasScreenTipHeader = true;
						screenTipHeader = screenTipHeader + _inputGestureText;
					}
				}
			}

			// Create the screentip if needed
			if ((screenTipHeader != null) || (screenTipContent != null)) {
				// A header with no content is moved into the content when it came from
				// ScreenTipHeader or carries a gesture. For example, a label "Save" plus "
				// (Ctrl+S)" becomes the content "Save (Ctrl+S)". A bare label stays as the header,
				// which IsToolTipEnabled can then recognize as redundant.
				if ((screenTipContent == null) && (screenTipHeader != null) && ((!headerFromLabel) || (hasScreenTipHeader))) {
					screenTipContent = screenTipHeader;
					screenTipHeader = null;
				}

				return new ScreenTip(true) {
					Header = screenTipHeader,
					Content = screenTipContent,
					Footer = ScreenTipService.GetScreenTipFooter(element)
				};
			}

			// Unable to create a screentip
			return null;
		}

		/// <summary>
		/// Returns whether the specified element has a popup open.
		/// </summary>
		/// <param name="element">The element.</param>
		protected virtual bool ElementHasPopupOpen(DependencyObject element) {
			// Checks the bar popup button, the popup button and the menu item in turn. Any one of
			// them with its popup or submenu open suppresses the tip.
			var barPopupButton = (element as QuaneniaSoftware.Windows.Controls.Bars.Primitives.BarPopupButtonBase);
			if ((barPopupButton == null) || (!barPopupButton.IsPopupOpen)) {
				var popupButton = (element as PopupButton);
				if ((popupButton == null) || (!popupButton.IsPopupOpen)) {
					var menuItem = (element as MenuItem);
					if ((menuItem == null) || (!menuItem.IsSubmenuOpen))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns whether to enable the screen tip tool tip with the specified element.
		/// </summary>
		/// <param name="element">The associated UI element.</param>
		/// <returns>Whether to enable the screen tip tool tip.</returns>
		public virtual bool IsToolTipEnabled(DependencyObject element) {
			// No tip is shown while the element's own menu or popup is open, so the tip does not
			// overlap it.
			if (this.ElementHasPopupOpen(element))
				return false;

			// Don't show the screentip if the label is visible and the screentip is a copy of the control's label
			if (BarControlService.GetIsLabelVisible(element)) {
				var screenTip = (element.GetValue(ToolTipService.ToolTipProperty) as ScreenTip);
				if (screenTip != null) {

					// Get the control label
					string controlLabel = BarControlService.CoerceTitleFromLabel(element);
					// The gesture suffix is appended the same way as in
					// CreateScreenTipUsingContent, so an auto-built header matches this text
					// exactly.
					if (!string.IsNullOrEmpty(controlLabel))
						controlLabel += GetInputGestureTextForHeaderAppend(element);

					// If only the screen tip header matches the control label then don't show it
					if (screenTip.IsImplicitlyCreatedWithHeaderText(controlLabel))
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Provides the custom-placement implementation for the tool tip.
		/// </summary>
		/// <param name="screenTip">The screen tip.</param>
		/// <param name="popupSize">The size of the popup.</param>
		/// <param name="targetSize">The size of the target.</param>
		/// <param name="offset">The offset of the placement.</param>
		public CustomPopupPlacement[] PlaceScreenTip(ScreenTip screenTip, Size popupSize, Size targetSize, Point offset) {
			// In right-to-left layout the tip is shifted left by its own width so that it lines up
			// with the target's opposite edge.
			double x = ((screenTip != null) && (screenTip.FlowDirection == FlowDirection.RightToLeft) ? -popupSize.Width : 0);
			double y = targetSize.Height;

			if (screenTip != null) {
				var placementTarget = ScreenTipProvider.GetPlacementTargetForVerticalOffset(screenTip);
				// Shadow and header-presenter widths are in device-independent units and are
				// scaled by the target's DPI multiplier. The default of (1, 1) applies when no
				// alignment element exists.
				var multiplier = (placementTarget != null ? placementTarget.GetVisualDpiMultiplier() : new Point(1, 1));
				if (screenTip.HasDropShadow && (screenTip.Shadow != null))
					x -= (screenTip.Shadow.ShadowThickness.Left * multiplier.X);

				if (placementTarget != null) {

					// Determine whether we're dealing with a horizontally or vertically oriented control because it impacts how the screen tip will be placed
					var orientedElement = (placementTarget as IOrientedElement);
					// For a vertical bar the tip goes beside the target, either to its right or,
					// as the fallback, to its left, so this branch bypasses the below/above
					// placements at the end.
					if ((orientedElement != null) && (orientedElement.Orientation == Orientation.Vertical)) {
						x = targetSize.Width;
						y = 0;

						return new CustomPopupPlacement[] {
					new CustomPopupPlacement(
						new Point(x + offset.X, y + offset.Y),
						PopupPrimaryAxis.Vertical
					),
					new CustomPopupPlacement(
						new Point(-popupSize.Width - offset.X, y + offset.Y),
						PopupPrimaryAxis.Vertical
					)
				};
					}
					else {

						// Calculate the offset to position the screen tip popup just below the control
						var bounds = placementTarget.TransformToDescendant(screenTip.PlacementTarget).TransformBounds(new Rect(0, 0, placementTarget.ActualWidth, placementTarget.ActualHeight));
						// Moves the tip to the bottom of the alignment element, converted into the
						// target's space, so every tip in a ribbon row lines up. The -1 overlaps
						// the edge by one unit: a bottom edge at 94 gives 93 × 1.25 = 116.25 at
						// 120 DPI.
						y = ((bounds.Bottom - 1) * multiplier.Y);

						// Accomodate ContentPresenter layout transform
						try {
							// Assumes the main window's first child has a child whose
							// ScaleTransform zooms the whole UI. Any failure, such as a null or
							// childless main window, is swallowed and leaves y unscaled.
							var scaleTransform = ((System.Windows.Media.VisualTreeHelper.GetChild(System.Windows.Media.VisualTreeHelper.GetChild(Application.Current.MainWindow, 0) as FrameworkElement, 0) as FrameworkElement)?.LayoutTransform as ScaleTransform);
							if (scaleTransform != null)
								y *= scaleTransform.ScaleY;
						}
						catch { }

						// Accomodate ExternalHeaderPresenter
						var externalHeaderPresenter = ExternalHeaderPresenter.GetExternalHeaderPresenter(screenTip.PlacementTarget);
						// Shifts the tip left by the width of a visible external header so that it
						// aligns with the header instead of the control.
						if ((externalHeaderPresenter != null) && (externalHeaderPresenter.Visibility == Visibility.Visible))
							x -= (externalHeaderPresenter.ActualWidth * multiplier.X);
					}
				}
			}

			// Return the rectangle
			return new CustomPopupPlacement[] {
				new CustomPopupPlacement(
					new Point(x + offset.X, y + offset.Y),
					PopupPrimaryAxis.Horizontal
				),
				new CustomPopupPlacement(
					new Point(x + offset.X, -popupSize.Height - offset.Y),
					PopupPrimaryAxis.Horizontal
				)
			};
		}
	}
}
