/*
 * View model for a dialog that adds a 3D tiles or elevation tiles layer from a path or URL the
 * user types or browses to. Each change of input runs ValidateInput, whether it comes through the
 * InputFile setter, InitializeAsync or the browse command. ValidateInput asks the map authoring
 * service, on the QueuedTask thread, for data source errors and sets CanAddTiles3DLayer, Errors
 * and ErrorsVisibility from the answer. The OK command is gated by CanAddTiles3DLayer and only
 * sets DialogResult to true. The chosen path and LayerType are not acted on here. Explicit
 * disposal disconnects the three relay commands once.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Tiles3D
{
    internal class AddTiles3DLayerViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Guards Dispose so the teardown runs at most once.
        /// </summary>
        private bool disposed = false;

        private string _inputFile = string.Empty;
        private bool? _dialogResult;
        private Tiles3DLayerType _layerType;
        private bool _isBusy;
        private bool _canAddTiles3DLayer;
        private string _errors;
        private ReadOnlyCollection<Tiles3DLayerType> _layerTypes =
          new ReadOnlyCollection<Tiles3DLayerType>(new[] { Tiles3DLayerType.ElevationTiles, Tiles3DLayerType.Tiles3D });
        private Visibility _errorsVisibility = Visibility.Collapsed;
        private RelayCommand _selectInputDataSourceCommand;
        private RelayCommand _okCommand;
        private RelayCommand _learnMoreCommand;
        private string _error = "";

        internal AddTiles3DLayerViewModel()
        {
            _selectInputDataSourceCommand = new RelayCommand(() => SelectInputDataSource(), true);

            // The OK command's can-execute reads CanAddTiles3DLayer, so OK stays disabled until a
            // validation finds no errors.
            _okCommand = new RelayCommand(() => AddTiles3DLayer(),
              () => CanAddTiles3DLayer, true, true);

            _learnMoreCommand = new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120004263"), true);
        }

        ~AddTiles3DLayerViewModel()
        {
            // The finalizer passes true, which skips disconnecting the commands, so a finalizer
            // run only sets the disposed flag.
            Dispose(true);
        }

        void IDisposable.Dispose()
        {
            // Explicit disposal passes false, which is the path that disconnects the commands.
            Dispose(false);
        }

        public void Dispose(bool garbageCollection)
        {
            if (disposed) return;

            if (!garbageCollection)
            {
                _selectInputDataSourceCommand.Disconnect();
                _okCommand.Disconnect();
                _learnMoreCommand.Disconnect();
            }

            disposed = true;
        }

        #region Commands
        public ICommand SelectInputDataSourceCommand
        {
            get { return _selectInputDataSourceCommand; }
        }

        public ICommand OKCommand
        {
            get { return _okCommand; }
        }

        public ICommand LearnMoreCmd
        {
            get { return _learnMoreCommand; }
        }

        #endregion

        #region Properties

        public bool? DialogResult
        {
            get { return _dialogResult; }
            private set
            {
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }

        public string InputFile
        {
            get { return _inputFile; }
            set
            {

                if (value != null)
                {
                    // having " in the name will cause the dataset creation to fail
                    value = value.Replace("\"", "");
                }

                // Validation starts only when the stored value actually changed. It runs without
                // being awaited, so the setter returns before the check finishes.
                if (SetProperty(ref _inputFile, value, () => InputFile))
                {
                    Util.NonAwaitCall(async () => await ValidateInput(_inputFile), nameof(InputFile));
                }
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            private set
            {
                SetProperty(ref _isBusy, value, () => IsBusy);
            }
        }

        public bool CanAddTiles3DLayer
        {
            get { return _canAddTiles3DLayer; }
            private set
            {
                SetProperty(ref _canAddTiles3DLayer, value, () => CanAddTiles3DLayer);
            }
        }

        public Visibility ErrorsVisibility
        {
            get { return _errorsVisibility; }
            private set
            {
                SetProperty(ref _errorsVisibility, value, () => ErrorsVisibility);
            }
        }

        public string Errors
        {
            get { return _errors; }
            private set
            {
                SetProperty(ref _errors, value, () => Errors);
            }
        }

        /// <summary>
        /// Gets a list of layer types
        /// </summary>
        public ReadOnlyCollection<Tiles3DLayerType> LayerTypes => _layerTypes;

        /// <summary>
        /// Gets or sets the layer type to create
        /// </summary>
        public Tiles3DLayerType LayerType
        {
            get { return _layerType; }
            set
            {
                SetProperty(ref _layerType, value, () => LayerType);
            }
        }

        #endregion

        public Task InitializeAsync(string path)
        {
            // Writes the field directly, so quote stripping and the setter's validation are
            // skipped. It returns the validation task so the caller can await the first check.
            _inputFile = path;

            return ValidateInput(path);
        }

        public void AddTiles3DLayer()
        {
            // Covers direct calls made while validation has not succeeded.
            if (!CanAddTiles3DLayer)
            {
                return;
            }

            DialogResult = true;
        }

        #region Private methods

        private async Task ValidateInput(string file)
        {
            try
            {
                IsBusy = true;
                NotifyPropertyChanged(() => IsBusy);
                Errors = null;
                // Hidden keeps the layout space of the error area during validation. Afterwards it
                // becomes Collapsed or Visible.
                ErrorsVisibility = Visibility.Hidden;
                if (string.IsNullOrEmpty(file))
                {
                    // For empty input, CanAddTiles3DLayer keeps its previous value, and the
                    // finally block still clears IsBusy.
                    return;
                }
                string errors = null;
                // The data source check runs on the QueuedTask thread. Its failures are traced
                // and their message is kept as the error text.
                await QueuedTask.Run(() =>
                {
                    try
                    {
                        errors = MappingModule.Current.MapAuthoringService.GetTiles3DLayerDataSourceErrors(file);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                        errors = ex.Message;
                    }
                });

                // No error text means valid. A null or empty answer enables OK, while any message
                // disables it and makes the error area visible.
                CanAddTiles3DLayer = string.IsNullOrEmpty(errors);
                Errors = errors;
                ErrorsVisibility = string.IsNullOrEmpty(Errors) ? Visibility.Collapsed : Visibility.Visible;
            }
            catch (Exception ex)
            {
                // Exceptions outside the service call are only traced, and any state set before
                // the failure stays.
                Trace.WriteLine(@"--- IsDataSourceValidForTiles3DLayer : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine($"Failed to validate {file} as data source for 3D Tiles layer.");
                Trace.WriteLine(@"--- IsDataSourceValidForTiles3DLayer : end ---");
            }
            finally
            {
                // Runs on every exit path, including the early return for empty input, so the busy
                // indicator is cleared.
                IsBusy = false;
                NotifyPropertyChanged(() => IsBusy);
            }
        }

        private void SelectInputDataSource()
        {
            BrowseEnvironment browseEnv = new BrowseEnvironment("esri_browseDialogFilters_composite_add3DTilesLayer");
            browseEnv.SaveLocation = true;

            // A null or false dialog result both mean cancel and leave the input unchanged.
            bool? ok = BrowseDialog.ShowDialog(browseEnv);
            if (!ok.HasValue || !(bool)ok)
            {
                return;
            }

            // Assigns the field rather than InputFile, so the setter's quote stripping and
            // validation are skipped. The notification and validation call below take their place.
            _inputFile = browseEnv.SelectedItems.FirstOrDefault().Path;

            NotifyPropertyChanged(() => InputFile);

            Util.NonAwaitCall(async () => await ValidateInput(_inputFile), nameof(SelectInputDataSource));
        }

        #endregion

        public string Error { get { return _error; } }
    }
}
