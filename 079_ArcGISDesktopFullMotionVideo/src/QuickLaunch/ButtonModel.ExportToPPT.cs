/*
 * Quick-launch button for PowerPoint export. The async export task and the configure action both
 * go to a DoubleClickHandler, whose Click the command runs to choose between them.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.FullMotionVideo.Utilities;
using ArcGIS.Desktop.Framework;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class ExportToPPTButton : QLButtonModel
    {
        #region Fields

        private readonly DoubleClickHandler _handler;

        #endregion Fields

        #region Constructors

        public ExportToPPTButton(VideoPaneViewModel vm, QLButtonDefinition definition)
            : base(vm, definition)
        {
            _handler = new DoubleClickHandler(new Func<Task>(vm.InvokeExportToPPT), new Action(vm.InvokeConfigureExportToPPT));
                
            ClickCmd = new RelayCommand(_handler.Click, CanExecute);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The base rule of a valid video with metadata runs first, and the PowerPoint installation
        /// check is added on top of it. Because of the &amp;&amp; short circuit, the installation
        /// check is skipped when no usable video is loaded.
        /// </summary>
        protected override bool CanExecute() => base.CanExecute() && PPTExportUtility.IsPPTInstalled;

        #endregion Methods
    } //ExportToPPTButton
}
