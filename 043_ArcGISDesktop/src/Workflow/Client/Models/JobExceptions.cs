using System;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>A call that needs the workflow connection was made without one (or the server is not running).</summary>
    public class NotConnectedException : Exception
    {
        public NotConnectedException() { }
        public NotConnectedException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>A job's step could not be run, finished, stopped or answered.</summary>
    public class JobExecutionException : Exception
    {
        public JobExecutionException() { }
        public JobExecutionException(string message) : base(message) { }
    }

    /// <summary>The step failed in a way the user may try again (the step stays with the executor).</summary>
    public class JobExecutionAllowRetryException : JobExecutionException
    {
        public JobExecutionAllowRetryException(string message) : base(message) { }
    }

    /// <summary>The job's location could not be saved; the user may try again.</summary>
    public class JobLocationAllowRetryException : JobExecutionException
    {
        public JobLocationAllowRetryException() { }
    }

    /// <summary>The user cancelled the step.</summary>
    public class JobExecutionCancelledException : JobExecutionException
    {
        public JobExecutionCancelledException() { }
    }
}
