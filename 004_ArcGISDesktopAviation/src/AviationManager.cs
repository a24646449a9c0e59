/*
 * Finds the airport and charting services once at construction and runs work so that COM failures
 * surface as translated exceptions where possible. MainCallAsync hands back a Task whether the
 * action runs inline or is queued to the worker.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Aviation
{
    internal class AviationManager
    {
        private IAirportService _AirportService;
        private IAviationChartingService _aviationChartingService;

        public AviationManager()
        {
            // Construction fails with an exception if either service cannot be found, so any built
            // instance holds both.
            _AirportService = ServiceManager.Find<IAirportService>();
            if (_AirportService == null)
                throw new Exception("IAirportService not found");

            _aviationChartingService = ServiceManager.Find<IAviationChartingService>();
            if (_aviationChartingService == null)
                throw new Exception("IAviationChartingService not found");
        }

        #region private methods

        private static void Call(Action f)
        {
            try
            {
                f();
            }
            catch (COMException ex)
            {
                // Only COMException is caught; one the handler can translate is replaced, any
                // other is rethrown with its original stack.
                if (ExceptionHandler.CanTranslate(ex)) throw ExceptionHandler.Translate(ex);
                throw;
            }
        }
        private static T Call<T>(Func<T> f)
        {
            try
            {
                return f();
            }
            catch (COMException ex)
            {
                if (ExceptionHandler.CanTranslate(ex)) throw ExceptionHandler.Translate(ex);
                throw;
            }
        }

        private static Task MainCallAsync(Action f, Progressor progressor)
        {
            // On the worker the action runs synchronously and an already completed task is
            // returned; otherwise it is queued with the given progressor or none.
            if (QueuedTask.OnWorker)
            {
                Call(f);
                return Task.CompletedTask;
            }
            else
                return QueuedTask.Run(() => { Call(f); }, progressor ?? Progressor.None);
        }
        #endregion
    }
}
