/*
 * Base models for quick-launch bar entries. QLButtonModel copies the label, tooltips, image and
 * label visibility from a definition and keeps the pane view model for derived commands and
 * enabling checks. QLToggleModel adds an IsChecked binding, which derived buttons build with
 * CreateBinding. When no source is given, that binding uses the view model.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal abstract class QLButtonModel : PropertyChangedBase
    {
        /// <summary>
        /// The pane view model that derived classes use for their commands and CanExecute rules.
        /// </summary>
        protected readonly VideoPaneViewModel _vm;
      
		#region Properties

        public string Label { get; protected set; }
        public string ToolTipHeader { get; protected set; }
        public string ToolTipDescription { get; protected set; }
        public ImageSource ImageSource { get; protected set; }
        public Visibility LabelVisibility { get; protected set; } = Visibility.Collapsed;
        public RelayCommand ClickCmd { get; protected set; }

        #endregion Properties

        #region Constructors

        public QLButtonModel(VideoPaneViewModel vm, QLButtonDefinition definition)
        {
            _vm = vm;
            Label = definition.Label;
            ToolTipHeader = definition.ToolTipHeader;
            ToolTipDescription = definition.ToolTipDescription;
            ImageSource = definition.ImageSource;
            LabelVisibility = definition.LabelVisibility;
        }

        // destructor
        ~QLButtonModel()
        {
            // Disconnects the command when the model is finalized. The null check covers derived
            // classes that never assign ClickCmd.
            ClickCmd?.Disconnect();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Default enabling rule: the video must be a Video whose type is not Invalid and which has
        /// metadata. A null video fails the type test and gives false.
        /// </summary>
        protected virtual bool CanExecute() => _vm.Video is Video video && video.VideoType != VideoType.Invalid && video.HasMetadata;

        #endregion Methods
    } //QLButtonModel


    internal abstract class QLToggleModel : QLButtonModel
    {
        #region Properties

        /// <summary>
        /// Holds a Binding, not a value, so the checked state lives on the binding's source.
        /// </summary>
        public System.Windows.Data.Binding IsChecked { get; protected set; }

        #endregion Properties

        #region Constructors

        public QLToggleModel(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition) { }

        #endregion Constructors

        #region Methods

        protected System.Windows.Data.Binding CreateBinding(string path, System.Windows.Data.BindingMode mode, object source = null)
        {
            // A null source falls back to the view model. For example,
            // CreateBinding("IsRecordVideoEnabled", TwoWay) binds to _vm.IsRecordVideoEnabled.
            return new System.Windows.Data.Binding(path) { Mode = mode, Source = source ?? _vm };
        }

        #endregion Methods
    } //QLToggleModel
}
