/*
 * View model for the results-symbolization split button. It holds outline and transparency options
 * loaded from user settings, pushes their changes to the results symbology through
 * SymbolizationUtilities, and tracks the symbology layer of the map whose layers change. The
 * constructor subscribes to session, active map view and layer add/remove events; Dispose
 * unsubscribes them, and the finalizer calls Dispose if it has not run. Setting Transparency or
 * ShowOutline raises PropertyChanged, which the class's own handler turns into an asynchronous
 * symbology update. ButtonChecked is recomputed from the active map and current session on every
 * read, so handlers raise its notification instead of setting it.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.Events;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Properties;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.DataReviewer;

namespace ArcGIS.Desktop.Internal.DataReviewer.Symbolization
{
	/// <summary>
	/// Manage and symbolize DataReviewer results through this class.
	/// </summary>
	internal sealed class ResultsSymbolizationOptionsSplitViewModel : CustomControl, IDisposable
	{
		/// <summary>
		/// Set by Dispose so the finalizer does not unsubscribe a second time after an explicit
		/// Dispose.
		/// </summary>
		private bool _disposed = false;

		#region Private Members
		/// <summary>
		/// Initial option values come from Settings.Default in the constructor and are written back
		/// by UpdateSymbolizationOptionPreferences.
		/// </summary>
		private double _transparency;
		private bool _showOutline;
		/// <summary>
		/// Returned by ButtonChecked only when there is no active map, or when a symbology layer
		/// exists but no session is open.
		/// </summary>
		private bool _checked;
		private Layer _symbolizationGroupLayer;
		#endregion

		#region Constructor, Destructor
		/// <summary>
		/// Constructor for the SymbolizationVM
		/// </summary>
		public ResultsSymbolizationOptionsSplitViewModel()
		{
			_transparency = Settings.Default.SymbolizationTransparency;
			_showOutline = Settings.Default.SymbolizationShowOutline;

			CurrentSessionChangedEvent.Subscribe(CurrentSessionChanged);
			ActiveMapViewChangedEvent.Subscribe(ActiveMapViewChanged);
			LayersAddedEvent.Subscribe(OnTOCLayerAdded);
			LayersRemovedEvent.Subscribe(OnTOCLayerRemoved);

			// Subscribing to its own notifications makes every assignment to Transparency or
			// ShowOutline, including ones from bindings, update the symbology layer.
			this.PropertyChanged += SymbolizationVM_PropertyChanged;

		}
		~ResultsSymbolizationOptionsSplitViewModel()
		{
			if (!_disposed)
				Dispose();
		}
		/// <summary>
		/// Reacts only to the two option names; other notifications such as ButtonChecked are
		/// ignored. It reads the fields, which the setters assign before notifying.
		/// </summary>
		private async void SymbolizationVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ShowOutline")
				await SymbolizationUtilities.UpdateSymbologyForOutline(_showOutline);
			if (e.PropertyName == "Transparency")
				await SymbolizationUtilities.SetResultSymbologyLayerTransparency(_transparency);

		}
		/// <summary>
		/// Unsubscribes the four handlers registered in the constructor; the PropertyChanged
		/// handler stays attached.
		/// </summary>
		public void Dispose()
		{
			LayersAddedEvent.Unsubscribe(OnTOCLayerAdded);
			LayersRemovedEvent.Unsubscribe(OnTOCLayerRemoved);
			ActiveMapViewChangedEvent.Unsubscribe(ActiveMapViewChanged);
			CurrentSessionChangedEvent.Unsubscribe(CurrentSessionChanged);

			this._disposed = true;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Header for the tooltip that is displayed over this SplitButton.
		/// </summary>
		public string ScreenTipHeader
		{
			get
			{
				return ReviewerResultsSymbolizationRes.SymbolizationCommandToolTipHeader;
			}
		}

		/// <summary>
		/// Description text for the tooltip that is displayed over this SplitButton.
		/// </summary>
		public string ScreenTipDescription
		{
			get
			{
				return ReviewerResultsSymbolizationRes.SymbolizationCommandToolTipDescription;
			}
		}

		/// <summary>
		/// Text that is displayed in the tooltip information area below the description text 
		/// when this SplitButton is disabled.
		/// </summary>
		public string ScreenTipDisabledText
		{
			get
			{
				return ReviewerResultsSymbolizationRes.SymbolizationCommandDisabledText;
			}
		}
		public double Transparency
		{
			get { return _transparency; }
			set
			{
				_transparency = value;
				NotifyPropertyChanged("Transparency");
			}
		}

		public bool ShowOutline
		{
			get { return _showOutline; }
			set
			{
				_showOutline = value;
				NotifyPropertyChanged("ShowOutline");
			}
		}
		/// <summary>
		/// Gets the state of the split button's checked property - for enabling symbology when the split button is first opened and sessions results are available. 
		/// </summary>
		public bool ButtonChecked
		{
			get
			{
				// Example: active map with a symbology layer and an open session gives true;
				// active map without a symbology layer gives false; no active map, or a layer with
				// no session, gives the stored _checked value.
				var map = ReviewerRulesUtilities.GetCurrentActiveMap();
				if (map != null)
				{
					var layer = SymbolizationUtilities.GetExistingSymbologyLayer(map);
					if (layer != null)
					{
						if (DataReviewerModule.CurrentSession != null)
						{
							return true;
						}
					}
					else
					{
						return false;
					}
				}
				return _checked;
			}
			set
			{
				_checked = value;
				NotifyPropertyChanged("ButtonChecked");
			}
		}

		public Layer SymbolizationGroupLayer
		{
			get
			{
				return _symbolizationGroupLayer;
			}

			// Also raises ButtonChecked because that getter depends on whether a symbology layer
			// exists.
			private set
			{
				_symbolizationGroupLayer = value;
				NotifyPropertyChanged("SymbolizationGroupLayer");
				NotifyPropertyChanged("ButtonChecked");
			}
		}
		#endregion

		#region Functions
		/// <summary>
		/// Saving makes the next instance's constructor start from these values.
		/// </summary>
		internal void UpdateSymbolizationOptionPreferences()
		{
			Settings.Default.SymbolizationShowOutline = this.ShowOutline;
			Settings.Default.SymbolizationTransparency = this.Transparency;
			Settings.Default.Save();
		}
		#endregion

		#region EventHandlers
		/// <summary>
		/// Method to handle Active MapView, grid layer button checked states when session changed.
		/// </summary>
		/// <param name="obj"></param>
		private void CurrentSessionChanged(CurrentSessionChangedEventArgs obj)
		{
			//enabling/disabling symbolization buttons should be handled in state activation events, if any exist
			var map = ReviewerRulesUtilities.GetCurrentActiveMap();
			var layer = SymbolizationUtilities.GetExistingSymbologyLayer(map);
			// With a session, only ButtonChecked is refreshed; without one, the session state is
			// deactivated, but only while a symbology layer remains in the active map.
			if (DataReviewerModule.CurrentSession != null)
			{
				NotifyPropertyChanged("ButtonChecked");
			}
			else
			{
				if (layer != null)
				{
					FrameworkApplication.State.Deactivate("esri_datareviewer_HasActiveReviewerSessionState");
				}
			}
		}

		/// <summary>
		/// Method to handle toggling overlay and symbology layers among review session to show symbology should a session be available.
		/// </summary>
		/// <param name="obj"></param>
		private async void ActiveMapViewChanged(ActiveMapViewChangedEventArgs obj)
		{
			try
			{
				// Map view changes with no incoming map are ignored.
				if (obj.IncomingView != null && obj.IncomingView.Map != null)
				{
					var symbologyLayer = SymbolizationUtilities.GetExistingSymbologyLayer(obj.IncomingView.Map);
					if (symbologyLayer != null)
					{
						NotifyPropertyChanged("ButtonChecked");

						// An empty where clause is passed when the current session has no view
						// definition.
						var whereClause = "";
						if(DataReviewerModule.CurrentSessionViewDefinition != null)
						{
							whereClause = await SymbolizationUtilities.GetQualifiedWhereClauseForViewDefinition(DataReviewerModule.CurrentSessionViewDefinition);
						}

						// Results are re-symbolized only in maps that already contain the
						// symbology layer.
						await SymbolizationUtilities.SymbolizeReviewerResults(whereClause);
					}
					else
					{
						NotifyPropertyChanged("ButtonChecked");
					}
				}
			}
			catch (Exception ex)
			{
				// Failures from the awaited calls are reported in a dialog built from resource
				// strings, the method name and the exception message.
				ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, ReviewerResultsSymbolizationRes.ErrorDuringSymbolization + Environment.NewLine + ReviewerResultsSymbolizationRes.MethodName + MethodBase.GetCurrentMethod().Name + Environment.NewLine + ReviewerResultsSymbolizationRes.ErrorDesc + ex.Message);
			}
		}

		private void OnTOCLayerAdded(LayerEventsArgs e)
		{
			// Missing or empty event arguments clear the tracked layer.
			if (e == null || e.Layers == null || e.Layers.Count() == 0)
			{
				SymbolizationGroupLayer = null;
				return;
			}
			try
			{
				// Only the map of the first added layer is checked; if it is null, the tracked
				// layer keeps its previous value.
				Map map = e.Layers.FirstOrDefault()?.Map;
				if (map != null)
				{
					// The tracked layer becomes the map's symbology layer, or null when the map
					// has none; the setter also refreshes ButtonChecked.
					Layer symbologyLayer = SymbolizationUtilities.GetExistingSymbologyLayer(map);
					if (symbologyLayer != null)
						SymbolizationGroupLayer = symbologyLayer;
					else
						SymbolizationGroupLayer = null;
				}
			}
			catch (Exception ex)
			{
				// Failures are only written to the trace output, not shown to the user.
				Trace.WriteLine("--------> DataReviewer : OnTOCLayerAdded method failed. Error : " + ex.Message);
			}
		}
		private void OnTOCLayerRemoved(LayerEventsArgs e)
		{
			if (e == null || e.Layers == null || e.Layers.Count() == 0)
			{
				SymbolizationGroupLayer = null;
				return;
			}
			// Same logic as OnTOCLayerAdded, but without a try/catch, so a failing lookup is not
			// traced here.
			Map map = e.Layers.FirstOrDefault()?.Map;
			if (map != null)
			{
				var symbologyLayer = SymbolizationUtilities.GetExistingSymbologyLayer(map);
				if (symbologyLayer != null)
					SymbolizationGroupLayer = symbologyLayer;
				else
					SymbolizationGroupLayer = null;
			}
		}
		#endregion
	}
}
