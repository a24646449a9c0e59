/*
 * Builds the map-frame-order table-of-contents view: each named map frame becomes a top-level
 * item, with a Map Surrounds category under it listing the map surrounds and chart frames that
 * reference that frame by name. LoadChildren flattens the layout's elements, groups and sorts them
 * by name, and builds the tree. It then attaches OnMapSurroundChanged to the grouped elements, so
 * a rename or CIM change schedules a full rebuild. Disconnect detaches those handlers before each
 * rebuild and on disposal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ElementCollection = System.Collections.Generic.List<ArcGIS.Desktop.Layouts.Element>;
using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	internal class TOCLayoutOrderMapFrameViewModel : TOCLayoutOrderViewModelBase
	{
		private bool _isLoading;
		/// <summary>
		/// Elements that currently have OnMapSurroundChanged attached to PropertyChanged, keyed by
		/// map frame name; null when no handler is attached.
		/// </summary>
		private Dictionary<string, ElementCollection> _connectedSurrounds;

		public TOCLayoutOrderMapFrameViewModel(LayoutViewInternal layoutView) : base(layoutView) { }

		#region Dispose

		public override void Dispose()
		{
			// Disconnect requires MapSurround objects that currently need alignment with MapFrame
			// It is more expensive to do one per element in callback; so lets forcefully do asynchronously disconnect here
			ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
			{
				// Detaching first drops the surrounds' references to this view model, so a later
				// change cannot queue LoadChildren on a disposed instance.
				Disconnect();
				base.Dispose();
			},
			DispatcherPriority.Normal, true);
		}
		#endregion

		public override string Caption
		{
			get
			{
				return Resources.MapFrameOrder;
			}
		}

		/// <summary>
		/// Load Children
		/// </summary>
		internal override void LoadChildren()
		{
			if (_isLoading)
				return;
			_isLoading = true;

			LayoutUtil.EnsureGUIThread(true);
			try
			{
				// clean up first
				Disconnect();
				DisposeAndClearChildren();

				// find mapframes and group surrounds
				// this loop doesn't use lynq at all in the interest of performance
				Dictionary<string, ElementCollection> surrounds = new Dictionary<string, ElementCollection>();
				List<MapFrame> mapframes = new List<MapFrame>();
				ElementCollection elems = new ElementCollection();
				foreach (var elem in _layout.GetElementsAsFlattenedList())
				{
					// Map surrounds and chart frames are grouped under the name of the map frame
					// they reference; those with a null or empty frame name are not shown.
					if (elem is MapSurround)
					{
						var mapframeName = (elem as MapSurround).MapFrameName;
						if (!string.IsNullOrEmpty(mapframeName))
						{ 
							// found one
							if (!surrounds.ContainsKey(mapframeName))
								surrounds.Add(mapframeName, new ElementCollection());
							surrounds[mapframeName].Add(elem);
						}
					}
					else if (elem is ChartFrame)
					{
						var mapframeName = (elem as ChartFrame).MapFrameName;
						if (!string.IsNullOrEmpty(mapframeName))
						{ 
							// found one
							if (!surrounds.ContainsKey(mapframeName))
								surrounds.Add(mapframeName, new ElementCollection());
							surrounds[mapframeName].Add(elem);
						}
					}
					else if (elem is MapFrame)
					{
						mapframes.Add(elem as MapFrame);
					}
					else
					{
						elems.Add(elem);
					}
				}
				// sort mapframes and remaining elements
				mapframes = Util.NaturalSort<MapFrame>(mapframes, (mf) => mf.Name);
				elems = Util.NaturalSort<Element> (elems, (e) => e.Name);
				foreach (var key in surrounds.Keys.ToList())
					surrounds[key] = Util.NaturalSort<Element>(surrounds[key], (e) => e.Name);

				foreach (var mf in mapframes)
				{
					if (string.IsNullOrEmpty(mf.Name))
						continue;
					var kidVM = ElementItemViewModelFactory.Create(mf, LayoutViewInternal, Root, this) as TOCElementViewModel;
					if (kidVM != null)
					{
						kidVM.Parent = this;
						Children.Add(kidVM as TreeViewItemViewModel);
						// add mapsurrounds category
						if (surrounds.ContainsKey(mf.Name))
						{
							var surroundsVM = new TOCCategoryViewModel(Resources.MapSurrounds, Root, kidVM);
							surroundsVM.Parent = kidVM;
							kidVM.Children.Add(surroundsVM);
							foreach (var surround in surrounds[mf.Name])
							{
								var itemVM = ElementItemViewModelFactory.Create(surround, LayoutViewInternal, Root, surroundsVM) as TOCElementViewModel;
								if (itemVM != null)
								{
									itemVM.Parent = surroundsVM;
									surroundsVM.Children.Add(itemVM);
								}
							}
						}
					}
				}

				// Handlers go on every grouped element, including groups that matched no frame. If
				// anything above throws, this step is skipped, and because Disconnect already
				// cleared the field, no surround is watched until the next successful load.
				Connect(surrounds);
			}
			catch (Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, "TOCLayoutOrderMapFrameViewModel.LoadChildren: " + ex.Message, false);
			}

			// restore selection after loading...
			LayoutViewInternal?.Layout?.SetTOCSelection();
			_isLoading = false;
		}

		private void Connect(Dictionary<string, ElementCollection> surrounds)
		{
			if (surrounds == null)
				return;

			foreach (var key in surrounds.Keys)
			{
				foreach (var surround in surrounds[key])
				{
					surround.PropertyChanged += OnMapSurroundChanged;
				}
			}
			_connectedSurrounds = surrounds;
		}

		private void Disconnect()
		{
			if (_connectedSurrounds == null)
				return;

			foreach (var key in _connectedSurrounds.Keys)
			{
				foreach (var surround in _connectedSurrounds[key])
				{
					surround.PropertyChanged -= OnMapSurroundChanged;
				}
			}
			_connectedSurrounds = null;
		}

		protected virtual void OnMapSurroundChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only Name and CIMElement changes trigger a reload, and every other property is
			// ignored. The reload is queued on the UI thread without awaiting instead of running
			// inside the change notification.
			switch (e.PropertyName)
			{
				case "Name":
				case "CIMElement":
					ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
					{
						LoadChildren();
					},
					DispatcherPriority.Normal, true);
					break;
				default:
					break;
			}
		}
	}
}
