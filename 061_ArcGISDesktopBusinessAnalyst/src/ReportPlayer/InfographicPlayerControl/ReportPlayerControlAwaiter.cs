/*
 * Lets code await a FunctionOutput produced elsewhere: the producer sets Result, which marks the
 * awaiter complete and runs the continuation that await registered through OnCompleted, and
 * GetResult then returns the stored value.
 */
using System;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.InfographicPlayerControl
{
    class ReportPlayerControlAwaiter : System.Runtime.CompilerServices.INotifyCompletion
    {
        //awaiter id
        private string _id = Guid.NewGuid().ToString();

        //to complete later
        Action _continuation;

        FunctionOutput<string> _result;

        public string Id => _id;

        public FunctionOutput<string> Result
        {
            get { return _result; }
            set
            {
                _result = value;
                // Completing here is what resumes the awaiting code, so Result must be assigned
                // only after the output is fully built.
                IsCompleted = true;
            }
        }

        bool _isCompleted;

        //for completion
        public void OnCompleted(Action continuation)
        {
            _continuation = continuation;
        }

        //indicates if completed
        public bool IsCompleted
        {
            get { return _isCompleted; }

            set
            {
                // Repeating the same value is ignored, so the continuation runs once per change to
                // true.
                if (_isCompleted == value)
                {
                    return;
                }

                _isCompleted = value;

                if (_isCompleted)
                {
                    _continuation?.Invoke();
                }
            }
        }

        //called to retrieve the result
        public FunctionOutput<string> GetResult()
        {
            return _result;
        }
    }
}
