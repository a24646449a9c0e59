/*
 * Brackets setup and teardown in an IDisposable: the constructor runs init at once and stores
 * destroy, which Dispose invokes at most once, so a using block pairs them.
 */
using System;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Views
{
    internal class Disposer : IDisposable
    {
        private Action destroy;
        private bool disposedValue;

        public Disposer(Action init = null, Action destroy = null)
        {
            init?.Invoke();
            this.destroy = destroy;
        }

        protected virtual void Dispose(bool disposing)
        {
            // The destroy action is cleared after it runs, and the flag makes any repeat Dispose
            // calls do nothing.
            if (!disposedValue)
            {
                if (disposing && destroy != null)
                {
                    destroy();
                    destroy = null;
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
