/*
 * Holds a running entity total, a flag saying whether the counted entities are the source ones,
 * and a Task created unstarted that serves as a completion signal; disposing it releases that
 * task.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class QueryObjectEntityCount : System.IDisposable
    {
        /// <summary>
        /// The task body does nothing, and the task completes only after something calls Start on
        /// it, so awaiting it waits for that call.
        /// </summary>
        public System.Threading.Tasks.Task finishedTaskSignal = new System.Threading.Tasks.Task(() => { return; });

        /// <summary>The entities counted so far, summed over the counted types.</summary>
        public long totalCount;

        private bool _isSourceEntity;

        public QueryObjectEntityCount(bool isSourceEntity)
        {
            _isSourceEntity = isSourceEntity;
        }

        public bool IsSourceEntity
        {
            get
            {
                return _isSourceEntity;
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Makes repeated Dispose calls dispose the signal task at most once.
        /// </summary>
        private bool _disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing && finishedTaskSignal is not null)
                {
                    finishedTaskSignal.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
