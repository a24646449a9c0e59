/*
 * Backs a dock pane that runs one selected data check and shows a summary once a run finishes. The
 * constructor wires the Run and Back commands and subscribes to project, map, layer, table, draw
 * and reviewer-run events, and UninitializeAsync removes each of those event subscriptions. Most
 * handlers compare the selected rule's source map URI with the map named by the event. On a match
 * they ask the rule to refresh, or hide the pane when that map closes. SelectedRule is the shared
 * state: setting it moves the PropertyChanged hook that keeps IsReady current, and clears Summary.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules {
	internal class RunDataCheckViewModel : DockPane {
		private BaseCheckViewModel _selectedRule;
		private string _summary;
		/// <summary>
		/// Starts true so the first activation counts as a move from hidden to active and gives
		/// keyboard focus; OnHidden sets it back to true.
		/// </summary>
		private bool _isClosed = true;

		public RunDataCheckViewModel() {
			RunCommand = new RelayCommand(() => {
				// RunCommand is only enabled while a rule is selected and IsReady, so SelectedRule
				// is expected to be set when this runs.
				DataReviewerModule.RunRule(SelectedRule.Rule);
			}, () => SelectedRule != null && IsReady);

			// Pushes edited parameters into the parent composite, when the selected rule belongs
			// to one, before reopening that composite; with no selection or no parent,
			// OpenCompositeCheckRule is passed null.
			BackCommand = new RelayCommand(() => {
				CompositeCheckViewModel compositeCheckViewModel = SelectedRule?.CompositeParent as CompositeCheckViewModel;
				compositeCheckViewModel?.UpdateCompositeCheckParameters();
				DataReviewerModule.OpenCompositeCheckRule(SelectedRule?.CompositeParent);
			}, () => true);

			// The project already open when the pane is built is hooked here, because
			// ProjectOpenedEvent only reaches this pane for projects opened afterwards.
			ArcGIS.Desktop.Core.Project activeProject = ArcGIS.Desktop.Core.Project.Current;
			if (activeProject != null) {
				activeProject.PropertyChanged += Project_OnPropertyChanged;
			}

			ProjectOpenedEvent.Subscribe(OnProjectOpened);
			ProjectClosedEvent.Subscribe(OnProjectClosed);
			MapClosedEvent.Subscribe(OnMapClosed);
			LayersAddedEvent.Subscribe(OnTOCLayerAdded);
			LayersRemovedEvent.Subscribe(OnTOCLayerRemoved);
			StandaloneTablesAddedEvent.Subscribe(OnStandaloneTableAdded);
			StandaloneTablesRemovedEvent.Subscribe(OnStandaloneTableRemoved);
			// ReviewerRulesRunExecuted and DrawCompleteEvent both route here; UninitializeAsync
			// unsubscribes from both.
			ReviewerRulesRunExecuted.Subscribe(OnReviewerRulesRunExecuted);
			// DrawCompleteEvent and ActiveMapViewChangedEvent bind to different OnMapViewChanged
			// overloads, chosen by their argument types.
			DrawCompleteEvent.Subscribe(OnMapViewChanged);
			ActiveMapViewChangedEvent.Subscribe(OnMapViewChanged);
		}

		private void OnReviewerRulesRunExecuted(ReviewerRulesRunExecutedEventArgs obj) {
			// Finds the result gallery whose ExecutionID matches the finished run; a run with no
			// matching gallery leaves Summary unchanged.
			ValidationResultItemViewModel gallery = ValidationResultsHelper.Instance.ValidationResultGalleries.FirstOrDefault(x => x.ExecutionID.Equals(obj.ExecutionID));
			if (gallery != null) {
				Summary = string.Format(LocalResources.ReviewerRulesRes.RunRules_SummaryExecuted, gallery.Name);
			}
		}

		protected override void OnActivate(bool isActive) {
			base.OnActivate(isActive);
			// Only focus when transitioning from hidden to active (not when already active)
			if (isActive && _isClosed) {
				_isClosed = false;
				((System.Windows.Threading.DispatcherObject)Content)?.Dispatcher?.BeginInvoke(new Action(() => {
					System.Windows.Input.Keyboard.Focus((System.Windows.IInputElement)Content);
				}), System.Windows.Threading.DispatcherPriority.Background);
			}
		}

		protected override void OnHidden() {
			base.OnHidden();
			_isClosed = true;
		}

		protected override Task UninitializeAsync() {
			StandaloneTablesRemovedEvent.Unsubscribe(OnStandaloneTableRemoved);
			StandaloneTablesAddedEvent.Unsubscribe(OnStandaloneTableAdded);
			LayersRemovedEvent.Unsubscribe(OnTOCLayerRemoved);
			LayersAddedEvent.Unsubscribe(OnTOCLayerAdded);
			MapClosedEvent.Unsubscribe(OnMapClosed);
			DrawCompleteEvent.Unsubscribe(OnMapViewChanged);
			ActiveMapViewChangedEvent.Unsubscribe(OnMapViewChanged);
			ProjectOpenedEvent.Unsubscribe(OnProjectOpened);
			ProjectClosedEvent.Unsubscribe(OnProjectClosed);
			ReviewerRulesRunExecuted.Unsubscribe(OnReviewerRulesRunExecuted);

			// Nothing here is awaited, so an already completed task is returned.
			return Task.CompletedTask;
		}

		/// <summary>
		/// These handlers are async void, so exceptions have to be caught here because no caller
		/// can observe them; only the first table's map is compared with the rule's source map.
		/// </summary>
		private async void OnStandaloneTableAdded(StandaloneTableEventArgs e) {
			try {
				if (SelectedRule != null &&
					StringComparer.InvariantCulture.Equals(SelectedRule.SourceMap?.URI, e?.Tables?.FirstOrDefault()?.Map?.URI)) {
					await SelectedRule.SourceMapChanged();
				}
			} catch (Exception ex) {
				Trace.WriteLine("--------> DataReviewer : OnStandaloneTableAdded method failed. Error : " + ex.Message);
			}
		}

		private async void OnStandaloneTableRemoved(StandaloneTableEventArgs e) {
			try {
				if (SelectedRule != null &&
					StringComparer.InvariantCulture.Equals(SelectedRule.SourceMap?.URI, e?.Tables?.FirstOrDefault()?.Map?.URI)) {
					await SelectedRule.SourceMapChanged();
				}
			} catch (Exception ex) {
				Trace.WriteLine("--------> DataReviewer : OnStandaloneTableRemoved method failed. Error : " + ex.Message);
			}
		}

		/// <summary>
		/// A null event or an empty layer list gives a null URI, and Equals(null, null) is true, so
		/// that case matches only a rule whose source map URI is also null.
		/// </summary>
		private async void OnTOCLayerAdded(LayerEventsArgs e) {
			try {
				if (SelectedRule != null &&
					StringComparer.InvariantCulture.Equals(SelectedRule.SourceMap?.URI, e?.Layers?.FirstOrDefault()?.Map?.URI)) {
					await SelectedRule.SourceMapChanged();
				}
			} catch (Exception ex) {
				Trace.WriteLine("--------> DataReviewer : OnTOCLayerAdded method failed. Error : " + ex.Message);
			}
		}

		private async void OnTOCLayerRemoved(LayerEventsArgs e) {
			try {
				if (SelectedRule != null &&
					StringComparer.InvariantCulture.Equals(SelectedRule.SourceMap?.URI, e?.Layers?.FirstOrDefault()?.Map?.URI)) {
					await SelectedRule.SourceMapChanged();
				}
			} catch (Exception ex) {
				Trace.WriteLine("--------> DataReviewer : OnTOCLayerRemoved method failed. Error : " + ex.Message);
			}
		}

		private void OnMapClosed(MapClosedEventArgs e) {
			// With no selected rule and a null mapUri, both sides are null and Equals returns
			// true, so the pane hides.
			string mapUri = e?.MapPane?.MapView?.Map?.URI;
			if (StringComparer.InvariantCulture.Equals(SelectedRule?.SourceMap?.URI, mapUri)) {
				Hide();
			}
		}

		/// <summary>
		/// A rule inside a composite reopens its parent composite and always refreshes. A
		/// standalone rule refreshes only when the newly active map differs from its source map.
		/// </summary>
		private async void OnMapViewChanged(ActiveMapViewChangedEventArgs e) {
			try {
				if (SelectedRule?.CompositeParent != null) {
					DataReviewerModule.OpenCompositeCheckRule(SelectedRule.CompositeParent);
					await SelectedRule.MapViewChanged();
				} else if (SelectedRule != null) {
					string currentMapURI = MapUtilities.InternalMapping?.ActiveMapView?.MapURI;
					if (!StringComparer.InvariantCulture.Equals(SelectedRule.SourceMap?.URI, currentMapURI)) {
						await SelectedRule.MapViewChanged();
					}
				}
			} catch (Exception ex) {
				Trace.WriteLine("--------> DataReviewer : OnMapViewChanged method failed. Error : " + ex.Message);
			}
		}

		/// <summary>
		/// After a draw, refreshes the selected rule when the drawn map is its source map. It then
		/// refreshes every child of a selected composite. For a rule inside a composite, it
		/// refreshes the parent and that parent's other children.
		/// </summary>
		private async void OnMapViewChanged(MapViewEventArgs e) {
			try {
				if (SelectedRule != null) {
					string currentMapURI = e?.MapView.Map.URI;
					// Zoom composite check if it's for current selected rule data view
					if (StringComparer.InvariantCulture.Equals(SelectedRule.SourceMap?.URI, currentMapURI)) {
						await SelectedRule.MapViewChanged();
					}
				}

				// zoom each data check of a selected composite check
				if ((SelectedRule as CompositeCheckViewModel) is CompositeCheckViewModel composite) {
					foreach (CompositeCheckViewModel.ValidationCheckItem checkItem in composite.DataChecks) {
						await checkItem.CompositeCheckModel.MapViewChanged();
					}
				}

				// zoom parent composite extent and all of its child data checks
				if (SelectedRule?.CompositeParent is CompositeCheckViewModel compositeParent) {
					await compositeParent.MapViewChanged();
					foreach (CompositeCheckViewModel.ValidationCheckItem check in compositeParent.DataChecks) {
						// Skips the selected rule, which the first step already covered when its
						// own source map was the one drawn.
						if (!SelectedRule.Equals(check.CompositeCheckModel)) {
							await check.CompositeCheckModel.MapViewChanged();
						}
					}
				}
			} catch (Exception ex) {
				//Log error.
				Trace.WriteLine("--------> DataReviewer : OnMapViewChanged method failed. Error : " + ex.Message);
			}
		}

		/// <summary>
		/// Hooks each newly opened project so that changes to the default geodatabase reach the
		/// selected rule; OnProjectClosed removes the same hook.
		/// </summary>
		private void OnProjectOpened(ProjectEventArgs args) {
			var project = args?.Project;
			if (project != null) {
				project.PropertyChanged += Project_OnPropertyChanged;
			}
		}

		private void OnProjectClosed(ProjectEventArgs args) {
			var project = args?.Project;
			if (project != null) {
				project.PropertyChanged -= Project_OnPropertyChanged;
			}
		}

		private void Project_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			// Only the default geodatabase path triggers this; the selected rule is asked to
			// re-evaluate its error state.
			if (e.PropertyName == "DefaultGeodatabasePath") {
				SelectedRule?.NotifyErrorChanged();
			}
		}

		public string Summary {
			get { return _summary; }
			set {
				SetProperty(ref _summary, value, nameof(Summary));
			}
		}

		public ICommand RunCommand {
			get;
		}

		/// <summary>
		/// True when nothing is selected or the selection reports no error; a HasError of null or
		/// false both count as ready. RunCommand additionally requires a selection.
		/// </summary>
		public bool IsReady {
			get {
				return SelectedRule?.HasError != true;
			}
		}

		/// <summary>
		/// The old rule is unhooked before the new one is stored, so IsReadyChanged never listens
		/// to a rule that is no longer shown. Summary is cleared on every set, even when the same
		/// rule is set again.
		/// </summary>
		public BaseCheckViewModel SelectedRule {
			get { return _selectedRule; }
			set {
				if (_selectedRule != null) {
					_selectedRule.PropertyChanged -= IsReadyChanged;
				}

				SetProperty(ref _selectedRule, value, nameof(SelectedRule));

				if (_selectedRule != null) {
					_selectedRule.PropertyChanged += IsReadyChanged;
				}

				Summary = string.Empty;
			}
		}

		public ICommand BackCommand {
			get;
		}

		/// <summary>
		/// Any property change on the selected rule re-raises IsReady so that bindings re-read it.
		/// </summary>
		private void IsReadyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			NotifyPropertyChanged(() => IsReady);
		}
	}
}
