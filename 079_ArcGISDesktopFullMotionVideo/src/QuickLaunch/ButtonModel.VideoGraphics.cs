/*
 * Quick-launch buttons for video graphics. A toggle switches the current tool according to the
 * graphics manager's IsActive, and two plain buttons run the view model's remove and save actions.
 * Both plain buttons use the base rule of a valid video with metadata.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using System.Threading.Tasks;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class CreateVideoGraphicsButton : QLToggleModel
    {
        #region Fields

        /// <summary>
        /// The same explore tool ID as the measure palette's constant, held as a separate copy.
        /// </summary>
        private const string MappingExploreToolID = @"esri_mapping_exploreTool";

        #endregion Fields

        #region Constructors

        public CreateVideoGraphicsButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(Toggle, CanExecute);
            // Binds two-way to the video graphics manager's IsActive, so the checked state and the
            // manager's flag stay in step.
            IsChecked = CreateBinding(nameof(vm.VideoGraphicsManager.IsActive), BindingMode.TwoWay, vm.VideoGraphicsManager);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Reads IsActive at click time: true makes the create-graphics tool current and false
        /// makes the explore tool current.
        /// </summary>
        private Task Toggle() => FrameworkApplication.SetCurrentToolAsync(_vm.VideoGraphicsManager.IsActive ? @"esri_fullmotionvideo_createVideoGraphicsTool" : MappingExploreToolID);

        #endregion Methods
    } //CreateVideoGraphicsButton

    internal class RemoveVideoGraphicsButton : QLButtonModel
    {
        #region Constructors

        public RemoveVideoGraphicsButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeRemoveVideoGraphics, CanExecute);
        }

        #endregion Constructors
    } //RemoveVideoGraphicsButton

    internal class SaveVideoGraphicsButton : QLButtonModel
    {
        #region Constructors

        public SaveVideoGraphicsButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeSaveVideoGraphics, CanExecute);
        }

        #endregion Constructors
    } //SaveVideoGraphicsButton
}
