/*
 * Edits the contour renderer of a surface layer: reference height, contour interval, index factor,
 * and the symbols for index and regular contours. InitializeAsync and Refresh read the layer's
 * renderer of type T, copy its values into the bound properties and build a two-entry patch
 * gallery from that renderer's first legend group. Property setters and the index-factor commands
 * funnel into ContourPropertyChanged, which writes the values back only after ViewModelInitialized
 * is true and _propertyModified is set. Clicking a patch opens the symbol picker, the chosen
 * symbol comes back through ISymbolApply.ApplySymbols, and LegendUpdated applies live color
 * changes. The _isGettingRenderInfo flag stops InitializeAsync and Refresh from running while one
 * of them is already loading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Util = ArcGIS.Desktop.Internal.Models.Utilities.Util;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
	/// <summary>
	/// The type argument T picks which contour renderer on the surface layer is read and updated,
	/// through SurfaceLayerSymbolizerHelper's generic lookups; every renderer found is handled
	/// through the CIMTinContourRenderer base.
	/// </summary>
	internal class SurfaceLayerContourSymbolizerViewModel<T> :
		SymbolizerViewModelBase,
		ISymbolApply
		where T : CIMTinContourRenderer
	{
		#region Private Fields

        /// <summary>
        /// Holds 10.0 only until InitializeAsync or Refresh copies the renderer's interval into
        /// ContourInterval.
        /// </summary>
        private double _contourInterval = 10.0;
		private double _referenceHeight = 0.0F;
		/// <summary>
		/// Cached parse of _indexFactorString. Null means the IndexFactor getter must parse the
		/// string again, so both setters reset it whenever the string changes.
		/// </summary>
		private int? _indexFactor = null;
		private string _indexFactorString = null;
		/// <summary>
		/// While true, the IndexFactor and IndexFactorString setters ignore every incoming value.
		/// </summary>
		private bool _indexFactorModified = false;

        /// <summary>
        /// Values offered by the index-factor drop down. Typed text is not checked against this
        /// list; the IndexFactor getter only rejects zero and non-numbers and flips negative
        /// values.
        /// </summary>
        private ObservableCollection<int> _indexFactors = new ObservableCollection<int>() { 5, 10, 15, 20, 25, 30, 35, 40, 45, 50 };
        private ObservableCollection<UniqueValueContainer> _contourValuesCollection = new ObservableCollection<UniqueValueContainer>();
        private UniqueValueContainer _selectedContourValue = null;

        /// <summary>
        /// Gates ContourPropertyChanged. The numeric setters and the IndexFactorString setter set
        /// it, and it is cleared when a write-back starts and on Dispose.
        /// </summary>
        private bool _propertyModified = false;
        /// <summary>
        /// Guard that stops InitializeAsync and Refresh from starting while either one is still
        /// loading renderer information.
        /// </summary>
        private bool _isGettingRenderInfo = false;

        /// <summary>
        /// These locks are handed to EnableCollectionSynchronization so WPF binding can read the
        /// collections while they change on another thread. LegendUpdated takes the contour lock
        /// itself before touching the gallery.
        /// </summary>
        private object _indexFactorsLock = new object();
		private object _contourValueCollectionLock = new object();

		#endregion

		#region Constructors
		public SurfaceLayerContourSymbolizerViewModel(SurfaceLayer selectedLayer)
			: base(selectedLayer, RendererTarget.Esri)
		{
			// enable synchronization for the collection
			System.Windows.Data.BindingOperations.EnableCollectionSynchronization(
				IndexFactors,
				_indexFactorsLock);

			System.Windows.Data.BindingOperations.EnableCollectionSynchronization(
				ContourValuesCollection,
				_contourValueCollectionLock);

			// Enter in the index-factor box and closing its drop down both push the edited factor
			// to the renderer. ContourPropertyChanged does not look at the sender.
			IndexFactorEnterCmd = new RelayCommand((sender) => ContourPropertyChanged(sender), () => true, true, true);
            IndexFactorDropDownClosedCmd = new RelayCommand((sender) => ContourPropertyChanged(sender), () => true, true, true);

            // The patch click is enabled only while CanClickSymbolImage holds: initialized, with a
            // layer that has a map.
            SymbolImageClickedCmd = new RelayCommand((sender) => SymbolImageClicked(sender), () => CanClickSymbolImage(), true, true);
        }

		/// <summary>
		/// The finalizer passes true, so Dispose skips the command and gallery cleanup and only
		/// resets _propertyModified before calling the base.
		/// </summary>
		~SurfaceLayerContourSymbolizerViewModel()
		{
			Dispose(true);
		}
		#endregion

		#region Public Properties

		// Note : The cim for surface layer renderers is represented in meters
		public double ReferenceHeight
		{
			get
			{
				return _referenceHeight;
			}
			set
			{
                // Sets the modified flag and then starts a write-back without awaiting it. During
                // InitializeAsync or Refresh, ViewModelInitialized is false, so the write-back
                // returns at once and the flag stays set.
                SetProperty(ref _referenceHeight, value, () => ReferenceHeight);
                _propertyModified = true;
				ContourPropertyChanged(null);
			}
		}

		public double ContourInterval
		{
			get
			{
				return _contourInterval;
			}
			set
			{
                // Follows the same pattern as ReferenceHeight: the value is stored, marked
                // modified and pushed to the renderer without awaiting, once the view model is
                // initialized.
                SetProperty(ref _contourInterval, value, () => ContourInterval);
                _propertyModified = true;
                ContourPropertyChanged(null);
			}
		}

		/// <summary>
		/// Parses _indexFactorString lazily and corrects it. "abc" or "0" become 5, "-15" becomes
		/// 15, and in both cases the text is rewritten to match. "7" stays 7 and the text is left
		/// alone. An empty string yields null.
		/// </summary>
		public int? IndexFactor
		{
			get
			{
				// validate
				if (string.IsNullOrEmpty(_indexFactorString))
					return null;

				if (_indexFactor == null)
				{
					bool isChanged = false;

					// if it's not a number, reset it to 5
					int result;
					// A failed parse and a parsed zero are both replaced with 5.
					if (!int.TryParse(_indexFactorString, out result) || result == 0)
					{
						result = 5;
						isChanged = true;
					}

                    // Restore factor value to par for mangative input
					if (result < 0)
					{
						result = -result;
						isChanged = true;
					}

					// Writes the corrected number back to the text so the box shows the value that
					// is actually used.
					if (isChanged)
						SetProperty(ref _indexFactorString, result.ToString(), () => IndexFactorString);

					_indexFactor = result;
				}

				return _indexFactor;
			}
			set
			{
				// A null int? formats as an empty string, so assigning null makes the getter
				// return null afterwards.
				var lclValue = value.ToString();
				// If the text is unchanged, nothing is raised. Unlike IndexFactorString, this
				// setter does not set _propertyModified, so assigning a renderer value here alone
				// does not mark the view model as edited.
				if ((_indexFactorModified) || (lclValue == _indexFactorString))
					return;

				// Clears the cache and raises IndexFactor before the string changes, so the next
				// read parses the new text.
				_indexFactor = null;
				NotifyPropertyChanged("IndexFactor");
				SetProperty(ref _indexFactorString, lclValue, () => IndexFactorString);
			}
		}

		public string IndexFactorString
		{
			get
			{
				return _indexFactorString;
			}
			set
			{
				// Because the this number can be overriden from the DropDown into the text box, 
                // we need to come up with a way to not set the string that was selected from the
				// drop down
				if ((_indexFactorModified) || (_indexFactorString == value))
					return;

				_indexFactor = null;
                SetProperty(ref _indexFactorString, value, () => IndexFactorString);

                _propertyModified = true;
			}
		}

        public ObservableCollection<UniqueValueContainer> ContourValuesCollection
        {
            get
            {
                return _contourValuesCollection;
            }
            set
            {
                SetProperty(ref _contourValuesCollection, value, () => ContourValuesCollection);
            }
        }

        public UniqueValueContainer SelectedContourValue
        {
            get { return _selectedContourValue; }
            // Keeps the containers' IsSelected flags in step with the selection: the previous
            // container is cleared before the new one is stored and flagged.
            set
            {
                if (_selectedContourValue != null)
                    _selectedContourValue.IsSelected = false;

                SetProperty(ref _selectedContourValue, value, () => SelectedContourValue);

                if (_selectedContourValue != null)
                    _selectedContourValue.IsSelected = true;
            }
        }

        /// <summary>
        /// The collection is synchronized in the constructor; a collection assigned through this
        /// setter is not registered with EnableCollectionSynchronization.
        /// </summary>
        public ObservableCollection<int> IndexFactors
        {
            get
            {
                return _indexFactors;
            }

            set
            {
                SetProperty(ref _indexFactors, value, () => IndexFactors);
            }
        }

        public RelayCommand IndexFactorEnterCmd { get; private set; }

        public RelayCommand IndexFactorDropDownClosedCmd { get; private set; }

        public RelayCommand SymbolImageClickedCmd { get; private set; }

        #endregion Public Properties

		#region Private/Internal Methods
		/// <summary>
		/// Pushes ReferenceHeight, ContourInterval and IndexFactor into a freshly fetched renderer
		/// of type T, then calls UpdateRenderer at that renderer's index. It returns without
		/// touching the renderer before initialization or when nothing is marked modified. If the
		/// index-factor text is empty, IndexFactor is null, .Value throws, and the catch shows the
		/// error state.
		/// </summary>
		internal async Task ContourPropertyChanged(object sender)
		{
			try
			{
                if (ViewModelInitialized == false)
                {
                    await Task.FromResult(0);
                    return;
                }

                if (_propertyModified == false)
                {
                    await Task.FromResult(0);
                    return;
                }

                // Clears any earlier error and shows the loading message; the finally block hides
                // it on every exit path.
                this.DockPaneErrorState = false;
                this.ShowLoadingMessage = true;

                SurfaceLayer selectedSurfaceLayer = SelectedLayer as SurfaceLayer;
                if (selectedSurfaceLayer == null)
                    throw new Exception("ContourPropertyChanged : SelectedLayer is not a surface layer");

                // The renderer is fetched again on each call instead of being cached, and its
                // position in the layer's renderer list is kept for the UpdateRenderer call.
                var result = await SurfaceLayerSymbolizerHelper.GetFirstRendererAndIndexOfType<T>(selectedSurfaceLayer);
                var contourRenderer = (CIMTinContourRenderer)result.renderer;
                var rendererIndex = result.index;

                if (contourRenderer == null)
                    throw new Exception("ContourPropertyChanged : Contour symbolizer is null");

                // The flag is cleared before the update is awaited, so a failed update is not
                // retried with the same values; another edit has to set it again.
                _propertyModified = false;

                contourRenderer.ReferenceContourHeight = ReferenceHeight;
                contourRenderer.ContourInterval = ContourInterval;
				contourRenderer.IndexContourFactor = this.IndexFactor.Value;

				await selectedSurfaceLayer.UpdateRenderer(rendererIndex, contourRenderer);

				this.ShowLoadingMessage = false;
			}
			catch (Exception e)
			{
				// Failures are only traced. The dock pane then shows the RendererOperationFailed
				// message through DockPaneErrorState and DockPaneErrorInfo.
				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(e.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");

				this.DockPaneErrorState = true;
				this.DockPaneErrorInfo = Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes.RendererOperationFailed;
			}
			finally
			{
				this.ShowLoadingMessage = false;
			}
		}

        /// <summary>
        /// Selects the clicked gallery patch, looks up the matching symbol in the renderer,
        /// serializes it and opens the symbol picker with it. The symbol the user picks comes back
        /// through ISymbolApply.ApplySymbols, which reads SelectedContourValue, so the selection
        /// must be set first.
        /// </summary>
        internal async Task SymbolImageClicked(object sender)
        {
            try
            {
                UniqueValueContainer clickedContainer = sender as UniqueValueContainer;
                // A sender that is not a UniqueValueContainer, or a view model that cannot accept
                // clicks yet, ends the call silently.
                if (clickedContainer == null || CanClickSymbolImage() == false)
                {
					await Task.FromResult(0);
					return;
                }

                clickedContainer.IsSelected = true;
                this.SelectedContourValue = clickedContainer;

                SurfaceLayer selectedSurfaceLayer = SelectedLayer as SurfaceLayer;
                if (selectedSurfaceLayer == null)
                    throw new Exception("SymbolImageClicked : SelectedLayer is not a surface layer");

                CIMTinContourRenderer contourRenderer = (CIMTinContourRenderer)(await SurfaceLayerSymbolizerHelper.GetFirstRendererOfType<T>(selectedSurfaceLayer));
                if (contourRenderer == null)
                    throw new Exception("SymbolImageClicked : Contour symbolizer is null");

                var symbologyDockPaneVM = SurfaceLayerRendererUtils.GetLayerSymbologyContentProvider(this.SelectedLayer);
                if (symbologyDockPaneVM == null)
                    throw new Exception("SymbolImageClicked : Cannot find symbology dock pane");

                // The first field value of each container holds the contour-type label that
                // InitializeAsync or Refresh assigned, either ContourTypeIndex or
                // ContourTypeRegular. The comparison below ignores case.
                string contourType = this.SelectedContourValue.Value[0].Values[0];
                CIMSymbolReference symbolRef;

                if (String.Compare(contourType, Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes.ContourTypeIndex, true) == 0)
                {
                    symbolRef = contourRenderer.IndexContourSymbol;
                }
                else if(String.Compare(contourType, Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes.ContourTypeRegular, true) == 0)
                {
                    symbolRef = contourRenderer.ContourSymbol;
                }
                else
                {
                    throw new Exception("SymbolImageClicked : Contour type is invalid");
                }

                string symbolXml = await Util.SerializeCIMObjectAsync(symbolRef);
                if (String.IsNullOrEmpty(symbolXml))
                    throw new Exception("SymbolImageClicked : Serializing symbol failed");

                List<string> symbolsXML = new List<string>();
                symbolsXML.Add(symbolXml);

                StyleItemType styleItemType = SymbolizerUtils.GetStyleItemTypeFromSymbol(symbolRef);
                // If no style item type can be derived from the symbol, the picker is not opened
                // and no error is shown.
                if(styleItemType == default(StyleItemType))
				{
					await Task.FromResult(0);
					return;
				}

                // Hands the picker this view model, the style item type, the map's default viewing
                // mode and a list holding the one serialized symbol.
                await symbologyDockPaneVM.ShowSymbolPickerPage(this, 
																styleItemType, 
																this.SelectedLayer.Map.DefaultViewingMode, 
																symbolsXML);
            }
            catch (Exception e)
            {
				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(e.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");

				this.DockPaneErrorState = true;
				this.DockPaneErrorInfo = Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes.RendererOperationFailed;
			}

        }
        #endregion

        #region Base Class Overrides

        /// <summary>
        /// Called to Dispose of object resources.
        /// </summary>
        ///<param name="garbageCollector">
        /// If <c>false</c>, indicates that the Dispose call was made explicitly; the commands and the contour values are released too.<para/>
        /// If <c>true</c>, indicates that the Dispose method was called by the finalizer.
        ///</param>
        public override void Dispose(bool garbageCollector)
        {
            // A view model that is already disposed is not disposed again.
            if (Disposed)
                return;

			// Only explicit disposal detaches and drops the three commands and empties the
			// selection and the gallery; after this the command properties are null.
			if (!garbageCollector)
			{
				IndexFactorEnterCmd.Disconnect();
				IndexFactorEnterCmd = null;
				IndexFactorDropDownClosedCmd.Disconnect();
				IndexFactorDropDownClosedCmd = null;
				SymbolImageClickedCmd.Disconnect();
				SymbolImageClickedCmd = null;

				this.SelectedContourValue = null;
				this.ContourValuesCollection.Clear();
			}

			_propertyModified = false;
            base.Dispose(garbageCollector);
        }

        /// <summary>
        /// Performs any initialization for the ViewModel.<para/>
        /// Consumers should call this Initialize method in the derived FeatureLayerViewModel's own Initialize method
        /// to ensure that the <see cref="SymbolizerViewModelBase.SelectedLayer">SelectedLayer</see> 
        /// is initialized before calling their other Symbolizer methods.
        /// </summary>
        public override async Task InitializeAsync(string identifier = null)
        {
            // Loads the renderer of type T, copies its settings into the properties and builds the
            // two-entry gallery. It returns early when already initialized or while another load
            // is running. ViewModelInitialized becomes true only after every step, including
            // base.InitializeAsync, has succeeded.
            try
            {
                if(this.ViewModelInitialized)
					return;

				if (_isGettingRenderInfo)
					return;

				_isGettingRenderInfo = true;

                this.ShowLoadingMessage = true;
                this.DockPaneErrorState = false;
                this.DockPaneErrorInfo = String.Empty;

                // The gallery is emptied before the layer checks, so a failed load leaves it
                // empty.
                this.SelectedContourValue = null;
                ContourValuesCollection.Clear();

                if (SelectedLayer == null)
                    throw new Exception("ContourSymbolizerViewModel Initialize failed : SelectedLayer is null");

                SurfaceLayer selectedSurfaceLayer = SelectedLayer as SurfaceLayer;
                if (selectedSurfaceLayer == null)
                    throw new Exception("ContourSymbolizerViewModel Initialize failed : SelectedLayer is not a surface layer");

                int rendererIndex = 0;
                // The helper returns the renderer of type T and reports its position among the
                // layer's renderers through rendererIndex, which is then used to find the legend
                // group.
                CIMTinContourRenderer contourRenderer = (CIMTinContourRenderer)SurfaceLayerSymbolizerHelper.QueryTinRendererFromType<T>
                    (await selectedSurfaceLayer.GetRenderersAsync(),out rendererIndex);
                if (contourRenderer == null)
                    throw new Exception("ContourSymbolizerViewModel Initialize failed : Contour symbolizer is null");

                // ViewModelInitialized is still false here, so these setters update the bound
                // values without writing back to the renderer.
                ReferenceHeight = contourRenderer.ReferenceContourHeight;
                ContourInterval = contourRenderer.ContourInterval;
                IndexFactor = contourRenderer.IndexContourFactor;

                // The renderer's first legend group provides the gallery's labels, descriptions,
                // heading and patches.
                int legendGroupIndexToUse = await SurfaceLayerUtils.GetRendererFirstLegendGroupIndex(selectedSurfaceLayer, rendererIndex);
                LegendGroup legendGroup = SelectedLayer.LegendGroups[legendGroupIndexToUse];
                
                ColorManagementSettings colorSettings = Utilities.GetColorManagementSettingsFromActiveView();

                // Two fixed field-value entries are built, index first and regular second. Legend
                // classes are paired with them by position, so class 0 is tagged as index contours
                // and class 1 as regular. LegendUpdated and ApplySymbols rely on this same order.
                ObservableCollection<ObservableCollection<FieldValues>> legendValues = new ObservableCollection<ObservableCollection<FieldValues>>();
                {
                    ObservableCollection<FieldValues> indexContourValue = new ObservableCollection<FieldValues>();
                    FieldValues indexContourFieldValues = new FieldValues(new ObservableCollection<string> { Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes.ContourTypeIndex });
                    indexContourValue.Add(indexContourFieldValues);
                    legendValues.Add(indexContourValue);

                    ObservableCollection<FieldValues> contourValue = new ObservableCollection<FieldValues>();
                    FieldValues contourFieldValues = new FieldValues(new ObservableCollection<string> { Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes.ContourTypeRegular });
                    contourValue.Add(contourFieldValues);
                    legendValues.Add(contourValue);
                }

				int index = 0;
				foreach (LegendClass legendClass in legendGroup.LegendClasses)
				{
					UniqueValueContainer container = new UniqueValueContainer(label: legendClass.Label,
																			description: legendClass.Description,
																			fieldValues: legendValues[index++],
																			displayValue: legendGroup.Heading,
																			count: 0,
																			symbolImage: legendClass.QueryLegendPatchForColorSettings(colorSettings), null, false);

					this.ContourValuesCollection.Add(container);
				}

                // The base initialization runs before the flag is set, so a failure there leaves
                // the view model uninitialized and shows RendererOpenFailed.
                await base.InitializeAsync();
                this.ViewModelInitialized = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("--- Symbology dock pane : begin ---");
                Trace.WriteLine(e.Message);
                Trace.WriteLine("--- Symbology dock pane : end ---");

                this.DockPaneErrorState = true;
                this.DockPaneErrorInfo = Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes.RendererOpenFailed;
            }
            finally
            {
                this.ShowLoadingMessage = false;
			}

			// The guard is reset after the catch, so a failed load does not block a later
			// InitializeAsync or Refresh.
			_isGettingRenderInfo = false;
		}

        /// <summary>
        /// Performs ass necessary to refresh the ViewModel upon a threaded operation refresh, like an Undo/Redo For example
        /// <paramref name="background">
        /// If <c>true</c>, indicates that the change event didn't occur on the main UI thread.
        /// </paramref>
        /// </summary>
        public override async Task Refresh(bool background = false)
        {
            // Reloads the renderer values and rebuilds the gallery after changes made elsewhere,
            // such as undo or redo. Unlike InitializeAsync, it runs even when already initialized
            // and does not call the base. Its errors are only traced, without setting the
            // dock-pane error state.
            try
            {
				if (_isGettingRenderInfo)
					return;

				_isGettingRenderInfo = true;

                this.ShowLoadingMessage = true;
                this.DockPaneErrorState = false;
                this.DockPaneErrorInfo = String.Empty;

                SurfaceLayer selectedSurfaceLayer = SelectedLayer as SurfaceLayer;
                if (selectedSurfaceLayer == null)
                    throw new Exception("ContourSymbolizerViewModel Refresh failed : SelectedLayer is not a surface layer");

                int rendererIndex = 0;
                CIMTinContourRenderer contourRenderer = (CIMTinContourRenderer)SurfaceLayerSymbolizerHelper.QueryTinRendererFromType<T>
                    (await selectedSurfaceLayer.GetRenderersAsync(), out rendererIndex);
                if (contourRenderer == null)
                    throw new Exception("ContourSymbolizerViewModel Refresh: CIMTinUniqueValueRenderer is null");

                // Clears the selection and gallery only after a renderer has been found, so a
                // failed lookup keeps the current gallery on screen.
                this.SelectedContourValue = null;
                ContourValuesCollection.Clear();
               
                // Dropping the flag before the setters run makes ContourPropertyChanged return
                // early, so reloaded values are not written straight back to the renderer.
                this.ViewModelInitialized = false;
                this.ReferenceHeight = contourRenderer.ReferenceContourHeight;
                this.ContourInterval = contourRenderer.ContourInterval;

                this.IndexFactor = contourRenderer.IndexContourFactor;

                ColorManagementSettings colorSettings = Utilities.GetColorManagementSettingsFromActiveView();

                // Gallery rebuilding matches InitializeAsync: class 0 becomes the index entry and
                // class 1 the regular entry.
                int legendGroupIndexToUse = await SurfaceLayerUtils.GetRendererFirstLegendGroupIndex(selectedSurfaceLayer, rendererIndex);
                LegendGroup legendGroup = SelectedLayer.LegendGroups[legendGroupIndexToUse];

                ObservableCollection<ObservableCollection<FieldValues>> legendValues = new ObservableCollection<ObservableCollection<FieldValues>>();
                {
                    ObservableCollection<FieldValues> indexContourValue = new ObservableCollection<FieldValues>();
                    FieldValues indexContourFieldValues = new FieldValues(new ObservableCollection<string> { Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes.ContourTypeIndex });
                    indexContourValue.Add(indexContourFieldValues);
                    legendValues.Add(indexContourValue);

                    ObservableCollection<FieldValues> contourValue = new ObservableCollection<FieldValues>();
                    FieldValues contourFieldValues = new FieldValues(new ObservableCollection<string> { Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes.ContourTypeRegular });
                    contourValue.Add(contourFieldValues);
                    legendValues.Add(contourValue);
                }

                int index = 0;
				foreach (LegendClass legendClass in legendGroup.LegendClasses)
				{
					UniqueValueContainer container = new UniqueValueContainer(label: legendClass.Label,
																				description: legendClass.Description,
																				fieldValues: legendValues[index++],
																				displayValue: legendGroup.Heading,
																				count: 0,
																				symbolImage: legendClass.QueryLegendPatchForColorSettings(colorSettings), null, false);

					this.ContourValuesCollection.Add(container);
				}
				// The flag is set again only when the whole rebuild succeeds; after a failure,
				// ContourPropertyChanged and patch clicks stay disabled until a reload succeeds.
				this.ViewModelInitialized = true;
			}
			catch (Exception e)
			{
				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(e.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");
			}
			finally
			{
				this.ShowLoadingMessage = false;
			}

			// Reset after the catch, as in InitializeAsync, so a failed refresh does not block the
			// next one.
			_isGettingRenderInfo = false;
		}

		/// <summary>
		/// Shows the symbol picker for the given legend class of the surface layer.
		/// </summary>
		public override Task ShowSymbolPickerAsync(LegendClass selectedLegendClass, int symbolIndex = -1)
        {
            // Delegates to the shared surface-layer helper; symbolIndex is not passed on.
            return SurfaceLayerSymbolizerHelper.ShowSymbolPickerForSurfaceLayerAsync(this, selectedLegendClass);
        }

		/// <summary>
		/// Does any necessary operations after an unique value is updated
		/// </summary>
		public async override Task LegendUpdated(LegendClass updatedLegendClass,
												 bool background)
		{
			// LegendUpdated is called to do symbology live update when the user selects a patch and changes the color using Symbol ribbon
			// The operations done here must be fast and lightweight because this method will be called every time the user picks up a color

			try
			{
				if (updatedLegendClass == null)
					return;

				// ClassIndex is used directly as a position in the gallery. This works because the
				// gallery is built in legend-class order.
				int legendClassIndex = updatedLegendClass.ClassIndex;

				ColorManagementSettings colorSettings = Utilities.GetColorManagementSettingsFromActiveView();

				// Update the UI - contour value patch gallery
				lock (_contourValueCollectionLock)
				{
					UniqueValueContainer changedContainer = ContourValuesCollection[legendClassIndex];
					if (changedContainer == null)
						return;

					if (SelectedContourValue != null)
						SelectedContourValue.IsSelected = false;

					// Only the patch image and the selection change here; labels and field values
					// are left as they are.
					changedContainer.SymbolImage = updatedLegendClass.QueryLegendPatchForColorSettings(colorSettings);
					changedContainer.IsSelected = true;
					this.SelectedContourValue = changedContainer;
				}

				SurfaceLayer selectedSurfaceLayer = SelectedLayer as SurfaceLayer;
				if (selectedSurfaceLayer == null)
					throw new Exception("LegendUpdated : SelectedLayer is not a surface layer");

				// Walks the layer's renderers until one whose first legend group index equals the
				// class's GroupIndex. For example, with renderers whose first groups are 0 and 1
				// and a class in group 1, the loop stops at index 1.
				var renderers = ((IInternalSurfaceLayer)selectedSurfaceLayer).Renderers;
				var rendererCount = renderers.Count;
				int rendererIndex = 0;
				while (rendererIndex < rendererCount)
				{
					int groupIndex = await SurfaceLayerUtils.GetRendererFirstLegendGroupIndex(selectedSurfaceLayer, rendererIndex);

					if (groupIndex == updatedLegendClass.GroupIndex)
						break;

					rendererIndex++;
				}

				// The loop ran past the last renderer, so no renderer owns this legend group; the
				// error is traced and the color is not applied.
				if (rendererIndex >= rendererCount)
					throw new Exception("LegendUpdated : Surface renderer index out of range!");

				CIMTinContourRenderer contourRenderer = renderers[rendererIndex] as CIMTinContourRenderer;

				if (contourRenderer == null)
					throw new Exception("LegendUpdated : Contour symbolizer is null");

				// Take care of alpha associated with color sceheme selection
				// Colors retrieved from Symbol is not the displayed colors
				CIMColor symbolColor = await Util.DeserializeCIMObjectAsync<CIMColor>(updatedLegendClass.ColorXML);

				// Update the layer symbol color
				if (legendClassIndex == 0)
				{
					SymbolUtil.ApplySymbolColor(contourRenderer.IndexContourSymbol.Symbol, false, symbolColor);
				}
				else if (legendClassIndex == 1)
				{
					SymbolUtil.ApplySymbolColor(contourRenderer.ContourSymbol.Symbol, false, symbolColor);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(e.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");
			}
		}

		/// <summary>
		/// Contains references to all retrieved and applied symbols.
		/// </summary>
		/// <value><para>A collection of IRendererItemSymbolApply objects.</para></value>
		async Task ISymbolApply.ApplySymbols(List<string> symbolsXml)
        {
            // Applies the one symbol returned by the picker. Before initialization it updates the
            // layer symbol for _selectedLegendClass directly and returns. Once initialized it
            // swaps the symbol of the selected gallery entry in the renderer, redraws that patch
            // and passes the old and new symbol XML to UpdateRendererInternal.
            try
            {
                // Exactly one symbol is expected, because SymbolImageClicked opens the picker with
                // a single symbol.
                if (symbolsXml == null || symbolsXml.Count != 1)
                    throw new Exception("ApplySymbols : Bad symbol count");

                SurfaceLayer selectedSurfaceLayer = SelectedLayer as SurfaceLayer;
                if (selectedSurfaceLayer == null)
                    throw new Exception("ApplySymbol : SelectedLayer is not a surface layer");

                var result = await SurfaceLayerSymbolizerHelper.GetFirstRendererAndIndexOfType<T>(selectedSurfaceLayer);
                var contourRenderer = result.renderer;
                var rendererIndex = result.index;

                if (contourRenderer == null)
                    throw new Exception("ApplySymbol : Contour symbolizer is null");

                // The finally block hides the loading message again, also when the uninitialized
                // path returns early.
                this.ShowLoadingMessage = true;

                // First time opening the dockapne
                if (this.ViewModelInitialized == false)
                {
                    if (_selectedLegendClass == null)
                        throw new Exception("ShowSymbolPickerAsync : legend class is null");

                    // Get symbologyDockPaneVM
                    var symbologyDockPaneVM = SurfaceLayerRendererUtils.GetLayerSymbologyContentProvider(this.SelectedLayer);
                    // With a symbology dock pane, and outside test mode, the existing symbol is
                    // looked up and the change runs as a dock-pane operation. Otherwise the
                    // surface layer symbol is updated directly through Analyst3DModule.
                    if (symbologyDockPaneVM != null && FrameworkApplication.TestMode == false)
                    {
                        var existingSymbol = await Analyst3DModule.MappingInternal.QueryLayerSymbolAsync(Project.Current.GetID(),
                                                                                                         this.SelectedLayer.Map.URI,
                                                                                                         this.SelectedLayer.URI,
                                                                                                         groupIndex: _selectedLegendClass.GroupIndex,
                                                                                                         classIndex: _selectedLegendClass.ClassIndex,
                                                                                                         symbolIndex: -1,
                                                                                                         renderTarget: RendererTarget.Esri,
                                                                                                         progressor: Progressor.None);

                        var operation = new SurfaceLayerSymbolizerUpdateTOCSymbolOperation(this.SelectedLayer as SurfaceLayer, symbolsXml[0], existingSymbol, _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex);
                        await symbologyDockPaneVM.DoOperation(operation);
                    }
                    else
                    {
                        await Analyst3DModule.InternalUpdateSurfaceLayerSymbol(Project.Current.GetID(),
                                                                               this.SelectedLayer.Map.URI,
                                                                               this.SelectedLayer.URI,
                                                                               groupIndex: _selectedLegendClass.GroupIndex,
                                                                               classIndex: _selectedLegendClass.ClassIndex,
                                                                               symbolXml: symbolsXml[0],
                                                                               progressor: Progressor.None);
                    }

                    return;
                }

                // Deserialize cim object from CIMSymboleferenceXML 
                CIMSymbolReference selectedSymbol = await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolsXml[0]);
                if (selectedSymbol == null)
                    throw new Exception("ApplySymbol : DeserializeXMLEx failed");

                ColorManagementSettings colorMgmtSettings = Utilities.GetColorManagementSettingsFromActiveView();

                // SelectedContourValue was set by SymbolImageClicked before the picker opened, and
                // its contour-type label chooses which renderer symbol is replaced.
                string contourType = this.SelectedContourValue.Value[0].Values[0];
                CIMSymbolReference oldSymbol;

                if (String.Compare(contourType, Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes.ContourTypeIndex, true) == 0)
                {
                    oldSymbol = contourRenderer.IndexContourSymbol;
                    contourRenderer.IndexContourSymbol = selectedSymbol;
                }
                else if (String.Compare(contourType, Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes.ContourTypeRegular, true) == 0)
                {
                    oldSymbol = contourRenderer.ContourSymbol;
                    contourRenderer.ContourSymbol = selectedSymbol;
                }
                else
                {
                    throw new Exception("SymbolImageClicked : Contour type is invalid");
                }

                // oldSymbol still refers to the symbol that was replaced, so it is serialized and
                // passed to UpdateRendererInternal together with the new one.
                string symbolXml = await Util.SerializeCIMObjectAsync(oldSymbol);
                if (String.IsNullOrEmpty(symbolXml))
                    throw new Exception("SymbolImageClicked : Serializing symbol failed");

                List<string> _oldSymbolsXML = new List<string>();
                _oldSymbolsXML.Add(symbolXml);

                (int swatchWidth, int swatchHeight) patchSize =
                    await Analyst3DModule.MappingInternal.QuerySymbolPatchSizeAsync(symbolsXml[0],
                                                                                scaleToMapScale: false,
                                                                                progressor: Progressor.None);
                int width = patchSize.swatchWidth;
                int height = patchSize.swatchHeight;

                // Surface layer rasters don't have a mask, we can leverage MapSymbolizer.GenerateSymbolPreview
                // here to generate the legend patch, this function will try to keep the core object alive
                // in appropriate cases, and avoids round trips from managed code to core object for extracting
                // symbol information later. Contents from the output handle should not be edited or deleted,
                // will be managed by core side
                int patchHandle = await ((IInternalMap)Analyst3DModule.MappingInternal.ActiveMapView.Map).MapSymbolizer.GenerateSymbolPreviewAsync(symbolsXml[0],
                                                                                                    height: height,
                                                                                                    width: width,
                                                                                                    colorSettings: colorMgmtSettings);

                // update the selected patch
                this.SelectedContourValue.SymbolImage = BitmapUtil.CreateBitmapFromPatchHandle(patchHandle, scalePatch: false, convertARGBtoPARGB: true, clampToMainDisplayDPI: true);

                this.ShowLoadingMessage = true;

                // uodate renderer and TOC
                await ((SurfaceLayer)selectedSurfaceLayer).UpdateRendererInternal(rendererIndex, contourRenderer, _oldSymbolsXML, symbolsXml);
            }
            catch (Exception e)
            {
                Trace.WriteLine("--- Symbology dock pane : begin ---");
                Trace.WriteLine(e.Message);
                Trace.WriteLine("--- Symbology dock pane : end ---");

                this.DockPaneErrorState = true;
                this.DockPaneErrorInfo = Internal.Analyst3D.LocalResources.SurfaceLayerRendererRes.RendererOperationFailed;
            }
            finally
            {
                this.ShowLoadingMessage = false;
            }
        }

        internal bool CanClickSymbolImage()
		{
            // Patch clicks need a loaded view model and a selected layer that belongs to a map,
            // because SymbolImageClicked reads the layer's Map.DefaultViewingMode.
            return ViewModelInitialized && SelectedLayer != null && SelectedLayer.Map != null;
        }

        #endregion
    }
}
