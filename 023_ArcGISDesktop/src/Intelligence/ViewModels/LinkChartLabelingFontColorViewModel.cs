using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
	/// <summary>
	/// Serves the viewmodel of the Font Color Picker in the 'Labeling' tab of the Link Chart element properties.
	/// </summary>
	internal class LinkChartLabelingFontColorViewModel : ColorPickerViewModel, IDisposable
	{
		/// <summary>
		/// Set only at the end of Dispose, so a second call, from the finalizer or from code,
		/// returns before unsubscribing again.
		/// </summary>
		private bool _disposed;

		/// <summary>
		/// The TOC selection collections subscribed to at construction, so the handlers are
		/// removed from the same collections even if the active TOC changes later.
		/// </summary>
		private INotifyCollectionChanged _selectedLinkChartEntities;
		private INotifyCollectionChanged _selectedLinkChartRelationships;
		private INotifyCollectionChanged _selectedLinkCharts;

		#region Constructor
		public LinkChartLabelingFontColorViewModel() : base()
		{
			// set internal properties
			ShowCaption = false;

			// register for selection change
			if (Common.Modules.InternalMappingModule is not null)
			{
				_selectedLinkChartEntities = Common.Modules.InternalMappingModule.ActiveTOC.SelectedLinkChartEntities as INotifyCollectionChanged;
				_selectedLinkChartEntities.CollectionChanged += SelectedLinkChartEntities_CollectionChanged;
				_selectedLinkChartRelationships = Common.Modules.InternalMappingModule.ActiveTOC.SelectedLinkChartRelationships as INotifyCollectionChanged;
				_selectedLinkChartRelationships.CollectionChanged += SelectedLinkChartRelationships_CollectionChanged;
				_selectedLinkCharts = (INotifyCollectionChanged)Common.Modules.InternalMappingModule.ActiveTOC.SelectedLinkCharts;
				_selectedLinkCharts.CollectionChanged += SelectedLinkCharts_CollectionChanged;
			}

			// subscribe events
			_mapMemberPropertiesChangedEventToken = MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged, false);
			_linkChartEntityPropertiesChangedEventToken = LinkChartEntityPropertiesChangedEvent.Subscribe(OnLinkChartEntityPropertiesChanged, false);
			_linkChartRelationshipPropertiesChangedToken = LinkChartRelationshipPropertiesChangedEvent.Subscribe(OnLinkChartRelationshipPropertiesChanged, false);

			IsEnabled = true;
			// refresh states
			ProHelper.NonAwaitCall(RefreshAsync);
		}
		#endregion Constructor


		#region IDisposable
		/// <summary>
		/// The finalizer runs the same cleanup, so the selection and event subscriptions are also
		/// removed when Dispose was never called.
		/// </summary>
		~LinkChartLabelingFontColorViewModel()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (_disposed) { return; }

			// deregister from selection change
			if (_selectedLinkChartEntities is not null)
			{
				_selectedLinkChartEntities.CollectionChanged -= SelectedLinkChartEntities_CollectionChanged;
			}
			if (_selectedLinkChartRelationships is not null)
			{
				_selectedLinkChartRelationships.CollectionChanged -= SelectedLinkChartRelationships_CollectionChanged;
			}
			if (_selectedLinkCharts is not null)
			{
				_selectedLinkCharts.CollectionChanged -= SelectedLinkCharts_CollectionChanged;
			}

			// unsubscribe events
			if (_mapMemberPropertiesChangedEventToken is not null)
			{
				MapMemberPropertiesChangedEvent.Unsubscribe(_mapMemberPropertiesChangedEventToken);
			}
			if (_linkChartEntityPropertiesChangedEventToken is not null)
			{
				LinkChartEntityPropertiesChangedEvent.Unsubscribe(_linkChartEntityPropertiesChangedEventToken);
			}
			if (_linkChartRelationshipPropertiesChangedToken is not null)
			{
				LinkChartRelationshipPropertiesChangedEvent.Unsubscribe(_linkChartRelationshipPropertiesChangedToken);
			}

			_mapMemberPropertiesChangedEventToken = null;
			_linkChartEntityPropertiesChangedEventToken = null;
			_linkChartRelationshipPropertiesChangedToken = null;

			_disposed = true; 
		}
		#endregion IDisposable


		#region Properties
		/// <summary>
		/// get/set if this thing is enabled.
		/// </summary>
		public bool IsEnabled { get; set; }
		#endregion Properties


		#region Event
		/// <summary>
		/// Repaint the viewmodel when the link chart properties changed.
		/// </summary>
		/// <param name="obj"></param>
		private void OnMapMemberPropertyChanged(Mapping.Events.MapMemberPropertiesChangedEventArgs obj)
		{
			// Events without hints are ignored. Only an Idle hint on a link chart member triggers
			// a refresh, so intermediate property updates do not each repaint the picker.
			if (obj.EventHints == null)
			{
				return;
			}

			if (!obj.MapMembers.Any(x => x is Internal.Mapping.LinkChart))
			{
				return;
			}

			if (obj.EventHints.Contains(Mapping.Events.MapMemberEventHint.Idle))
			{
				ProHelper.NonAwaitCall(RefreshAsync);
			}
		}

		/// <summary>
		/// Repaint the viewmodel when the properties of LinkChartEntity were changed
		/// </summary>
		/// <param name="obj">The event data</param>
		private void OnLinkChartEntityPropertiesChanged(LinkChartEntityPropertiesChangedEventArgs obj)
		{
			// Changes are ignored while no node is selected, and also when the label font colour
			// was not among the changed properties.
			var selEntities = Helpers.LinkChartTOCHelper.GetSelectedEntitiesAsHashSet();
			if (!selEntities.Any())
			{
				return; // no selected link chart found/not initialized. return.
			}
			if (obj.Properties.Contains(Internal.DesktopService.LinkChartEntityProperty.LabelingInfo_FontColor))
			{
				ProHelper.NonAwaitCall(this.RefreshAsync);
			}
		}

		/// <summary>
		/// Repaint the viewmodel when the properties of LinkChartRelationship were changed
		/// </summary>
		/// <param name="obj">The event data</param>
		private void OnLinkChartRelationshipPropertiesChanged(LinkChartRelationshipPropertiesChangedEventArgs obj)
		{
			// Same rule as for nodes: a refresh needs a selected link and a changed label font
			// colour.
			var selEntities = Helpers.LinkChartTOCHelper.GetSelectedRelationshipsAsHashSet();
			if (!selEntities.Any())
			{
				return; // no selected link chart found/not initialized. return.
			}
			if (obj.Properties.Contains(Internal.DesktopService.LinkChartRelationshipProperty.LabelingInfo_FontColor))
			{
				ProHelper.NonAwaitCall(this.RefreshAsync);
			}
		}
		#endregion Event


		#region Subscriptions

		private SubscriptionToken _mapMemberPropertiesChangedEventToken;
		private SubscriptionToken _linkChartEntityPropertiesChangedEventToken;
		private SubscriptionToken _linkChartRelationshipPropertiesChangedToken;

		/// <summary>
		/// Force to refresh the LinkChart Labeling section
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">CollectionChangedEventArgs</param>
		private void SelectedLinkCharts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Observable lists raise a Reset action after AddRange
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				var collection = sender as IList<LinkChart>;
				// Only Reset actions are handled. A null or non-list sender, or more than one
				// selected link chart, skips the refresh. Zero or one selected chart refreshes.
				if (collection is null || collection.Count > 1) // only display the Labeling section when only one LinkChart is selected
				{
					return;
				}

				ProHelper.NonAwaitCall(this.RefreshAsync);
			}
		}

		/// <summary>
		/// Occurs when the collection of link chart nodes selected in the TOC has been changed.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">CollectionChangedEventArgs</param>
		private void SelectedLinkChartEntities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Selection changes are ignored until the most recently selected node is initialized,
			// because the colour query reads from it.
			if (!LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartEntityIsInitialized)
			{
				return; // the selected LinkChart has not initialized, just return
			}

			ProHelper.NonAwaitCall(this.RefreshAsync);
		}

		/// <summary>
		/// Occurs when the collection of link chart links selected in the TOC has been changed.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">CollectionChangedEventArgs</param>
		private void SelectedLinkChartRelationships_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (!LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartRelationshipIsInitialized)
			{
				return; // the selected LinkChart has not initialized, just return
			}

			ProHelper.NonAwaitCall(this.RefreshAsync);
		}
		#endregion

		public override Task QueryColor()
		{
			// Start from a single, null colour, disabled state. Any path that finds no usable
			// selection then shows black with the picker disabled.
			_status = ColorStatus.Single;
			_selectedColor = null; // default color is set to black
			Enabled = false;

			// entities
			var selectedEntities = LinkChartTOCHelper.GetSelectedEntities()?.ToArray();
			// Selected nodes take precedence. Links are queried only when no node is selected.
			if (selectedEntities is not null && selectedEntities.Length > 0)
			{
				QueryColorLinkChartEntities(selectedEntities);
				return Task.CompletedTask;
			}

			// links
			var selectedRelationships = LinkChartTOCHelper.GetSelectedRelationships()?.ToArray();
			if (selectedRelationships is not null && selectedRelationships.Length > 0)
			{
				QueryColorLinkChartRelationships(selectedRelationships);
				return Task.CompletedTask;
			}

			// set to black and disable UI
			_status = ColorStatus.Single;
			_selectedColor = null; // default color is set to black
			Enabled = false;
			return Task.CompletedTask;
		}

		private void QueryColorLinkChartEntities(IList<LinkChartEntity> nodeSets)
		{
			_status = ColorStatus.Single;
			_selectedColor = null; // default color is set to black
			Enabled = false;

			// If the node is not yet initialized, the reset state stays: black and disabled.
			if (!LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartEntityIsInitialized)
			{
				return; // the last selected LinkChart has not initialized, just return
			}

			// query multiple values
			if (IsMultipleValues(nodeSets))
			{
				_status = ColorStatus.Multiple;
				Enabled = true; // allow the UI to be interactive to set the new value
				return;
			}

			// single value
			var firstNodeSet = LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartEntity;
			if (firstNodeSet is null)
			{
				return;
			}
			_selectedColor = firstNodeSet.LabelingInfo?.FontColor ?? SymbolUtil.BlackColor();
			Enabled = true;
		}

		private void QueryColorLinkChartRelationships(IList<LinkChartRelationship> linkSets)
		{
			_status = ColorStatus.Single;
			_selectedColor = null; // default color is set to black
			Enabled = false;

			if (!LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartRelationshipIsInitialized)
			{
				return; // the last selected LinkChart has not initialized, just return
			}

			// query multiple values
			if (IsMultipleValues(linkSets))
			{
				_status = ColorStatus.Multiple;
				Enabled = true; // allow the UI to be interactive to set the new value
				return;
			}

			// single value
			var firstNodeSet = LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChartRelationship;
			if (firstNodeSet is null)
			{
				return;
			}
			_selectedColor = firstNodeSet.LabelingInfo?.FontColor ?? SymbolUtil.BlackColor();
			Enabled = true;
		}

		/// <summary>
		/// The colour goes to the selected nodes if any exist, otherwise to the selected links,
		/// never to both. Updates go through the most recently selected link chart, and nothing
		/// changes without one.
		/// </summary>
		public override Task ApplyColor(CIMColor color)
		{
			var focusElement = LinkChartTOCHelper.MapTocMostRecentlySelectedLinkChart; // should be the most recently selected LinkChart
			if (focusElement is null)
			{
				return Task.CompletedTask;
			}

			var selectedEntities = LinkChartTOCHelper.GetSelectedEntities()?.ToArray();
			if (selectedEntities is not null && selectedEntities.Any())
			{
				return ((IInternalLinkChart)focusElement).UpdateEntitiesAsync(selectedEntities, 
													Internal.DesktopService.LinkChartEntityProperty.LabelingInfo_FontColor, 
													color,
													true);
			}

			var selectedRelationships = LinkChartTOCHelper.GetSelectedRelationships()?.ToArray();
			if (selectedRelationships is not null && selectedRelationships.Any())
			{
				return ((IInternalLinkChart)focusElement).UpdateRelationshipsAsync(selectedRelationships,
															Internal.DesktopService.LinkChartRelationshipProperty.LabelingInfo_FontColor,
															color);
			}

			return Task.CompletedTask;
		}


		/// <summary>
		/// Null list and empty list both report a single value. A null item or missing colour
		/// counts as black, so [red, unset, red] is multiple while [black, unset] is not.
		/// </summary>
		public bool IsMultipleValues(IList<LinkChartEntity> nodeSets)
		{
			if (nodeSets == null)
			{
				return false; // return signle value mode with default color being initialized.
			}

			CIMColor firstValue = null;
			for (int i = 0; i < nodeSets.Count; i++)
			{
				var currValue = nodeSets[i]?.LabelingInfo?.FontColor ?? SymbolUtil.BlackColor();
				if (currValue == null)
				{
					continue;
				}

				// The first colour becomes the reference. Every later item is compared with it,
				// and the loop stops at the first difference.
				if (firstValue == null)
				{
					firstValue = currValue;
				}

				if (!CIMColor.AreEqual(firstValue, currValue))
				{
					return true; // multiple values detected: return imediatly
				}
			}
			return false; // only single values detected here
		}

		/// <summary>
		/// Same rules as the node overload: an unset colour counts as black, and the loop stops at
		/// the first difference.
		/// </summary>
		public bool IsMultipleValues(IList<LinkChartRelationship> linkSets)
		{
			if (linkSets == null)
			{
				return false; // return signle value mode with default color being initialized.
			}

			CIMColor firstValue = null;
			for (int i = 0; i < linkSets.Count; i++)
			{
				var currValue = linkSets[i]?.LabelingInfo?.FontColor ?? SymbolUtil.BlackColor();
				if (currValue == null)
				{
					continue;
				}

				if (firstValue == null)
				{
					firstValue = currValue;
				}

				if (!CIMColor.AreEqual(firstValue, currValue))
				{
					return true; // multiple values detected: return imediatly
				}
			}
			return false; // only single values detected here
		}
	}
}
