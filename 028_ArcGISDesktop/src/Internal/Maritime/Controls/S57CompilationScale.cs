using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Maritime.Properties;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// Class of S57CompilationScale
    /// </summary>
    internal class S57CompilationScale
    {
        #region Fields
        /// <summary>
        /// Shared across every caller; it is created on the first call to GetInstanceAsync and kept
        /// for the lifetime of the process. While its scale bands failed to load, later calls try
        /// again.
        /// </summary>
        private static S57CompilationScale _instance;
        private bool _loaded;
        private List<int> _scaleBands;
        private int _compilationScale = 1;
        #endregion

        #region constructor
        private S57CompilationScale()
        {
            _scaleBands = new List<int>();
        }
        #endregion constructor

        #region public methods
        /// <summary>
        /// GetInstance
        /// </summary>
        /// <returns>S57CompilationScale</returns>
        public static async Task<S57CompilationScale> GetInstanceAsync()
        {
            // Two callers that both see null before the await can each build an instance; the first
            // one to finish becomes the instance that is kept and both callers receive it.
            if (_instance == null || !_instance._loaded)
            {
                var newInstance = _instance ?? new S57CompilationScale();
                // The service call and the settings read run on the QueuedTask thread, and the
                // caller awaits that work.
                await QueuedTask.Run(() =>
                {
                    var maritimeService = ServiceManager.Find<IMaritimeService>();
                    try
                    {
                        int[] scaleBands;
                        maritimeService.GetScaleBands(out scaleBands);
                        newInstance._scaleBands = scaleBands.ToList();
                        newInstance.CompilationScale = Settings.Default.S57CompilationScale;
                        newInstance._loaded = true;
                    }
                    catch
                    {
                        if (newInstance != _instance)
                            MessageBox.Show(S57CompilationScaleRes.ErrorRetrievingScaleBands,
                                        S57CompilationScaleRes.Error,
                                        System.Windows.MessageBoxButton.OK,
                                        System.Windows.MessageBoxImage.Error);
                    }
                    return;
                });
                Interlocked.CompareExchange(ref _instance, newInstance, null);
            }

            return _instance;
        }

        public int CompilationScale
        {
            get
            {
                return _compilationScale;
            }

            set
            {
                _compilationScale = value;
            }
        }

        public List<int> DefaultCompilationScales
        {
            get
            {
                return _scaleBands;
            }
            private set
            { }
        }
        public bool AreSameScaleBand(uint scale1, uint scale2)
        {
            // Each scale maps to the first band value greater than it, which assumes the bands are
            // in ascending order. With bands 22000, 90000 and 350000, scales 12000 and 21999 share
            // 22000 and match. Any scale at or above the last band maps to 0, so all such scales
            // count as one band.
            return _scaleBands.FirstOrDefault(s => s > scale1) == _scaleBands.FirstOrDefault(s => s > scale2);
        }
        #endregion public methods
    }
}
