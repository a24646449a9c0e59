/*
 * Finds the defense mapping service lazily and runs work through COM error translation on the
 * framework's worker thread. Call and Call<T> run a delegate and rethrow COM errors that
 * ExceptionHandler recognizes as translated exceptions. Other exceptions pass through unchanged.
 * MainCallAsync wraps Call so the work runs inline when already on the worker thread and is queued
 * otherwise.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.DefenseMapping.ServiceContracts;
using System;

namespace ArcGIS.Desktop.DefenseMapping.Internal
{
  internal class DefenseMappingManager
  {
        #region Private Members

        /// <summary>
        /// Static, so every instance shares the one service reference found by the property below.
        /// </summary>
        private static IDefenseMappingService _defenseService;

        #endregion Private Members

        #region Constructors

        public DefenseMappingManager()
        {
        }


        #endregion Constructors

        #region Properties

        internal static ArcGIS.Desktop.DefenseMapping.ServiceContracts.IDefenseMappingService DefenseMappingService
        {
            get
            {
                // The lookup runs on first access and is repeated on later reads only while it
                // still yields null.
                if (_defenseService == null)
                {
                    _defenseService = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IDefenseMappingService>();
                }
                return _defenseService;
            }
        }

        #endregion Properties

        #region Methods

        private static void Call(Action f)
        {
            try
            {
                // The when filter is evaluated before unwinding, so COM errors that CanTranslate
                // rejects propagate with their original type and stack.
                f();
            }
            catch (System.Runtime.InteropServices.COMException e) when (ExceptionHandler.CanTranslate(e))
            {
                throw ExceptionHandler.Translate(e);
            }
        }

        private static T Call<T>(Func<T> f)
        {
            try
            {
                return f();
            }
            catch (System.Runtime.InteropServices.COMException e) when (ExceptionHandler.CanTranslate(e))
            {
                throw ExceptionHandler.Translate(e);
            }
        }

        /// <summary>
        /// If called on the worker thread, the action is executed directly on the worker thread.
        /// Otherwise the action is queued as a QueuedTask.
        /// </summary>
        /// <param name="f">The action to perform</param>
        /// <param name="progressor">An optional progressor; when omitted no progress is shown</param>
        /// <returns></returns>
        private static Task MainCallAsync(Action f, Progressor progressor = null)
        {
            // On the worker thread the action runs synchronously, so its exceptions reach the
            // caller directly instead of being carried in the returned task.
            if (QueuedTask.OnWorker)
            {
                Call(f);
                return Task.CompletedTask;
            }
            // A null progressor becomes Progressor.None, and any exception from Call surfaces when
            // the queued task is awaited.
            return QueuedTask.Run(() => Call(f), progressor ?? Progressor.None, TaskCreationOptions.None);
        }

        #endregion Methods
  }
}
