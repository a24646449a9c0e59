/*
 * Base for the analyzer solutions. It holds the analyzer result item and the display name that
 * subclasses set in their constructors. It provides RunSolution for them to override, plus two
 * shared helpers: OpenResultMap, which delegates to SharingUtilities, and DoEvents, which pumps
 * the WPF dispatcher.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.DragDrop;

namespace ArcGIS.Desktop.Sharing
{
    internal class SolutionBase
    {
        public AnalyzeResultItems ResultItem
        {
            set;
            get;
        }

        public string SolutionName
        {
            set;
            get;
        }

        public SolutionBase(AnalyzeResultItems resultItem)
        {
            this.ResultItem = resultItem;
        }
        
        /// <summary>
        /// Subclasses override this. The base version returns null rather than a completed task.
        /// </summary>
        public virtual Task<bool> RunSolution()
        {
            return null;
        }

        internal static Task<bool> OpenResultMap()
        {
            return SharingUtilities.OpenResultMap();
        }

        /// <summary>
        /// Queues a Background-priority callback that ends a nested dispatcher frame, then runs
        /// that frame. Queued work of higher priority, such as input and rendering, is processed
        /// before the call returns.
        /// </summary>
        protected static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
            new DispatcherOperationCallback(delegate (object parameter)
            {
                frame.Continue = false;
                return null;
            }), null);

            Dispatcher.PushFrame(frame);
        }
    }
}
