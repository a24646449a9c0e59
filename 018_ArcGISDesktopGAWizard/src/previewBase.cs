/*
 * Holds the pan and zoom matrix and the pixel size of a preview panel, and passes size and
 * transform changes to a view obtained from the wizard, using thread-pool threads. Activate
 * fetches that view in the background and sends it the colour settings. Resize and
 * update_transform each bump a counter before queueing work, so only the latest queued request in
 * a burst reaches the view. Resize applies the returned offset back on the UI dispatcher. Dispose
 * drops the view and detaches the sync object.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.GAWizard
{
    class previewBase : PropertyChangedBase, IDisposable
    {
        protected GAViewSync _sync;
        protected string _view_id;
        protected WizardAPI.IGAWizardView _view;
        protected Matrix _m;
        private int[] _sz = new int[2];
        /// <summary>
        /// Counts pending Resize requests; each queued worker carries the value it saw and proceeds
        /// only if that value is still current.
        /// </summary>
        volatile int _sx = 0;

        protected previewBase(string view_id, GAViewSync sync)
        {
            _sync = sync;
            _view_id = view_id;
            _onReset = new RelayCommand(() => reset_transformation(), () => true);
        }
        public GAViewSync View {  get { return _sync; } }
        public WizardAPI.IGAWizardView service { get { return _view; } }
        public string DebugInfo
        {
            get
            {
                // Maps the corners (0,0) and (width,height) through the matrix; a uniform scale of
                // 2 with offset (10,5) on a 100x50 panel gives "10,5,210,105".
                var pts = new Point[] { new Point(0, 0), new Point(_sz[0], _sz[1]) };
                _m.Transform(pts);
                return $"{(int)pts[0].X},{(int)pts[0].Y},{(int)pts[1].X},{(int)pts[1].Y} : {_m.OffsetX},{_m.OffsetY},{_m.M11}";
            }
        }

        internal void Activate(WizardAPI.IGAWizard wizard)
        {
            if (wizard == null)
            {
                _view = null;
            }
            else
            {
                // Runs off the calling thread and swallows any exception, so a failing GetView
                // leaves _view unchanged.
                System.Threading.ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        _view = wizard.GetView(_view_id, _sync);
                        _view.Command(wizard_vm.make_command("set-colors", null, ServiceMethods.fg_color, ServiceMethods.bg_color));
                    }
                    catch (Exception) {}
                });
            }
        }

        public Matrix M { get { return _m; } }

        public Size GetSize()
        {
            return new Size(_sz[0], _sz[1]);
        }

        public virtual void Resize(Size sz)
        {
            _sz[0] = (int)Math.Ceiling(sz.Width);
            _sz[1] = (int)Math.Ceiling(sz.Height);
            System.Threading.Interlocked.Increment(ref _sx);
            System.Threading.ThreadPool.QueueUserWorkItem(arg =>
            {
                var rv = (int)arg;
                // Resets the counter to 0 only when no later Resize has incremented it; for
                // example, three quick calls queue 1, 2 and 3, and only the worker holding 3 calls
                // ReSize.
                if (System.Threading.Interlocked.CompareExchange(ref _sx, 0, rv) == rv)
                {
                    var sync = _sync;
                    if (sync != null)
                    {
                        double dx = 0, dy = 0;
                        // dx and dy stay 0 when there is no view, so the later Translate then
                        // changes nothing.
                        _view?.ReSize(_sz[0], _sz[1], sync.meta_id, out dx, out dy);
                        // The matrix is changed on the UI thread, where DebugInfo reads it.
                        System.Windows.Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            _m.Translate(dx, dy);
                            NotifyPropertyChanged("DebugInfo");
                        }));
                    }
                }
            }, _sx);
        }
        volatile int _tx = 0;
        internal virtual void update_transform(Matrix m)
        {
            // Returning early on an equal matrix avoids a redundant change notification and
            // service call.
            if (_m.Equals(m))
                return;

            _m = m;
            NotifyPropertyChanged("DebugInfo");
            System.Threading.Interlocked.Increment(ref _tx);
            System.Threading.ThreadPool.QueueUserWorkItem(arg =>
            {
                var rv = (int)arg;
                if (System.Threading.Interlocked.CompareExchange(ref _tx, 0, rv) == rv)
                {
                    var sync = _sync;
                    if (sync != null)
                    {
                        // Sends the captured m rather than the field, and passes only its offset
                        // and M11 scale.
                        _view?.Transform(m.OffsetX, m.OffsetY, m.M11, sync.meta_id);
                    }
                }
            }, _tx);
        }

        protected virtual void reset_transformation()
        {
            var m = _m;

            // Moves the sync object back by the current offset before the matrix returns to
            // identity.
            _sync?.Translate(-m.OffsetX, -m.OffsetY);
            update_transform(Matrix.Identity);
        }
        internal virtual void onmousemove(Point pt)
        {
        }

        internal virtual void onmouse_click(Point pt)
        {
        }

        System.Windows.Input.ICommand _onReset;
        public System.Windows.Input.ICommand OnReset { get { return _onReset; } }

        bool _disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        void Dispose(bool p)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!_disposed)
            {
                _disposed = true;
                _view = null;
                if (_sync != null)
                {
                    _sync._handle_complete = null;
                    _sync = null;
                }
            }
        }
    }
}
