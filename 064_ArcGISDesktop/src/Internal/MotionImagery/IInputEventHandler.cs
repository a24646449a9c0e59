using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    /// <summary>
    /// What a video pane hands its keyboard and mouse input to (a chipping box, a tracker tool...).
    /// The pane shows the handler's cursor and its overlay; transform maps the pane's positions to
    /// the frame. KeyUp returns true when it handled the key.
    /// </summary>
    public interface IInputEventHandler
    {
        Cursor Cursor { get; }

        ViewModelBase OverlayVM { get; }

        void Initialize();

        void Uninitialize();

        bool KeyUp(KeyEventArgs e);

        Task MouseMoveAsync(MouseEventArgs e, Matrix transform);

        Task MouseEnterAsync(MouseEventArgs e, Matrix transform);

        Task MouseLeaveAsync(MouseEventArgs e, Matrix transform);

        Task MouseLeftButtonUpAsync(MouseButtonEventArgs e, Matrix transform);

        Task MouseLeftButtonDownAsync(MouseButtonEventArgs e, Matrix transform);
    }
}
