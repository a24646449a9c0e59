/*
 * Keeps one shared handle to a LAS dataset interop object from the Analyst3D dataset service.
 * LoadLasDatasetInterop disposes any earlier handle, then queries a new one on the QueuedTask
 * worker, storing null if the query throws. Callers read DatasetInterop once the returned task
 * completes, and ResetLasDatasetInterop, also called from the finalizer, disposes and clears it.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Analyst3DDataset;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
    internal sealed class LasDatasetInterop
    {
        private ILasDatasetInterop _lasIterop;
        private static LasDatasetInterop _instance;

        private LasDatasetInterop() { }
        
        public static LasDatasetInterop Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LasDatasetInterop();
                }

                return _instance;
            }
        }

        ~LasDatasetInterop()
        {
            ResetLasDatasetInterop();
        }

        internal ILasDatasetInterop DatasetInterop { get { return _lasIterop; } }

        internal Task LoadLasDatasetInterop(ItemInfoValue iiv)
        {
            // Disposal happens before the work is queued, so DatasetInterop is null while the
            // query runs and stays null if it fails.
            this.ResetLasDatasetInterop();
            return QueuedTask.Run(() =>
            {
                try
                {
                    _lasIterop = Analyst3DModule.Analyst3DDatasetService.QueryLasDatasetInterop(iiv);
                }
                catch
                {
                    _lasIterop = null;
                }
            });
        }

        internal void ResetLasDatasetInterop()
        {
            if (_lasIterop != null)
            {
                _lasIterop.Dispose();
                _lasIterop = null;
            }
        }
    }
}
