using  System;
using  System.Threading.Tasks;
using  System.Threading;

namespace ArcGIS.Desktop.TerritoryDesign
{
    public class DelayedInvokerEx
    {
        private bool _waiting;
        private bool _canceled;
        private long _lastValue;
        private int _delay; // in ms
        private Action _action;

        public DelayedInvokerEx(int delay = 200)
        {
            _delay = delay;
            _lastValue = 0;
            _waiting = false;
            _canceled = false;
        }

        public bool IsWaiting { get { return _waiting; } }

        public void Cancel()
        {
            _canceled = true;
        }

        // On Invoke we are always waiting. the method will return once we are not waiting
        public async Task Invoke(Action action)
        {
            _canceled = false;
            _action = action;

            long currValue;
            do
            {
                currValue = Interlocked.Increment(ref _lastValue);
                if (_waiting)
                    return;
                _waiting = true;
                await Task.Delay(_delay);
                _waiting = false;
            }
            while (currValue != _lastValue); // if meanwhile new call came we will wait again

            // here we are not waiting
            if (!_canceled)
                _action();
        }
    }
}
