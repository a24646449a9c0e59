/*
 * Connects the wizard engine's callbacks to WPF bindings. Bitmap streams arrive through
 * OnBitmapStream, are decoded into frozen images and routed either to the legend slot or to one of
 * a fixed list of image_item slots, each with its own pan/zoom matrix. Progress text and position
 * are cached, and a change notification is raised only when a value changes. Command-completion
 * XML is parsed and handed to _handle_complete when a handler is set. ScaleAt and Translate apply
 * the same step to every slot so layers stay aligned, and OnCopyBitmap composites the slots and
 * optional legend into one clipboard image.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WizardAPI;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>
    /// Used for synchronizing work with WizardView
    /// </summary>
    public class GAViewSync : PropertyChangedBase, IGAWizardSync, IGAProgressSync
    {
        #region object for sync

        /// <summary>
        /// Every image from SSA may be presented with its own item
        /// </summary>
        public class image_item : PropertyChangedBase
        {
            /// <summary>
            /// Source returns null while _enabel is false but keeps _bmp, so re-enabling shows the
            /// same image again without a new stream.
            /// </summary>
            private BitmapImage _bmp;
            /// <summary>
            /// Pan/zoom matrix in view coordinates; update_bitmap resets it to identity whenever a
            /// different bitmap is stored.
            /// </summary>
            private Matrix _matrix = Matrix.Identity;
            private bool _enabel = true;
            public BitmapSource Source
            {
                get
                {
                    if (!_enabel)
                        return null;
                    return _bmp;
                }
            }

            /// <summary>
            /// A new MatrixTransform is built on each read, so after a "TR" notification the
            /// binding receives the current matrix.
            /// </summary>
            public MatrixTransform TR
            {
                get
                {
                    return new MatrixTransform(_matrix);
                }
            }

            internal Matrix M
            {
                get
                {
                    return _matrix;
                }
            }

            /// <summary>
            /// Raises "TR" only when the matrix differs, so repeated identical pan/zoom steps do
            /// not rebind.
            /// </summary>
            internal void update_transform(Matrix m)
            {
                if (!_matrix.Equals(m))
                {
                    _matrix = m;
                    NotifyPropertyChanged("TR");
                }
            }

            /// <summary>
            /// The comparison is by reference; any different bitmap, null included, also resets the
            /// transform so a new image starts unzoomed, and both dependent properties are
            /// notified.
            /// </summary>
            internal void update_bitmap(BitmapImage bmp)
            {
                if (_bmp != bmp)
                {
                    _bmp = bmp;
                    _matrix = Matrix.Identity;
                    NotifyPropertyChanged("TR");
                    NotifyPropertyChanged("Source");
                }
            }

            public bool Enable
            {
                get
                {
                    return _enabel;
                }
                set
                {
                    // SetProperty returns true only on an actual change; Source depends on Enable,
                    // so its binding must be refreshed as well.
                    if (SetProperty(ref _enabel, value, () => Enable))
                    {
                        NotifyPropertyChanged("Source");
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Set by an owner to receive parsed completion results; while null, completions are
        /// ignored.
        /// </summary>
        internal Action<string, XElement> _handle_complete = null;
        /// <summary>
        /// Zooms about pt using only scale and offset: pt is mapped through m, the X scale is
        /// multiplied by 1+zoom, Y scale is forced equal to X, and offsets are recomputed so pt
        /// keeps its screen position. Example: identity m, pt (10,0), zoom 1 gives x=10, M11=2,
        /// OffsetX=10-20=-10, and 2*10-10 is still 10.
        /// </summary>
        public static Matrix zoomM(Matrix m, Point pt, double zoom)
        {
            var x = pt.X * m.M11 + m.OffsetX;
            var y = pt.Y * m.M22 + m.OffsetY;
            m.M11 *= (1 + zoom);
            m.M22 = m.M11;
            m.OffsetX = x - pt.X * m.M11;
            m.OffsetY = y - pt.Y * m.M22;
            return m;
        }

        void IGAWizardSync.OnStatus(int kind)
        {
        }
        #region progress bar

        /// <summary>
        /// _pos starts at -2; ProgressMessage returns empty while _pos is below -1.
        /// </summary>
        string _msg = null;
        string _cookie = string.Empty;
        int _pos = -2;
        void IGAProgressSync.OnProgressMessage(string txt) {
            // assume other thread
            if (_msg != txt) {
                _msg = txt;
                NotifyPropertyChanged("ProgressMessage");
            }
        }
        /// <summary>
        /// Besides "pos", ProgressMessage is re-raised when the position drops below -1 (the
        /// message becomes empty) or leaves the initial -2 (the message becomes visible), because
        /// that property depends on _pos. Example: -2 to 0 has prev == -2, so both are raised.
        /// </summary>
        void IGAProgressSync.OnProgressPos(int pos) {
            if (_pos != pos) {
                var prev = _pos;
                _pos = pos;
                NotifyPropertyChanged("pos");
                // update progress message, when progress is going to be hidden
                if (pos < -1 || prev == -2) { 
                    NotifyPropertyChanged("ProgressMessage");
                }
            }
        }
        /// <summary>
        /// Cancellation is never requested through either interface.
        /// </summary>
        int IGAProgressSync.IsCanceled() { return 0; }
        /// <summary>
        /// Wizard-sync progress calls delegate to the progress-sync members, so both interfaces
        /// share one cached state.
        /// </summary>
        void IGAWizardSync.OnProgressMessage(string txt) { ((IGAProgressSync)this).OnProgressMessage(txt); }
        void IGAWizardSync.OnProgressPos(int pos) { ((IGAProgressSync)this).OnProgressPos(pos); }
        int IGAWizardSync.IsCanceled() { return 0; }
        #endregion

        #region bitmap support

        /// <summary>
        /// Parsing happens only when a handler exists; the handler gets parse_command's string
        /// result together with the element it outputs.
        /// </summary>
        void IGAWizardSync.OnCommandComplete(string xml)
        {
            if (_handle_complete != null)
            {
                XElement e;
                // xml response for last task complete
                String s = wizard_vm.parse_command(xml, out e);
                _handle_complete(s, e);
            }
        }

        /// <summary>
        /// Construct the bitmap that can be shown in WPF control
        /// Warning: there is no protection against modification source stream
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private static BitmapImage stream2source(IStream s)
        {
            // Seek with origin 2 (end) writes the stream length into the unmanaged buffer, which
            // is read back as an int; origin 0 (start) then rewinds so the whole content is read
            // into the array.
            IntPtr integer = Marshal.AllocHGlobal(sizeof(long));
            try
            {
                s.Seek(0, 2, integer);
                var sz = Marshal.ReadInt32(integer);
                s.Seek(0, 0, IntPtr.Zero);
                var buffer = new Byte[sz];
                s.Read(buffer, buffer.Length, IntPtr.Zero);

                // OnLoad decodes the pixels during EndInit, so the MemoryStream can be disposed
                // right after; Freeze lets the image be used from a thread other than the one that
                // decoded it.
                var tmp = new BitmapImage();
                using (var data = new MemoryStream(buffer))
                {
                    data.Seek(0, SeekOrigin.Begin);
                    tmp.BeginInit();
                    tmp.CacheOption = BitmapCacheOption.OnLoad;
                    tmp.StreamSource = data;
                    tmp.EndInit();
                    tmp.Freeze();
                }
                return tmp;
            }
            finally
            {
                Marshal.FreeHGlobal(integer);
            }
        }

        BitmapSource _legend = null;
        /// <summary>
        /// Each read produces a fresh id, "update#0", then "update#1" and so on, and stores it in
        /// _cookie.
        /// </summary>
        internal string meta_id { get { _cookie = $"update#{_cookie_id++}"; return _cookie; } }
        int _cookie_id = 0;
        /// <summary>
        /// "legend" goes to the legend slot. With a single slot, meta is otherwise ignored. With
        /// more slots, the text before the first ':' is a 1-based slot number, so "2:..." updates
        /// _items[1]; a non-numeric or out-of-range number throws.
        /// </summary>
        void IGAWizardSync.OnBitmapStream(IStream s, string meta)
        {
            var source = stream2source(s);

            if (meta == "legend") {
                _legend = source;
                NotifyPropertyChanged("LegendSource");
                return;
            }

            if (_items.Count == 1)
                _items[0].update_bitmap(source);
            else {
                var idx = int.Parse(meta.Split(':')[0])-1;
                _items[idx].update_bitmap(source);
            }
        }

        public IReadOnlyList<image_item> Items => _items;

        /// <summary>
        /// Slot count is fixed by the constructor; Items exposes the list read-only.
        /// </summary>
        readonly List<image_item> _items;
        #endregion // bitmap

        /// <summary>
        /// Creates nBitmaps empty slots; the copy command is only built on first use of
        /// OnCopyBitmap.
        /// </summary>
        public GAViewSync(int nBitmaps)
        {
            _items = new List<image_item>(nBitmaps);
            for (int i = 0; i < nBitmaps; i++)
                _items.Add(new image_item());
            _on_copy_bmp = new Lazy<ICommand>(()=>new ArcGIS.Desktop.Framework.RelayCommand((o)=>{
                try {
                    // The first slot with a visible Source fixes the output rectangle at its pixel
                    // size, filled white. Every visible slot is drawn through its own transform.
                    // When enabled, the legend is drawn at 80% opacity in the rectangle's
                    // bottom-right corner. If no slot is visible, the clipboard is cleared
                    // instead.
                    Rect rc = Rect.Empty;
                    var render = new DrawingVisual();
                    using (var op = render.RenderOpen()) {
                        _items.ForEach((it) => {
                            if (it.Source == null)
                                return;
                            if (rc.IsEmpty) {
                                rc = new Rect(0, 0, it.Source.PixelWidth, it.Source.PixelHeight);
                                op.DrawRectangle(Brushes.White, new Pen(), rc);
                            }
                            op.PushTransform(it.TR);
                            op.DrawImage(it.Source, new Rect(0, 0, it.Source.Width, it.Source.Height));
                            op.Pop();
                        });
                        if (_enableLegend && _legend != null) {
                            op.PushOpacity(0.8);
                            op.DrawImage(_legend, new Rect(rc.Width - _legend.Width, rc.Height - _legend.Height, _legend.Width, _legend.Height));
                        }
                        op.Close();
                    }
                    if (rc.IsEmpty) {
                        Clipboard.Clear();
                        return;
                    }
                    // 96 DPI makes one device-independent unit equal one pixel of the rectangle.
                    RenderTargetBitmap bmp = new RenderTargetBitmap((int)rc.Width, (int)rc.Height, 96, 96, PixelFormats.Pbgra32);
                    bmp.Render(render);
                    BitmapSource source = bmp;
                    Clipboard.SetImage(source);
                }catch {
                    // We ignore problems when work with clipboard
                }
            },() => true,true,true));
        }

        /// <summary>
        /// Paints the element through a VisualBrush into a bitmap of its rounded ActualWidth by
        /// ActualHeight at 96 DPI and puts that bitmap on the clipboard.
        /// </summary>
        public static void CopyUIElementToClipboard(FrameworkElement element)
        {
            double actualHeight = element.ActualWidth;
            double actualWidth = element.ActualHeight;
            RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)Math.Round(actualHeight), (int)Math.Round(actualWidth), 96d, 96d, PixelFormats.Default);
            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext context = drawingVisual.RenderOpen())
            {
                VisualBrush visualBrush = new VisualBrush(element);
                context.DrawRectangle(visualBrush, null, new Rect(0.0, 0.0, actualHeight, actualWidth));
            }
            renderBitmap.Render(drawingVisual);
            Clipboard.SetImage(renderBitmap);
        }

        public BitmapSource LegendSource
        {
            get
            {
                return _legend;
            }
        }

        /// <summary>
        /// In the shown code this flag only decides whether the copy command draws the legend.
        /// </summary>
        public bool EnableLegend
        {
            get
            {
                return _enableLegend;
            }
            set
            {
                SetProperty(ref _enableLegend, value, () => EnableLegend);
            }
        }

        private bool _enableLegend = false;

        public ICommand OnCopyBitmap => _on_copy_bmp.Value;

        Lazy<ICommand> _on_copy_bmp;


        /// <summary>
        /// scale is a relative step: 0.1 enlarges every slot by 10% around pt, using zoomM on each
        /// slot's matrix.
        /// </summary>
        public void ScaleAt(double scale, Point pt)
        {
            _items.ForEach((it)=>{
                var M = it.M;
                M = zoomM(M, pt, scale);
                it.update_transform(M);
            });
        }
        /// <summary>
        /// Matrix is a struct, so Translate changes a copy; update_transform is needed to store it
        /// back into the slot.
        /// </summary>
        public void Translate(double dx, double dy)
        {
            _items.ForEach((it)=>{
                var M = it.M;
                M.Translate(dx, dy);
                it.update_transform(M);
            });
        }
        /// <summary>
        /// Clearing each bitmap also resets each transform, via update_bitmap.
        /// </summary>
        public void clean_bmp() {
            _items.ForEach((it)=>it.update_bitmap(null));
        }

        public int pos {
            get { return _pos; }
        }

        public bool enabled {
            get { return true; }
        }

        /// <summary>
        /// While the position is below -1 this returns empty; otherwise it returns the last
        /// message, which is null before the first one arrives.
        /// </summary>
        public string ProgressMessage {
            get {
                if (_pos<-1)
                    return string.Empty;
                return _msg;
            }
        }
    }
}
