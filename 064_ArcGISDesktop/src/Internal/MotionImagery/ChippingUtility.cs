/*
 * Turns left-button drags over a video into a chip request. Each mouse position is mapped through
 * the supplied matrix and fed to a BoundingBoxViewModel, which also serves as the overlay.
 * Releasing the button passes that box and the _persistant flag to the IChippingUtility. Escape
 * clears the box, and so does entering the view without the button held.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.MotionImagery.Controls;
using ArcGIS.Desktop.Internal.MotionImagery.Controls.ToolOverlays;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    internal class ChippingUtility : IInputEventHandler
    {
        /// <summary>
        /// Passed unchanged to every CreateChipAsync call.
        /// </summary>
        private readonly bool _persistant;
        private readonly IChippingUtility _utility;
        /// <summary>
        /// One box per instance, shared by every handler; since it is also OverlayVM, the drawn box
        /// and the chip come from the same object.
        /// </summary>
        private readonly BoundingBoxViewModel _boxVM;

        public ChippingUtility(IChippingUtility utility, bool persistant)
        {
            _utility = utility;
            _persistant = persistant;
            _boxVM = new BoundingBoxViewModel();
        }

        public Cursor Cursor => BoundingBoxViewModel.CachedSelectCursor.Value;

        public ViewModelBase OverlayVM => _boxVM;

        public void Initialize()
        {
        }

        public void Uninitialize()
        {
        }

        public bool KeyUp(KeyEventArgs e)
        {
            // Returning true marks Escape as handled; any other key returns false and stays
            // unhandled.
            if (e.Key == Key.Escape)
            {
                _boxVM.Reset();
                return true;
            }

            return false;
        }

        public Task MouseMoveAsync(MouseEventArgs e, Matrix transform)
        {
            // Moves without the left button held are ignored, so only a drag changes the box.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                _boxVM.Update(transform.Transform(e.GetPosition(e.Source as IInputElement)));
            }

            return Task.CompletedTask;
        }

        public Task MouseEnterAsync(MouseEventArgs e, Matrix transform)
        {
            // The box survives a re-entry while the button is still down, so a drag that strays
            // outside the view can carry on.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                _boxVM.Reset();
            }

            return Task.CompletedTask;
        }

        public Task MouseLeaveAsync(MouseEventArgs e, Matrix transform)
        {
            return Task.CompletedTask;
        }

        public Task MouseLeftButtonUpAsync(MouseButtonEventArgs e, Matrix transform)
        {
            Point position = transform.Transform(e.GetPosition(e.Source as IInputElement));
            // The release point goes to GetBoundingBox as the last corner, and the returned task
            // is the chip creation itself, so awaiting this handler waits for the chip.
            return _utility.CreateChipAsync(_boxVM.GetBoundingBox(position), _persistant);
        }

        public Task MouseLeftButtonDownAsync(MouseButtonEventArgs e, Matrix transform)
        {
            Point cursor = transform.Transform(e.GetPosition(e.Source as IInputElement));
            // The first corner is captured and applied to the box on the UI thread.
            _boxVM.Update(cursor);
            return Task.CompletedTask;
        }
    }
}
