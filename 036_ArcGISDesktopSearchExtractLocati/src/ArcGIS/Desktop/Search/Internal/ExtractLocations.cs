/*
 * Wraps an extract-locations service obtained from the service manager, forwarding each request
 * after a thread check and turning COM failures into managed exceptions. The constructor looks up
 * the service and registers this object with Advise, and Dispose unregisters it, so calls belong
 * between the two. Reading file text, converting coordinates, extracting features, appending to a
 * layer, getting attribute matching info and converting features to locations all forward to the
 * one shared service field. Every forwarding method except getFileText catches COMException and
 * rethrows what TranslateException maps its result code to.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Search.ExtractLocations;
using ArcGIS.Desktop.Search.Internal.ServiceContracts;

namespace ArcGIS.Desktop.Search.Internal
{
    internal class ExtractLocations : ILocateXTSync, IDisposable
    {
        /// <summary>
        /// Set once in the constructor and shared by every forwarding method and by Dispose.
        /// </summary>
        private ILocateXTService _service;

        /// <summary>
        /// Result codes matched in TranslateException, each mapped to its own message resource.
        /// </summary>
        private static class LocateXTResult
        {
            internal const int LXTERR_UNEXPECTED = unchecked((int)0x80040200);
            internal const int LXTERR_OPENFEATCLASS = unchecked((int)0x8004F001);
            internal const int LXTERR_OPENWORKSPACE = unchecked((int)0x8004F002);
            internal const int LXTERR_OPENSHAPEFILE = unchecked((int)0x8004F003);
            internal const int LXTERR_RETRIEVINGFEATURE = unchecked((int)0x8004F004);
            internal const int LXTERR_EDIT = unchecked((int)0x8004F005);
        }

        /// <summary>
        /// Standard COM abort code, translated so a cancelled service call surfaces as a normal
        /// .NET cancellation.
        /// </summary>
        private const int E_ABORT = unchecked((int)0x80004004);

        #region Internal call interface
        internal ExtractLocations()
        {
            // The service must be found before Advise can register this object with it as its
            // ILocateXTSync partner.
            _service = ServiceManager.Find<ILocateXTService>();
            (_service as IDesktopServiceRegisterSync).Advise(this);
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            // The as-cast with a null check lets Dispose return quietly, without calling Unadvise,
            // when the service does not support registration.
            IDesktopServiceRegisterSync ltxo = _service as IDesktopServiceRegisterSync;
            if (ltxo != null)
                ltxo.Unadvise();
        }
        #endregion

        public string getFileText(string filepath)
        {
            Interop.ThrowOnWrongThread();
            // Both a null path and an empty path give ArgumentNullException before the service is
            // reached; this method translates no COM errors.
            if (string.IsNullOrEmpty(filepath))
                throw new ArgumentNullException();
            return _service.GetFileText(filepath);
        }

        public bool convertCoords(ref ConvertCoordParams ccp)
        {
            Interop.ThrowOnWrongThread();
            try
            {
                // ccp is passed by ref, so values the service writes back reach the caller; only
                // COMException is translated and other exceptions pass through unchanged.
                return _service.ConvertCoord(ref ccp);
            }
            catch (COMException ce)
            {
                throw TranslateException(ce);
            }
        }

        public void ExtractFeatures(ref ExtractParams ep, XYUnit[] xyUnits,
            ListTerm[] listTerms, EraListTerm[] eraListTerms)
        {
            Interop.ThrowOnWrongThread();
            try
            {
                // ep is passed by ref for the same write-back, while the unit and term arrays go
                // to the service as given.
                _service.ExtractFeatures(ref ep, xyUnits, listTerms, eraListTerms);
            }
            catch (COMException e)
            {
                throw TranslateException(e);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void AppendToExistingLayer(ref ExtractParams ep)
        {
            Interop.ThrowOnWrongThread();
            try
            {
                _service.AppendToExistingLayer(ref ep);
            }
            catch (COMException ce)
            {
                throw TranslateException(ce);
            }
        }

        public string[] GetAttribMatchingInfo([In, Out] ref ExtractParams ep)
        {
            Interop.ThrowOnWrongThread();
            try
            {
                return _service.GetAttribMatchingInfo(ref ep);
            }
            catch (COMException ce)
            {
                throw TranslateException(ce);
            }
        }

        public int FeaturesToLocations(ref FeaturesToLocationsParams ftlp)
        {
            Interop.ThrowOnWrongThread();
            try
            {
                return _service.FeaturesToLocations(ref ftlp);
            }
            catch (COMException ce)
            {
                throw TranslateException(ce);
            }
        }

        internal Exception TranslateException(Exception e)
        {
            // Example: a COMException whose code is LXTERR_OPENWORKSPACE becomes a
            // LocateXTServiceException with the ErrorGDB message and the original exception
            // attached, while E_ABORT becomes a bare OperationCanceledException.
            return ExceptionTranslator.Translate(e, (int hr) =>
            {
                switch (hr)
                {
                    case E_ABORT:
                        return (new OperationCanceledException());
                    case LocateXTResult.LXTERR_UNEXPECTED:
                        return (new LocateXTServiceException(ExtractLocationsRes.ErrorUnexpected, e, default(MessageType)));
                    case LocateXTResult.LXTERR_OPENFEATCLASS:
                        return (new LocateXTServiceException(ExtractLocationsRes.ErrorFeatureClass, e, default(MessageType)));
                    case LocateXTResult.LXTERR_OPENWORKSPACE:
                        return (new LocateXTServiceException(ExtractLocationsRes.ErrorGDB, e, default(MessageType)));
                    case LocateXTResult.LXTERR_OPENSHAPEFILE:
                        return (new LocateXTServiceException(ExtractLocationsRes.ErrorShapefile, e, default(MessageType)));
                    case LocateXTResult.LXTERR_RETRIEVINGFEATURE:
                        return (new LocateXTServiceException(ExtractLocationsRes.ErrorRetrievingFC, e, default(MessageType)));
                    case LocateXTResult.LXTERR_EDIT:
                        return (new LocateXTServiceException(ExtractLocationsRes.ErrorEditing, e, default(MessageType)));
                }
                // Codes outside this switch map to null, leaving the outcome to
                // ExceptionTranslator.
                return null;
            });
        }

        /// <summary>
        /// The results passed in are neither read nor stored.
        /// </summary>
        void ILocateXTSync.OnContentsUpdated(string[] results)
        {
            //Stub for implementation of interface
        }
    }
}
