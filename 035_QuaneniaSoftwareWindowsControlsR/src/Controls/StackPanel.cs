/*
 * Lays out at most three children of a ribbon group, either side by side or stacked in three rows,
 * and paints each child's external label or image itself. The panel's VariantSize and
 * ItemVariantBehavior feed UpdateItemVariantSize, which picks ItemVariantSize. That value is
 * pushed to IVariantControl children and also chooses the layout: Large gives a horizontal row,
 * and any other value gives vertical rows. MeasureOverride, ArrangeOverride, OnRender and HitTest
 * each call GetArrangeInfo and then repeat similar offset arithmetic, so a geometry change in one
 * of them usually needs matching changes in the others. GetArrangeInfo reads each child's
 * DesiredSize, so children must be measured before it runs.
 */
using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.Interop;
using QuaneniaSoftware.Windows.Themes;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
	/// <summary>
	/// Represents a container that arranges content in a single line.
	/// </summary>
	public class StackPanel : Panel, IVariantControl
	{
	
			/// <summary>
			/// Registers every dependency property before any instance exists. ItemVariantSize and
			/// RowAlignment are flagged to affect layout directly. Changes to VariantSize and
			/// ItemVariantBehavior only recalculate ItemVariantSize, and that recalculation is what
			/// triggers the relayout.
			/// </summary>
			static StackPanel()
			{
				// Register a static read-only property
				ItemVariantSizePropertyKey = DependencyProperty.RegisterReadOnly("ItemVariantSize", typeof(VariantSize), typeof(StackPanel), new FrameworkPropertyMetadata(VariantSize.Large, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsMeasure, OnItemVariantSizePropertyValueChanged));
				// The public identifier comes from the key, so callers can read ItemVariantSize
				// but only code holding the private key can set it.
				StackPanel.ItemVariantSizeProperty = StackPanel.ItemVariantSizePropertyKey.DependencyProperty;
		
				// Register dependency properties
				StackPanel.ContextProperty = RibbonControlService.ContextProperty.AddOwner(typeof(StackPanel), new FrameworkPropertyMetadata(ControlContext.RibbonTabGroupItem));
				// HorizontalContentAlignment is registered without layout flags, so changing it
				// alone does not invalidate measure or arrange.
				StackPanel.HorizontalContentAlignmentProperty = DependencyProperty.Register("HorizontalContentAlignment", typeof(HorizontalAlignment), typeof(StackPanel), new FrameworkPropertyMetadata(HorizontalAlignment.Left));
				StackPanel.ItemVariantBehaviorProperty = DependencyProperty.Register("ItemVariantBehavior", typeof(StackPanelItemVariantBehavior), typeof(StackPanel), new FrameworkPropertyMetadata(StackPanelItemVariantBehavior.Default, OnItemVariantBehaviorPropertyValueChanged));
				StackPanel.RowAlignmentProperty = DependencyProperty.Register("RowAlignment", typeof(StackPanelRowAlignment), typeof(StackPanel), new FrameworkPropertyMetadata(StackPanelRowAlignment.Top, (FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender)));
				// VariantSize is shared with RibbonControlService and defaults to Large here. Its
				// change callback recomputes ItemVariantSize.
				StackPanel.VariantSizeProperty = RibbonControlService.VariantSizeProperty.AddOwner(typeof(StackPanel), new FrameworkPropertyMetadata(VariantSize.Large, OnVariantSizePropertyValueChanged));
		
				// Register class handlers
				EventManager.RegisterClassHandler(typeof(StackPanel), FrameworkElement.ContextMenuOpeningEvent, new System.Windows.Controls.ContextMenuEventHandler(RibbonControlService.OnContextMenuOpeningEvent));
			}
	
			/// <summary>
			/// Gets arrange information
			/// </summary>
			private void GetArrangeInfo(bool alignElements, out Size[] childDesiredSize, out Size[] externalContentDesiredSize)
			{
				// Both arrays hold only the first three children. For an empty panel they are
				// empty and every loop below does nothing.
				childDesiredSize = new Size[Math.Min(3, this.Children.Count)];
				externalContentDesiredSize = new Size[Math.Min(3, this.Children.Count)];
				// Widest child desired width, used to widen stretchable children in the vertical
				// layout.
				double maxWidth = 0;
				double maxExternalContentWidth = 0d;
				for (int index = 0; index < Math.Min(3, this.Children.Count); index++)
				{
					childDesiredSize[index] = this.Children[index].DesiredSize;
					maxWidth = Math.Max(maxWidth, childDesiredSize[index].Width);
					// Size reported for the label or image the panel draws beside this child. A
					// width of 0 marks a child with no such content.
					externalContentDesiredSize[index] = RibbonControlService.GetExternalLabelImageDesiredSize(this.Children[index]);
					if (externalContentDesiredSize[index].Width > 0)
						maxExternalContentWidth = Math.Max(maxExternalContentWidth, externalContentDesiredSize[index].Width);
				}
				// Only the vertical layout aligns. Every child that has external content gets the
				// widest content width, so all such children start at the same x. Example: label
				// widths 30 and 45 both become 45, while a child with no label keeps width 0 and
				// starts at x 0.
				if (alignElements)
				{
					for (int index = 0; index < Math.Min(3, this.Children.Count); index++)
					{
						if (externalContentDesiredSize[index].Width > 0)
							externalContentDesiredSize[index] = new Size(maxExternalContentWidth, externalContentDesiredSize[index].Height);
						// Widening happens only when both the panel's HorizontalContentAlignment
						// and the child's own HorizontalAlignment are Stretch. The child is then
						// arranged at the widest child's width. Non-FrameworkElement children keep
						// their desired size.
						if (this.HorizontalContentAlignment == HorizontalAlignment.Stretch)
						{
							FrameworkElement element = this.Children[index] as FrameworkElement;
							if ((element != null) && (element.HorizontalAlignment == HorizontalAlignment.Stretch))
							{
								childDesiredSize[index] = new Size(maxWidth, childDesiredSize[index].Height);
							}
						}
					}
				}
			}
	
			/// <summary>
			/// Returns the index (0 to 2) of the child slot containing location, or -1 when nothing
			/// is hit. Horizontal slots are full-height columns. Vertical slots are full-width
			/// bands as tall as the child's external content, placed with the same row arithmetic
			/// as ArrangeOverride.
			/// </summary>
			internal int HitTest(Point location)
			{
				// A value of -1 in either coordinate means "no location" and skips every test.
				if (location.X != -1 && location.Y != -1)
				{
					Orientation orientation = this.ItemVariantSize == VariantSize.Large ? Orientation.Horizontal : Orientation.Vertical;
		
					Size[] childDesiredSize;
					Size[] externalContentDesiredSize;
					this.GetArrangeInfo(orientation == Orientation.Vertical, out childDesiredSize, out externalContentDesiredSize);
		
					if (orientation == Orientation.Horizontal)
					{
						double offset = 0;
						// Columns run left to right, each as wide as the larger of the child and
						// its label, so the first column containing the point wins.
						for (int index = 0; index < Math.Min(3, this.Children.Count); index++)
						{
							double width = Math.Max(externalContentDesiredSize[index].Width, childDesiredSize[index].Width);
							Rect bounds = new Rect(offset, 0, width, this.RenderSize.Height);
							if (bounds.Contains(location))
								return index;
							offset += width;
						}
					}
					else
					{
						// Row height is a third of the rendered height, whatever the child count.
						double height = this.RenderSize.Height / 3;
						switch (this.Children.Count)
						{
							case 0:
								break;
							case 1:
								// With Top alignment a single band is centered in the first row;
								// with any other alignment it is centered in the whole height.
								double topOffset0 = (this.RowAlignment == StackPanelRowAlignment.Top) ? (height - externalContentDesiredSize[0].Height) / 2 : (this.RenderSize.Height - externalContentDesiredSize[0].Height) / 2;
								Rect bounds0 = new Rect(0, Math.Ceiling(topOffset0), this.RenderSize.Width, externalContentDesiredSize[0].Height);
								if (bounds0.Contains(location))
									return 0;
								break;
							case 2:
								// With Top alignment both rows sit at the top. Otherwise a third
								// of a row is added above the first row and again between the
								// rows, which pushes both rows down.
								double topOffset1 = ((this.RowAlignment == StackPanelRowAlignment.Top) ? 0 : Math.Max(0, height / 3));
								Rect bounds1 = new Rect(0, Math.Ceiling(topOffset1 + ((height - externalContentDesiredSize[0].Height) / 2)), this.RenderSize.Width, externalContentDesiredSize[0].Height);
								if (bounds1.Contains(location))
									return 0;
								bounds1 = new Rect(0, Math.Ceiling(topOffset1 + height + topOffset1 + ((height - externalContentDesiredSize[1].Height) / 2)), this.RenderSize.Width, externalContentDesiredSize[1].Height);
								if (bounds1.Contains(location))
									return 1;
								break;
							// Three or more children always fill three equal rows and ignore
							// RowAlignment. Children after the third can never be hit.
							default:
								Rect bounds2 = new Rect(0, Math.Ceiling((height - externalContentDesiredSize[0].Height) / 2), this.RenderSize.Width, externalContentDesiredSize[0].Height);
								if (bounds2.Contains(location))
									return 0;
								bounds2 = new Rect(0, Math.Ceiling(height + ((height - externalContentDesiredSize[1].Height) / 2)), this.RenderSize.Width, externalContentDesiredSize[1].Height);
								if (bounds2.Contains(location))
									return 1;
								bounds2 = new Rect(0, Math.Ceiling(2* height + ((height - externalContentDesiredSize[2].Height) / 2)), this.RenderSize.Width, externalContentDesiredSize[2].Height);
								if (bounds2.Contains(location))
									return 2;
								break;
						}
					}
					
				}
				return -1;
			}
	
			/// <summary>
			/// Called when a child's IsEnabled property changes.
			/// </summary>
			private void OnChildIsEnabledChanged(Object sender, DependencyPropertyChangedEventArgs e)
			{
				// The panel paints the child's label or image itself, so a change in the child's
				// enabled state needs a panel repaint. Children without supported external
				// content, or without a label or image, cause no repaint.
				UIElement element = (UIElement)sender;
				if ((RibbonControlService.GetIsExternalContentSupported(element)) && 
					(RibbonControlService.HasLabelOrImage(element)))
					this.InvalidateVisual();
			}
	
			/// <summary>
			/// A new behavior changes the thresholds, so ItemVariantSize is recomputed.
			/// </summary>
			private static void OnItemVariantBehaviorPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
			{
				((StackPanel)obj).UpdateItemVariantSize();
			}
	
	
			private static void OnItemVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
			{
				// Pushes the new ItemVariantSize to each IVariantControl child and forces an
				// immediate layout update of that child. Other children are left untouched.
				StackPanel stackPanel = (StackPanel)obj;
				foreach (UIElement item in stackPanel.Children)
				{
					IVariantControl variantControl = item as IVariantControl;
					if (variantControl != null)
					{
						variantControl.VariantSize = stackPanel.ItemVariantSize;
						item.UpdateLayout();
					}
				}
			}
	
			/// <summary>
			/// The panel's size changed, so the item size derived from it is recomputed.
			/// </summary>
			private static void OnVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
			{
				((StackPanel)obj).UpdateItemVariantSize();
			}
	
			/// <summary>
			/// Updates the item variant size.
			/// </summary>
			private void UpdateItemVariantSize()
			{
				// Each behavior picks two thresholds on the panel's VariantSize. At or below
				// mediumThreshold the items become Small; otherwise, at or below largeThreshold
				// they become Medium; above both they stay Large. The comparisons use the enum's
				// underlying values, so they depend on VariantSize's declaration order.
				VariantSize largeThreshold, mediumThreshold;
				switch (this.ItemVariantBehavior)
				{
					// With both thresholds at Collapsed, only a VariantSize at or below Collapsed
					// passes a test, and every other size keeps items Large.
					case StackPanelItemVariantBehavior.AlwaysLarge:
						largeThreshold = VariantSize.Collapsed;
						mediumThreshold = VariantSize.Collapsed;
						break;
					// With largeThreshold at Large and mediumThreshold at Collapsed, any
					// VariantSize at or below Large but above Collapsed gives Medium items.
					case StackPanelItemVariantBehavior.AlwaysMedium:
						largeThreshold = VariantSize.Large;
						mediumThreshold = VariantSize.Collapsed;
						break;
					// With mediumThreshold at Large, any VariantSize at or below Large gives Small
					// items.
					case StackPanelItemVariantBehavior.AlwaysSmall:
						largeThreshold = VariantSize.Collapsed;
						mediumThreshold = VariantSize.Large;
						break;
					// The LargeThen behaviors keep items Large until VariantSize reaches the named
					// threshold, then switch them to Medium or Small.
					case StackPanelItemVariantBehavior.LargeThenMediumWhenMedium:
						largeThreshold = VariantSize.Medium;
						mediumThreshold = VariantSize.Collapsed;
						break;
					case StackPanelItemVariantBehavior.LargeThenMediumWhenSmall:
						largeThreshold = VariantSize.Small;
						mediumThreshold = VariantSize.Collapsed;
						break;
					case StackPanelItemVariantBehavior.LargeThenSmallWhenMedium:
						largeThreshold = VariantSize.Collapsed;
						mediumThreshold = VariantSize.Medium;
						break;
					case StackPanelItemVariantBehavior.LargeThenSmallWhenSmall:
						largeThreshold = VariantSize.Collapsed;
						mediumThreshold = VariantSize.Small;
						break;
					// The MediumThen behaviors start at Medium, because largeThreshold is Large,
					// and drop to Small at the named threshold.
					case StackPanelItemVariantBehavior.MediumThenSmallWhenMedium:
						largeThreshold = VariantSize.Large;
						mediumThreshold = VariantSize.Medium;
						break;
					case StackPanelItemVariantBehavior.MediumThenSmallWhenSmall:
						largeThreshold = VariantSize.Large;
						mediumThreshold = VariantSize.Small;
						break;
					// Default steps down with the panel. For example, a VariantSize equal to Small
					// meets mediumThreshold and yields Small items.
					default:
						largeThreshold = VariantSize.Medium;
						mediumThreshold = VariantSize.Small;
						break;
				}
		
				// The medium threshold is checked first, so a size that meets both thresholds
				// gives Small, not Medium.
				if (this.VariantSize <= mediumThreshold)
					this.ItemVariantSize = VariantSize.Small;
				else if (this.VariantSize <= largeThreshold)
					this.ItemVariantSize = VariantSize.Medium;
				else
					this.ItemVariantSize = VariantSize.Large;
			}
	
			/// <summary>
			/// Positions child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement" />-derived class.
			/// </summary>
			protected override Size ArrangeOverride(Size finalSize)
			{
				// Stays (0,0) for an empty panel in the vertical layout. The horizontal branch
				// instead returns zero width with the full height.
				Size arrangeSize = new Size();
		
				Orientation orientation = this.ItemVariantSize == VariantSize.Large ? Orientation.Horizontal : Orientation.Vertical;
		
				Size[] childDesiredSize;
				Size[] externalContentDesiredSize;
				this.GetArrangeInfo(orientation == Orientation.Vertical, out childDesiredSize, out externalContentDesiredSize);
		
				if (orientation == Orientation.Horizontal)
				{
					double x = 0;
					for (int index = 0; index < Math.Min(3, this.Children.Count); index++)
					{
						// In the horizontal layout each child sits below its label. The label
						// height, a 1-pixel gap and the child's height form one block centered in
						// finalSize.Height, and the child starts after the label part. Example:
						// height 66, label 16, child 32 gives (66 - 49) / 2 = 8.5, plus 17 = 25.5,
						// ceiled to 26; OnRender draws the label at 9.
						double extraContentHeight = (externalContentDesiredSize[index].Height > 0) ? externalContentDesiredSize[index].Height + 1 : 0;
						double offset = finalSize.Height - (extraContentHeight + childDesiredSize[index].Height);
						offset /= 2;
						offset += extraContentHeight;
						// Children are arranged at their desired size, not stretched to the column
						// width.
						this.Children[index].Arrange(new Rect(new Point(x, Math.Ceiling(offset)), childDesiredSize[index]));
						
						// The next column starts after the wider of the label and the child.
						x += Math.Max(externalContentDesiredSize[index].Width, childDesiredSize[index].Width);
					}
					// The width claimed is the sum of the columns; the height is whatever was
					// offered.
					arrangeSize = new Size(x, finalSize.Height);
				}
				else
				{
					// Three equal rows, as in HitTest and OnRender.
					double height = finalSize.Height / 3;
					switch (this.Children.Count)
					{
						case 0:
							break;
						case 1:
							// A single child with Top alignment is centered in the first row,
							// otherwise in the full height. Its x starts after its label column.
							double topOffset0 = (this.RowAlignment == StackPanelRowAlignment.Top) ? (height - childDesiredSize[0].Height) / 2 : (finalSize.Height - childDesiredSize[0].Height) / 2;
							this.Children[0].Arrange(new Rect(new Point(externalContentDesiredSize[0].Width, Math.Ceiling(topOffset0)), childDesiredSize[0]));
							arrangeSize = new Size(externalContentDesiredSize[0].Width + childDesiredSize[0].Width, finalSize.Height);
							break;
						case 2:
							// Example: finalSize.Height 66 gives rows of 22. With non-Top
							// alignment topOffset1 is about 7.33, so 22-high children land at y 8
							// and at ceil(7.33 + 22 + 7.33) = 37.
							double topOffset1 = ((this.RowAlignment == StackPanelRowAlignment.Top) ? 0 : Math.Max(0, height / 3));
							this.Children[0].Arrange(new Rect(new Point(externalContentDesiredSize[0].Width, Math.Ceiling(topOffset1 + ((height - childDesiredSize[0].Height) / 2))), childDesiredSize[0]));
							this.Children[1].Arrange(new Rect(new Point(externalContentDesiredSize[1].Width, Math.Ceiling(topOffset1 + height + topOffset1 + ((height - childDesiredSize[1].Height) / 2))), childDesiredSize[1]));
							arrangeSize = new Size(Math.Max(externalContentDesiredSize[0].Width + childDesiredSize[0].Width, externalContentDesiredSize[1].Width + childDesiredSize[1].Width), finalSize.Height);
							break;
						default:
							// Three or more children fill the three rows in order and ignore
							// RowAlignment. Further children are never arranged.
							this.Children[0].Arrange(new Rect(new Point(externalContentDesiredSize[0].Width, Math.Ceiling((height - childDesiredSize[0].Height) / 2)), childDesiredSize[0]));
							this.Children[1].Arrange(new Rect(new Point(externalContentDesiredSize[1].Width, Math.Ceiling(height + ((height - childDesiredSize[1].Height) / 2))), childDesiredSize[1]));
							this.Children[2].Arrange(new Rect(new Point(externalContentDesiredSize[2].Width, Math.Ceiling(2 * height + ((height - childDesiredSize[2].Height) / 2))), childDesiredSize[2]));
							// The width claimed is the widest label-plus-child pair.
							arrangeSize = new Size(Math.Max(Math.Max(externalContentDesiredSize[0].Width + childDesiredSize[0].Width, externalContentDesiredSize[1].Width + childDesiredSize[1].Width), externalContentDesiredSize[2].Width + childDesiredSize[2].Width), finalSize.Height);
							break;
					}
				}
		
				return arrangeSize;
			}
	
			/// <summary>
			/// Measures the size in layout required for child elements and determines a size.
			/// </summary>
			protected override Size MeasureOverride(Size availableSize)
			{
				Size desiredSize = new Size(0, 0);
		
				if (Double.IsPositiveInfinity(availableSize.Width))
				{
					// An unbounded width is replaced by a finite width that grows by 1000 per step
					// of VariantSize's underlying value. For example, a value of 2 gives 12000.
					availableSize.Width = (10000 + ((int)this.VariantSize * 1000));
				}
		
				// Only the first three children are measured. This must happen before
				// GetArrangeInfo, which reads their DesiredSize.
				for (int index = 0; index < Math.Min(3, this.Children.Count); index++)
				{
					this.Children[index].Measure(availableSize);
				}
		
				Orientation orientation = this.ItemVariantSize == VariantSize.Large ? Orientation.Horizontal : Orientation.Vertical;
		
				Size[] childDesiredSize;
				Size[] externalContentDesiredSize;
				this.GetArrangeInfo(orientation == Orientation.Vertical, out childDesiredSize, out externalContentDesiredSize);
		
				if (orientation == Orientation.Horizontal)
				{
					for (int index = 0; index < Math.Min(3, this.Children.Count); index++)
					{
						// Columns add up in width, and the height is the tallest label (plus a
						// 1-pixel gap) stacked on its child.
						desiredSize.Width += Math.Max(externalContentDesiredSize[index].Width, childDesiredSize[index].Width);
						desiredSize.Height = Math.Max(desiredSize.Height, ((externalContentDesiredSize[index].Height > 0) ? externalContentDesiredSize[index].Height + 1 : 0) + childDesiredSize[index].Height);
					}
				}
				else
				{
					switch (this.Children.Count)
					{
						case 0:
							break;
						case 1:
							// One child asks only for its own height, even though arrange may
							// center it within a full-height space or within the first row.
							desiredSize = new Size(externalContentDesiredSize[0].Width + childDesiredSize[0].Width, childDesiredSize[0].Height);
							break;
						case 2:
							// Each of the two rows takes the tallest child's height, so children
							// 20 and 24 high request 48.
							double height2 = Math.Max(childDesiredSize[0].Height, childDesiredSize[1].Height);
							desiredSize = new Size(Math.Max(externalContentDesiredSize[0].Width + childDesiredSize[0].Width, externalContentDesiredSize[1].Width + childDesiredSize[1].Width), 2 * height2);
							break;
						default:
							// Three rows at the tallest of the three heights, so 20, 24 and 22
							// request 72.
							double height3 = Math.Max(Math.Max(childDesiredSize[0].Height, childDesiredSize[1].Height), childDesiredSize[2].Height);
							desiredSize = new Size(Math.Max(Math.Max(externalContentDesiredSize[0].Width + childDesiredSize[0].Width, externalContentDesiredSize[1].Width + childDesiredSize[1].Width), externalContentDesiredSize[2].Width + childDesiredSize[2].Width), 3 * height3);
							break;
					}
				}
		
				// Always ceiling the size to avoid fractional/DPI issues
				desiredSize = new Size(Math.Ceiling(desiredSize.Width), Math.Ceiling(desiredSize.Height));
		
				// Check for any design-time needs
				if ((desiredSize.Width < 20) && (DesignerProperties.GetIsInDesignMode(this)))
					desiredSize.Width = 20;
				return desiredSize;
			}
	
			/// <summary>
			/// Returns class-specific <see cref="T:System.Windows.Automation.Peers.AutomationPeer" /> subclass to be used by the Microsoft UI Automation infrastructure. 
			/// </summary>
			protected override AutomationPeer OnCreateAutomationPeer()
			{
				// Exposes the panel to UI Automation as a Pane.
				return new RibbonControlAutomationPeer(this, AutomationControlType.Pane);
			}
	
			/// <summary>
			/// Participates in rendering operations that are directed by the layout system.  The rendering instructions for this element are not used directly when this method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
			/// </summary>
			protected override void OnRender(DrawingContext drawingContext)
			{
				base.OnRender(drawingContext);
		
				// Paint a transparent background to fix click through issues
				drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(new Point(), this.RenderSize));
		
				Orientation orientation = this.ItemVariantSize == VariantSize.Large ? Orientation.Horizontal : Orientation.Vertical;
		
				// Labels are drawn in the inherited text foreground.
				Brush foreground = TextElement.GetForeground(this);
		
				Size[] childDesiredSize;
				Size[] externalContentDesiredSize;
				this.GetArrangeInfo(orientation == Orientation.Vertical, out childDesiredSize, out externalContentDesiredSize);
				// The DPI multiplier is read on the first render and cached in scale for later
				// renders. Only its X factor is used.
				if (!this.scale.HasValue)
					this.scale = Interop.NativeMethods.GetVisualDpiMultiplier(this).X;
		
				if (orientation == Orientation.Horizontal)
				{
					double x = 0;
					for (int index = 0; index < Math.Min(3, this.Children.Count); index++)
					{
						// Uses the same block centering as ArrangeOverride, but the label
						// rectangle starts at the top of the block (the offset without the label
						// height). The label therefore ends one pixel above where the child
						// begins.
						double extraContentHeight = (externalContentDesiredSize[index].Height > 0) ? externalContentDesiredSize[index].Height + 1 : 0;
						double offset = this.RenderSize.Height - (extraContentHeight + childDesiredSize[index].Height);
						offset /= 2;
		
						RibbonControlService.DrawExternalLabelImage(drawingContext, this.Children[index], new Rect(x, Math.Ceiling(offset), this.RenderSize.Width, externalContentDesiredSize[index].Height), foreground, ThemeManager.CurrentTheme, this.scale);
						x += Math.Max(externalContentDesiredSize[index].Width, childDesiredSize[index].Width);
					}
				}
				else
				{
					// Rows repeat ArrangeOverride's arithmetic. Each label rectangle starts at x
					// 0, spans the full width and uses the child's y and height, so it sits level
					// with its child, which starts after the label column.
					double height = this.RenderSize.Height / 3;
					switch (this.Children.Count)
					{
						case 0:
							break;
						case 1:
							double topOffset0 = (this.RowAlignment == StackPanelRowAlignment.Top) ? (height - childDesiredSize[0].Height) / 2 : (this.RenderSize.Height - childDesiredSize[0].Height) / 2;
							RibbonControlService.DrawExternalLabelImage(drawingContext, this.Children[0], new Rect(0, Math.Ceiling(topOffset0), this.RenderSize.Width, childDesiredSize[0].Height), foreground, ThemeManager.CurrentTheme, this.scale);
							break;
						case 2:
							double topOffset1 = ((this.RowAlignment == StackPanelRowAlignment.Top) ? 0 : Math.Max(0, height / 3));
							RibbonControlService.DrawExternalLabelImage(drawingContext, this.Children[0], new Rect(0, Math.Ceiling(topOffset1 + ((height - childDesiredSize[0].Height) / 2)), this.RenderSize.Width, childDesiredSize[0].Height), foreground, ThemeManager.CurrentTheme, this.scale);
							RibbonControlService.DrawExternalLabelImage(drawingContext, this.Children[1], new Rect(0, Math.Ceiling(topOffset1 + height + topOffset1 + ((height - childDesiredSize[1].Height) / 2)), this.RenderSize.Width, childDesiredSize[1].Height), foreground, ThemeManager.CurrentTheme, this.scale);
							break;
						default:
							RibbonControlService.DrawExternalLabelImage(drawingContext, this.Children[0], new Rect(0, Math.Ceiling((height - childDesiredSize[0].Height) / 2), this.RenderSize.Width, childDesiredSize[0].Height), foreground, ThemeManager.CurrentTheme, this.scale);
							RibbonControlService.DrawExternalLabelImage(drawingContext, this.Children[1], new Rect(0, Math.Ceiling(height + ((height - childDesiredSize[1].Height) / 2)), this.RenderSize.Width, childDesiredSize[1].Height), foreground, ThemeManager.CurrentTheme, this.scale);
							RibbonControlService.DrawExternalLabelImage(drawingContext, this.Children[2], new Rect(0, Math.Ceiling(2 * height + ((height - childDesiredSize[2].Height) / 2)), this.RenderSize.Width, childDesiredSize[2].Height), foreground, ThemeManager.CurrentTheme, this.scale);
		
							break;
					}
				}
			}
	
			/// <summary>
			/// Called when the collection of child elements of this element is modified.  The associated add/remove notifications are provided in the event data.
			/// </summary>
			protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
			{
				// A newly added IVariantControl child gets the stack-panel-item context and the
				// current ItemVariantSize at once. The ItemVariantSize change handler only reaches
				// children present when it runs.
				IVariantControl addedControl = visualAdded as IVariantControl;
				if (addedControl != null)
				{
					addedControl.Context = ControlContext.RibbonTabGroupStackPanelItem;
					addedControl.VariantSize = this.ItemVariantSize;
				}
		
				// The handler is detached from the removed child and attached to the added one, so
				// only current children trigger OnChildIsEnabledChanged.
				UIElement visualRemovedElement = visualRemoved as UIElement;
				if (visualRemovedElement != null)
				{
					visualRemovedElement.IsEnabledChanged -= new DependencyPropertyChangedEventHandler(this.OnChildIsEnabledChanged);
				}
				UIElement visualAddedElement = visualAdded as UIElement;
				if (visualAddedElement != null)
				{
					visualAddedElement.IsEnabledChanged += new DependencyPropertyChangedEventHandler(this.OnChildIsEnabledChanged);
				}
		
				// Base call
				base.OnVisualChildrenChanged(visualAdded, visualRemoved);
		
				// A child change can alter column widths, row count and the labels to paint, so
				// measure, arrange and render are all invalidated.
				this.InvalidateMeasure();
				this.InvalidateArrange();
				this.InvalidateVisual();
			}
		
			// Properties
			#region Context
		
			/// <summary>
			/// Gets or sets the control context.
			/// </summary>
			public ControlContext Context
			{
				get { return (ControlContext)this.GetValue(StackPanel.ContextProperty); }
				set { this.SetValue(StackPanel.ContextProperty, value); }
			}
			
			#endregion
			
			#region HorizontalContentAlignment
		
			/// <summary>
			/// Gets or sets the horizontal alignment of the content of each item in a <see cref="T:QuaneniaSoftware.Windows.Controls.Ribbon.Controls.StackPanel" />.
			/// </summary>
			public HorizontalAlignment HorizontalContentAlignment
			{
				get { return (HorizontalAlignment)this.GetValue(StackPanel.HorizontalContentAlignmentProperty); }
				set { this.SetValue(StackPanel.HorizontalContentAlignmentProperty, value); }
			}
			
			#endregion
			
			#region ItemVariantBehavior
		
			/// <summary>
			/// Gets or sets the variant size behavior applied to items in a <see cref="T:QuaneniaSoftware.Windows.Controls.Ribbon.Controls.StackPanel" />.
			/// </summary>
			public StackPanelItemVariantBehavior ItemVariantBehavior
			{
				get { return (StackPanelItemVariantBehavior)this.GetValue(StackPanel.ItemVariantBehaviorProperty); }
				set { this.SetValue(StackPanel.ItemVariantBehaviorProperty, value); }
			}
			
			#endregion
			
			#region ItemVariantSize
		
			/// <summary>
			/// Registers a dependency property as backing store for the ItemVariantSize property.
			/// </summary>
			private static readonly DependencyPropertyKey ItemVariantSizePropertyKey;
			/// <summary>
			/// Identifies the <see cref="T:System.Windows.DependencyProperty" /> that is the backing store of <see cref="P:StackPanel.ItemVariantSize" />. This is a read-only dependency property.
			/// </summary>
			public static readonly DependencyProperty ItemVariantSizeProperty;
		
			/// <summary>
			/// Gets the <see cref="T:QuaneniaSoftware.Windows.Controls.Ribbon.VariantSize" />.
			/// </summary>
			public VariantSize ItemVariantSize
			{
				get { return (VariantSize)this.GetValue(StackPanel.ItemVariantSizeProperty); }
				// The setter is private, and UpdateItemVariantSize is the only code here that
				// assigns ItemVariantSize.
				private set { this.SetValue(StackPanel.ItemVariantSizePropertyKey, value); }
			}
			
			#endregion
			
			#region RowAlignment
		
			/// <summary>
			/// Gets or sets the row alignment of the content in a <see cref="T:QuaneniaSoftware.Windows.Controls.Ribbon.Controls.StackPanel" />.
			/// </summary>
			public StackPanelRowAlignment RowAlignment
			{
				get { return (StackPanelRowAlignment)this.GetValue(StackPanel.RowAlignmentProperty); }
				set { this.SetValue(StackPanel.RowAlignmentProperty, value); }
			}
			
			#endregion
			
			#region VariantSize
		
			/// <summary>
			/// Gets or sets the size variant.
			/// </summary>
			public VariantSize VariantSize
			{
				get { return (VariantSize)this.GetValue(StackPanel.VariantSizeProperty); }
				set { this.SetValue(StackPanel.VariantSizeProperty, value); }
			}
			#endregion
	
	
			#region Fields
	
			/// <summary>
			/// DPI X multiplier cached by OnRender. It is null until the first render, and nothing
			/// here resets it afterwards.
			/// </summary>
			private Nullable<double> scale;
			/// <summary>
			/// Identifies the <see cref="P:QuaneniaSoftware.Windows.Controls.Ribbon.Controls.StackPanel.Context" /> property.
			/// </summary>
			public static readonly DependencyProperty ContextProperty;
			/// <summary>
			/// Identifies the <see cref="P:QuaneniaSoftware.Windows.Controls.Ribbon.Controls.StackPanel.HorizontalContentAlignment" /> dependency property.
			/// </summary>
			public static readonly DependencyProperty HorizontalContentAlignmentProperty;
			/// <summary>
			/// Identifies the <see cref="P:QuaneniaSoftware.Windows.Controls.Ribbon.Controls.StackPanel.ItemVariantBehavior" /> dependency property.
			/// </summary>
			public static readonly DependencyProperty ItemVariantBehaviorProperty;
			/// <summary>
			/// Identifies the <see cref="P:QuaneniaSoftware.Windows.Controls.Ribbon.Controls.StackPanel.RowAlignment" /> dependency property.
			/// </summary>
			public static readonly DependencyProperty RowAlignmentProperty;
			/// <summary>
			/// Identifies the <see cref="P:QuaneniaSoftware.Windows.Controls.Ribbon.Controls.StackPanel.VariantSize" /> dependency property.
			/// </summary>
			public static readonly DependencyProperty VariantSizeProperty;
			#endregion
		}
}
