/*
 * Keeps a draw-to-specification flag for the selected surround element and shows or hides the dock
 * pane tabs after the first one to match it, hiding them when the flag is set. Create hooks the
 * instance's own PropertyChanged event and element selection changes, and Dispose removes both.
 * Query loads the flag and updates the tabs. The property setter and SetDrawToSpecification write
 * the flag back and commit it, and the change notification they raise updates the tabs again.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns;
using ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	/// <summary>
	/// View model of the Topo Surround dockable panel, which contains the 
	/// options for topo surround element.
	/// </summary>
	internal class TopoSurroundPanelVM : MapSurroundPanelVM
	{
		private const string DrawToSpecificationProp = "DrawToSpecification";

		/// <summary>
		/// Set only while Query raises its own change notification, so OnPropertyChanged does not
		/// update the tabs a second time during a query.
		/// </summary>
		private bool _querying;
		private bool _drawToSpecification;

		/// <summary>
		/// Create
		/// </summary>
		internal override void Create()
		{
			base.Create();
			this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);
		}

		/// <summary>
		/// Dispose
		/// </summary>
		internal override void Dispose()
		{
			this.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
			base.Dispose();
		}
		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			var currElem = LayoutsModule.SubElement;
			var currPane = currElem?.DefaultPanelVM;
			// Acts only when the current sub-element's default panel is a topo surround panel, and
			// not when the options plug-in already shows that same panel.
			if (currPane is not TopoSurroundPanelVM)
				return;
			var currPlugInVM = LayoutsModule.SubElement?.PlugInVM as ElementOptionsPlugInVM;
			if (ReferenceEquals(currPlugInVM?.PanelVM, currPane))
				return;

			// Element types not matched below leave the flag false.
			bool drawToSpecification = false;
			var cimElement = (((args.ElementContainer as IElementContainerInternal)?.SelectedElement as Element)?.CIMElement);
			switch (cimElement)
			{
				case CIMMapProductSurround surround:
					drawToSpecification = surround.DrawToSpecification;
					break;
				case CIMTopoNorthArrow northArrow:
					drawToSpecification = northArrow.DrawToSpecification;
					break;
				case CIMMapProductGridStreetIndex streetIndex:
					drawToSpecification = streetIndex.DrawToSpecification;
					break;
				case CIMMapProductFeatureGuide featureGuide:
					drawToSpecification = featureGuide.DrawToSpecification;
					break;
			}
			// A false flag is ignored here, so this path can hide tabs but never shows them again.
			if (drawToSpecification)
			{
				UpdatePane(drawToSpecification);
			}
		}

		private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == DrawToSpecificationProp && !_querying)
			{
				UpdatePane(_drawToSpecification);
			}
		}

		/// <summary>
		/// Query
		/// </summary>
		/// <returns></returns>
		internal override async Task Query()
		{
			_querying = true;
			_drawToSpecification = this.InitialValue(DrawToSpecificationProp, true);
			NotifyPropertyChanged(DrawToSpecificationProp);

			UpdatePane(_drawToSpecification);
			_querying = false;

			await base.Query();
		}

		private void UpdatePane(bool drawToSpec)
		{
			var panel = ElementDockPaneVM.GetElementDockPane();
			if (panel == null)
				return;

			if (panel.Tabs != null && panel.Tabs.Count > 1)
			{
				// Walks from the last tab down to index 1, so the first tab is never changed; with
				// three tabs, for example, only indices 2 and 1 are set.
				for (int i = panel.Tabs.Count - 1; i > 0; i--)
				{
					var uiElement = panel.Tabs[i] as UIElement;
					var panelElement = panel.Tabs[i] as ElementTabPanelItem;
					// A tab of neither type ends the whole method, leaving the lower-index tabs as
					// they were.
					if (uiElement == null && panelElement == null)
						return;
					if (drawToSpec)
					{
						if (uiElement != null)
							uiElement.Visibility = Visibility.Collapsed;
						else
							panelElement.IsVisible = false;
					}
					else
					{
						if (uiElement != null)
							uiElement.Visibility = Visibility.Visible;
						else
							panelElement.IsVisible = true;
					}
				}
			}
		}

		/// <summary>
		/// DrawToSpec
		/// </summary>
		public bool DrawToSpecification
		{
			get { return _drawToSpecification; }
			set
			{
				// SetProperty returns true only on a real change, so an unchanged value writes and
				// commits nothing; the raised notification also runs UpdatePane through
				// OnPropertyChanged.
				if (SetProperty(ref _drawToSpecification, value, () => DrawToSpecification))
				{
					WriteValue(DrawToSpecificationProp, value);
					// The setter does not await the commit; SetDrawToSpecification below does the
					// same steps but lets the caller await the commit.
					CommitAsync(TopographicRes.OperationUpdateElevationGuideBars, false);
				}
			}
		}
		internal async Task SetDrawToSpecification(bool value)
		{
			if (SetProperty(ref _drawToSpecification, value, () => DrawToSpecification))
			{
				WriteValue(DrawToSpecificationProp, value);
				await CommitAsync(TopographicRes.OperationUpdateElevationGuideBars, false);
			}
		}
	}
}
