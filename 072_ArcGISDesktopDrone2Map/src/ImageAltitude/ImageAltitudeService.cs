/*
 * Shows the image altitude adjustment dialog through one lazily created instance. Defaults are set
 * first, then a selection check runs on the queued task, and the dialog opens only if something is
 * selected.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using System;

namespace ArcGIS.Desktop.Drone2Map.ImageAltitude
{
    internal class ImageAltitudeService
    {
        internal static ImageAltitudeService Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        public async System.Threading.Tasks.Task ShowAdjustImageAltitudesWindow()
        {
            var vm = new AdjustImageAltitudesViewModel();

            await vm.SetDefaultsAsync();

            bool isSelected = false;
            // The selection check runs on QueuedTask, and the flag is read only after this await
            // completes.
            await QueuedTask.Run(async () =>
            {
                isSelected = await vm.CheckForSelectionAsync();
            });

            if (isSelected)
            {
                // The view model is disposed only once the dialog closes.
                DialogManager.ShowDialog(vm, null, (_s, _ev) =>
                {
                    (vm as IDisposable)?.Dispose();
                });
            }
        }

        //Private constructor prevents external instantiation
        private ImageAltitudeService()
        {

        }

        ~ImageAltitudeService()
        {
        }

        /// <summary>
        /// Built the first time Instance is read.
        /// </summary>
        private static readonly Lazy<ImageAltitudeService> _instance = new Lazy<ImageAltitudeService>(()
               => new ImageAltitudeService());
    }
}
