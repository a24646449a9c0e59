/*
 * Lays out this panel's children with whichever panel in Panels the ActiveIndex picks, so one set
 * of children can switch between layouts. Changes to ActiveIndex or to Panels re-pick the panel
 * through UpdateActivePanel, and a new ActivePanel forces a layout pass. Measure, arrange and
 * animation lookup go to the active panel, with a stacked fallback when there is none.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Views;
using QuaneniaSoftware.Windows.Controls.Views.Primitives;
using System.Windows.Media.Animation;
using System.ComponentModel;
using QuaneniaSoftware.Compatibility;
using QuaneniaSoftware.Windows.Data;

namespace QuaneniaSoftware.Windows.Controls.Views {
	public class SwitchPanel : PanelBase {
		private static readonly DependencyPropertyKey ActivePanelPropertyKey = DependencyPropertyEx.RegisterReadOnly("ActivePanel", typeof(PanelBase), typeof(SwitchPanel), new FrameworkPropertyMetadata((PanelBase)null, new PropertyChangedCallback(SwitchPanel.OnActivePanelPropertyValueChanged)));
		public static readonly DependencyProperty ActiveIndexProperty = DependencyProperty.Register("ActiveIndex", typeof(int), typeof(SwitchPanel), new FrameworkPropertyMetadata((int)0, new PropertyChangedCallback(SwitchPanel.OnActiveIndexPropertyValueChanged), new CoerceValueCallback(SwitchPanel.CoerceActiveIndexPropertyValue)));
		public static readonly DependencyProperty ActivePanelProperty = SwitchPanel.ActivePanelPropertyKey.DependencyProperty;
		
		// Fields
		private DeferrableObservableCollection<PanelBase> panels;


		// Methods
		public SwitchPanel() {
			// Created once here and never replaced, so this subscription covers every edit to
			// Panels.
			this.panels = new DeferrableObservableCollection<PanelBase>();
			this.panels.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.OnPanelsCollectionChanged);
		}


		/// <summary>
		/// Bounds the index by 0 and the current panel count via MathHelper.Range; a
		/// non-SwitchPanel value passes through unchanged.
		/// </summary>
		private static object CoerceActiveIndexPropertyValue(DependencyObject d, object value) {
			SwitchPanel panel = d as SwitchPanel;
			if (panel != null)
				return MathHelper.Range((int)value, 0, panel.Panels.Count);
			return value;
		}

		private static void OnActiveIndexPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			SwitchPanel panel = d as SwitchPanel;
			if (panel != null)
				panel.UpdateActivePanel();
		}

		private static void OnActivePanelPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			SwitchPanel panel = d as SwitchPanel;
			if (panel != null) {
				// We must force a layout cycle
				panel.IsLayoutUpdatePending = true;
				// ArrangeElements reads and clears the flag set above and passes it on, so the
				// next arrange is forced even if sizes are unchanged; UpdateLayout runs the pass
				// now.
				panel.InvalidateArrange();
				panel.InvalidateMeasure();
				panel.UpdateLayout();
			}
		}


		/// <summary>
		/// Occurs when the Panels collection has a change.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> that contains the event data.</param>
		private void OnPanelsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			// Coercion runs first so ActiveIndex reflects the new count. If the index stays the
			// same, no change callback fires, so UpdateActivePanel is called here to pick up a
			// different panel at that index. Example: with index 1 and three panels, removing two
			// leaves Count 1, so ActivePanel becomes null unless coercion moved the index.
			this.CoerceValue(ActiveIndexProperty);
			this.UpdateActivePanel();
		}


		private void UpdateActivePanel() {
			int index = this.ActiveIndex;
			
			// An index outside 0 to Count minus 1, including any index when Panels is empty,
			// yields null and selects the fallback layout.
			if ((index >= 0) && (index < this.Panels.Count))
				this.ActivePanel = this.Panels[index];
			else
				this.ActivePanel = null;
		}


		public int ActiveIndex {
			get { return (int)this.GetValue(SwitchPanel.ActiveIndexProperty);  }
			set { this.SetValue(SwitchPanel.ActiveIndexProperty, value); }
		}
		
		public PanelBase ActivePanel {
			get { return (PanelBase)this.GetValue(SwitchPanel.ActivePanelProperty);  }
			private set { this.SetValue(SwitchPanel.ActivePanelPropertyKey, value); }
		}

		public override IArrangeAnimation ArrangeAnimationResolved {
			get {
				PanelBase panel = this.ActivePanel;
				if (panel != null) {
					// The base animation is used only when there is no active panel or it resolves
					// none.
					IArrangeAnimation arrangeAnimation = panel.ArrangeAnimationResolved;
					if (arrangeAnimation != null)
						return arrangeAnimation;
				}

				return base.ArrangeAnimationResolved;
			}
		}

		/// <summary>
		/// Returns the <see cref="Size"/> consumed after arranging child <see cref="UIElement"/> objects according to the arrange logic of the container.
		/// </summary>
		public override Size ArrangeElements(IList<UIElement> elements, Size finalSize) {
			// The flag is cleared before delegating and ORed into the active panel's flag, so a
			// request that panel already had is kept.
			bool forceArrange = this.IsLayoutUpdatePending;
			this.IsLayoutUpdatePending = false;

			PanelBase panel = this.ActivePanel;
			if (panel != null) {
				panel.IsLayoutUpdatePending |= forceArrange;
				return panel.ArrangeElements(elements, finalSize);
			}
			else {
				// With no active panel, each non-null child gets the whole final rectangle at the
				// origin, carrying forceArrange into its ArrangeState.
				Rect arrangeRect = new Rect(0, 0, finalSize.Width, finalSize.Height);
				foreach (UIElement child in this.Children) {
					if (child != null) {
						var childArrangeState = new ArrangeState(child, false, forceArrange);
						childArrangeState.ArrangeRect = arrangeRect;
						PanelBase.SetArrangeState(child, childArrangeState);
					}
				}
				return finalSize;
			}
		}

		/// <summary>
		/// Returns the desired size of the elements in the container.
		/// </summary>
		public override Size MeasureElements(IList<UIElement> elements, Size availableSize) {
			PanelBase panel = this.ActivePanel;
			if (panel != null) {
				return panel.MeasureElements(elements, availableSize);
			}
			else {
				// Width and height are maximised separately; children of 100x20 and 50x40 give
				// 100x40.
				Size panelDesiredSize = new Size(0, 0);
				foreach (UIElement child in this.Children) {
					if (child != null) {
						child.Measure(availableSize);

						if (panelDesiredSize.Width < child.DesiredSize.Width)
							panelDesiredSize.Width = child.DesiredSize.Width;
						if (panelDesiredSize.Height < child.DesiredSize.Height)
							panelDesiredSize.Height = child.DesiredSize.Height;
					}
				}

				return panelDesiredSize;
			}
		}


		/// <summary>
		/// Content visibility makes designers serialize the panels inside the collection, since the
		/// property has no setter.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DeferrableObservableCollection<PanelBase> Panels {
			get { return this.panels; }
		}
	}
}
