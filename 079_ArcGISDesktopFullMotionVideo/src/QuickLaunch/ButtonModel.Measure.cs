/*
 * Measure tools for the quick-launch bar. A palette holds the area, height and distance buttons
 * and shows the one that matches the module's current MeasureType. Each MeasureButton, when
 * clicked, passes itself to the palette through a callback and then makes its own tool current by
 * ID. The palette listens to the measurement graphics manager's PropertyChanged and selects again
 * when MeasureType changes. Its own click switches between the selected measure tool and the map
 * explore tool.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class MeasurePalette : QLPaletteModel
    {
        /// <summary>
        /// Tool ID made current when the palette turns measuring off.
        /// </summary>
        internal const string MappingExploreToolID = @"esri_mapping_exploreTool";

        #region Constructors

        public MeasurePalette(VideoPaneViewModel vm, QLPaletteDefinition definition) : base(vm, definition)
		{
            ClickCmd = new RelayCommand(Toggle, CanExecute);
            vm.MeasurementGraphicsManager.PropertyChanged += OnMeasureTypeChanged;
            // The base constructor has already filled Buttons. First throws if no child's Type
            // equals the module's MeasureType, so the definition must contain a button for each
            // measure type that can be set.
            Select(Buttons.First(b => (b as MeasureButton)?.Type == FullMotionVideoModule.MeasureType));
        }

        /// <summary>
        /// Detaches the listener that the constructor attached.
        /// </summary>
        ~MeasurePalette() => _vm.MeasurementGraphicsManager.PropertyChanged -= OnMeasureTypeChanged;

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Besides the base label, image and tooltip copy, this also takes over the child's checked
        /// binding, so the palette's toggle state tracks the active measure tool.
        /// </summary>
        protected override void Select(QLButtonModel model)
        {
            base.Select(model);
            // A selected model that isn't a toggle leaves IsChecked null.
            IsChecked = (model as QLToggleModel)?.IsChecked;
            // IsChecked has no change notification of its own, so it is announced here.
            NotifyPropertyChanged(nameof(IsChecked));
        }

        /// <summary>
        /// If a measure tool is active, this switches to the explore tool; otherwise it activates
        /// the selected button's tool. Selected must be a MeasureButton here, because the cast
        /// gives null for anything else.
        /// </summary>
        private Task Toggle() => _vm.MeasurementGraphicsManager.IsActive ? FrameworkApplication.SetCurrentToolAsync(MappingExploreToolID) : (Selected as MeasureButton).ActivateAsync();

        private void OnMeasureTypeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every other property change on the manager is ignored.
            if (e.PropertyName == nameof(FullMotionVideoModule.MeasureType))
                Select(Buttons.First(b => (b as MeasureButton)?.Type == FullMotionVideoModule.MeasureType));
        }

        #endregion Methods
    } //MeasurePalette


    /// <summary>
    /// Base class for the measure buttons. Subclasses supply the tool ID to activate and the
    /// MeasureType that the palette matches against.
    /// </summary>
    internal abstract class MeasureButton : QLToggleModel
    {
        #region Fields

        /// <summary>
        /// The owning palette's Select, called with this button when it is clicked.
        /// </summary>
        private readonly Action<QLButtonModel> _select;

        #endregion Fields

        #region Properties

        protected abstract string ToolID { get; }
        internal abstract MeasureType Type { get; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// This three-argument signature is the one the palette's Activator.CreateInstance call
        /// needs.
        /// </summary>
        public MeasureButton(VideoPaneViewModel vm, QLButtonDefinition definition, Action<QLButtonModel> select) : base(vm, definition)
        {
            _select = select;
            ClickCmd = new RelayCommand(Select, CanExecute);
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// The palette is updated first and the tool is activated second. The activation task is
        /// not awaited, so this returns before the tool switch completes.
        /// </summary>
        private void Select()
        {
            _select(this); 
            ActivateAsync();
        }

        internal Task ActivateAsync() => FrameworkApplication.SetCurrentToolAsync(ToolID);
        #endregion Methods
    } //MeasureButton

    internal class MeasureAreaButton : MeasureButton
	{
		#region Properties

		internal override MeasureType Type => MeasureType.Area;
		protected override string ToolID => @"esri_fullmotionvideo_measureAreaTool";

		#endregion Properties

		#region Constructors

		public MeasureAreaButton(VideoPaneViewModel vm, QLButtonDefinition definition, Action<QLButtonModel> select) : base(vm, definition, select)
        {
            // Binds two-way to the manager's area-active flag, so the button shows whether area
            // measuring is on.
            IsChecked = CreateBinding(nameof(vm.MeasurementGraphicsManager.IsMeasureAreaActive), BindingMode.TwoWay, vm.MeasurementGraphicsManager);
        }

		#endregion Constructors
	} //MeasureAreaButton


    internal class MeasureHeightButton : MeasureButton
	{
		#region Properties

		internal override MeasureType Type => MeasureType.Height;
		protected override string ToolID => @"esri_fullmotionvideo_measureHeightTool";

		#endregion Properties

		#region Constructors

		public MeasureHeightButton(VideoPaneViewModel vm, QLButtonDefinition definition, Action<QLButtonModel> select) : base(vm, definition, select)
        {
            // Binds two-way to the manager's height-active flag, so the button shows whether
            // height measuring is on.
            IsChecked = CreateBinding(nameof(vm.MeasurementGraphicsManager.IsMeasureHeightActive), BindingMode.TwoWay, vm.MeasurementGraphicsManager);
        }

		#endregion Constructors
	} //MeasureHeightButton


    internal class MeasureDistanceButton : MeasureButton
	{
		#region Properties

		internal override MeasureType Type => MeasureType.Distance;
		protected override string ToolID => @"esri_fullmotionvideo_measureDistanceTool";

		#endregion Properties

		#region Constructors

		public MeasureDistanceButton(VideoPaneViewModel vm, QLButtonDefinition definition, Action<QLButtonModel> select) : base(vm, definition, select)
        {
            // Binds two-way to the manager's distance-active flag, so the button shows whether
            // distance measuring is on.
            IsChecked = CreateBinding(nameof(vm.MeasurementGraphicsManager.IsMeasureDistanceActive), BindingMode.TwoWay, vm.MeasurementGraphicsManager);
        }

		#endregion Constructors
	} //MeasureDistanceButton
}
