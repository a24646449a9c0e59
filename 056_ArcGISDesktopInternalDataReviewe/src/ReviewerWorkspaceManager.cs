/*
 * Provides Data Reviewer workspace operations on top of a workspace service found through
 * ServiceManager: listing sessions and versions, validating a workspace, checking for 64-bit
 * object IDs, clearing schema locks, committing features, and reading descriptions and table
 * names. Each synchronous method calls Interop.ThrowOnWrongThread, and its Async twin reaches it
 * through QueuedTask.Run with a progressor; the remaining methods queue their own service call.
 * Most COM failures are converted by ExceptionHandler.TranslateReviewerException, while validation
 * returns a result object instead of throwing. The constructor advises the service with this
 * instance as its sync target and Dispose unadvises it, so the two bracket the manager's lifetime.
 */
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.DataReviewer.Exceptions;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
    internal class ReviewerWorkspaceManager : IReviewerWorkspaceSync, IDisposable
    {
        #region Private Variables
        /// <summary>
        /// A single service instance is shared by all methods; it is set once in the constructor
        /// and never looked up again.
        /// </summary>
        private IReviewerWorkspaceService _reviewerWorkspaceService;

        #endregion

        #region Constructor
        internal ReviewerWorkspaceManager()
        {
            // Advise registers this object for IReviewerWorkspaceSync callbacks such as
            // OnReviewerWorkspaceValidated; Dispose undoes it.
            _reviewerWorkspaceService = ServiceManager.Find<IReviewerWorkspaceService>();
            (_reviewerWorkspaceService as IDesktopServiceRegisterSync).Advise(this);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The empty-path check runs on the caller's thread, so it throws at the call instead of
        /// faulting the task.
        /// </summary>
        public Task<IList<Session>> GetSessionsAsync(string strConnectionFile, IList<int> listSessionIDs, Progressor prog)
        {
            if (string.IsNullOrEmpty(strConnectionFile))
            {
                throw new ArgumentNullException("strConnectionFile is null or empty");
            }

            return QueuedTask.Run(() =>
            {
                return GetSessions(strConnectionFile, listSessionIDs);
            }, prog);
        }

        /// <summary>
        /// A null listSessionIDs is passed to the service as a null array, and any service error is
        /// translated before it leaves.
        /// </summary>
        public IList<Session> GetSessions(string strConnectionFile, IList<int> listSessionIDs)
        {
            Interop.ThrowOnWrongThread();

            int[] layers = listSessionIDs != null ? listSessionIDs.ToArray() : null;
            Object[,] sessions = null;

            try
            {
                sessions = _reviewerWorkspaceService.GetSessions(strConnectionFile, layers);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.TranslateReviewerException(e);
            }

            var lstSessions = new List<Session>();
            if (sessions != null)
            {
                // The service returns one row per session, and GetUpperBound(0) is the last row
                // index, so rows 0 to 2 give a count of 3.
                int upperBound = sessions.GetUpperBound(0) + 1;

                for (int i = 0; i < upperBound; i++)
                {
                    // Columns 0 to 3 of each row go to the Session constructor in order; the array
                    // is rectangular, so every row has the same number of columns.
                    Session session = new Session(sessions[i, 0], sessions[i, 1], sessions[i, 2], sessions[i, 3]);
                    lstSessions.Add(session);
                }
            }

            return lstSessions;
        }

        /// <summary>
        /// Service failures never throw here: every caught exception leaves IsValid false and puts
        /// its message in ValidationErrorMessage. Only a null or empty path, or a call from the
        /// wrong thread, throws.
        /// </summary>
        public ValidationResult ValidateReviewerWorkspace(string reviewerWorkspacePath)
        {
            if (string.IsNullOrEmpty(reviewerWorkspacePath))
            {
                throw new ArgumentNullException();
            }
            Interop.ThrowOnWrongThread();
            bool reviewerisValid = false;
            string errorMessage = "";
            ValidationResult result = new ValidationResult();
            try
            {
                reviewerisValid = _reviewerWorkspaceService.ValidateReviewerWorkspace(reviewerWorkspacePath);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // The COM HRESULT is cast to reviewerErrors to pick a localized message, and
                // unrecognized codes fall back to the invalid-workspace text.
                switch ((reviewerErrors)e.HResult)
                {
                    case reviewerErrors.E_REV_INVALIDWORKSPACE:
                        errorMessage = DataReviewerRes.InvalidWorkspace;
                        break;
                    case reviewerErrors.E_REV_OUTOFDATEWORKSPACE:
                        errorMessage = DataReviewerRes.OutOfDateReviewerWorkspace;
                        break;
                    case reviewerErrors.E_REV_MISSINGTABLES:
                        errorMessage = DataReviewerRes.MissingTablesInReviewerWorkspace;
                        break;
                    case reviewerErrors.E_REV_MISSINGWORKSPACE:
                        // The missing-workspace case reuses the default FileNotFoundException
                        // message rather than a local resource.
                        var missingWorkspaceException = new FileNotFoundException();
                        errorMessage = missingWorkspaceException.Message;
                        break;
                    default:
                        errorMessage = DataReviewerRes.InvalidWorkspace;
                        break;
                }

                // ValidationErrorType is set only here and for FileNotFoundException; the other
                // catches leave it at its default.
                result.ValidationErrorType = (reviewerErrors)e.HResult;
            }
            catch (ArgumentException argEx)
            {
                errorMessage = argEx.Message;
            }
            catch (FileNotFoundException fileNotFoundEx)
            {
                errorMessage = fileNotFoundEx.Message;
                result.ValidationErrorType = reviewerErrors.E_REV_MISSINGWORKSPACE;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            // reviewerisValid stays false whenever an exception was caught, so only a service call
            // that returns true yields a valid result.
            result.IsValid = reviewerisValid;
            result.ValidationErrorMessage = errorMessage;
            return result;

        }

        public Task<ValidationResult> ValidateReviewerWorkspaceAsync(string strWorkspaceConnectionFilePath, Progressor prog)
        {
            if (string.IsNullOrEmpty(strWorkspaceConnectionFilePath))
            {
                throw new ArgumentNullException();
            }

            return QueuedTask.Run(() =>
            {
                return ValidateReviewerWorkspace(strWorkspaceConnectionFilePath);
            }, prog);
        }

        /// <summary>
        /// Returns the service's answer directly; unlike GetSessions, exceptions are not translated
        /// here.
        /// </summary>
        public bool ReviewerWorkspaceHas64BitOID(string reviewerWorkspacePath)
        {
            if (string.IsNullOrEmpty(reviewerWorkspacePath))
            {
                throw new ArgumentNullException();
            }
            Interop.ThrowOnWrongThread();
            bool revWkspHas64BitOID = false;

            revWkspHas64BitOID = _reviewerWorkspaceService.ReviewerWorkspaceContains64BitOID(reviewerWorkspacePath);

            return revWkspHas64BitOID;
        }

        /// <summary>
        /// The path is checked on the caller's thread, while the lookup and its thread guard run on
        /// QueuedTask.
        /// </summary>
        public Task<bool> ReviewerWorkspaceHas64BitOIDAsync(string strWorkspaceConnectionFilePath, Progressor prog)
        {
            if (string.IsNullOrEmpty(strWorkspaceConnectionFilePath))
            {
                throw new ArgumentNullException();
            }

            return QueuedTask.Run(() =>
            {
                return ReviewerWorkspaceHas64BitOID(strWorkspaceConnectionFilePath);
            }, prog);
        }

        /// <summary>
        /// An empty path does nothing and service exceptions are swallowed, so callers never learn
        /// whether locks were cleared. No thread check is made here; the async form queues the same
        /// call instead.
        /// </summary>
        internal void ClearWorkspaceSchemaLocks2(string strConnectionFile)
        {
            if (string.IsNullOrEmpty(strConnectionFile))
            {
                return;
            }

            try
            {
                _reviewerWorkspaceService.ClearWorkspaceSchemaLocks(strConnectionFile);
            }
            catch
            { }
        }

        /// <summary>
        /// Behaves the same as ClearWorkspaceSchemaLocks2, but the service call runs on QueuedTask
        /// and the method can be awaited.
        /// </summary>
        internal async Task ClearWorkspaceSchemaLocksAsync(string strConnectionFile)
        {
            if (string.IsNullOrEmpty(strConnectionFile))
            {
                return;
            }

            await QueuedTask.Run(() =>
            {
                try
                {
                    _reviewerWorkspaceService.ClearWorkspaceSchemaLocks(strConnectionFile);
                }
                catch
                { }
            });
        }

        /// <summary>
        /// Only COMException is translated; other exceptions fault the task unchanged. The
        /// progressor is handed to QueuedTask.Run for the duration of the queued call.
        /// </summary>
        public Task CommitFeatures(int repositoryId, string layerPath, string reviewerPath, int sessionId, int[] OIDs, string description, string notes, int severity, CancelableProgressor progressor)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    _reviewerWorkspaceService.CommitFeatures(repositoryId, layerPath, reviewerPath, sessionId, OIDs, description, notes, severity);
                }
                catch (System.Runtime.InteropServices.COMException comEx)
                {
                    throw ExceptionHandler.TranslateReviewerException(comEx);
                }
            }, progressor);
        }

        /// <summary>
        /// The service's boolean result is returned through the task. COM errors are translated,
        /// and any other exception is rethrown.
        /// </summary>
        public Task<bool> CommitMissingFeature(int repositoryId, string layerPath, string reviewerPath, int sessionId, string subtype, string description, string notes, string geometry, int severity)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    return _reviewerWorkspaceService.CommitMissingFeature(repositoryId, layerPath, reviewerPath, sessionId, subtype, description, notes, geometry, severity);
                }
                catch (Exception ex)
                {
                    if (ex is System.Runtime.InteropServices.COMException)
                    {
                        throw ExceptionHandler.TranslateReviewerException(ex);
                    }

                    throw ex;
                }
            });
        }

        /// <summary>
        /// Always completes with a list. The list is empty for an empty connection path, a null
        /// service result, or any exception, which is written to the event log when logging is
        /// enabled.
        /// </summary>
        internal async Task<List<string>> GetAdminDescriptions(string strConnectionFile, reviewerDescriptionType descType)
        {
            try
            {
                List<string> listDescriptions = new List<string>();
                if (string.IsNullOrEmpty(strConnectionFile))
                {
                    return listDescriptions;
                }

                string[] descriptions = await QueuedTask.Run(() =>
                {
                    return _reviewerWorkspaceService.GetAdminDescriptions(strConnectionFile, descType);
                });

                if (descriptions != null)
                {
                    listDescriptions.AddRange(descriptions);
                }

                return listDescriptions;
            }
            catch(Exception ex)
            {
                if (ArcGIS.Desktop.Framework.Utilities.EventLog.IsEnabled)
                {
                    ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error, ex.Message + Environment.NewLine + ex.StackTrace, false);
                }

                return new List<string>();
            }
        }

  

        /// <summary>
        /// Returns false without calling the service when repositoryId is negative or either string
        /// is empty; 0 is accepted as an id.
        /// </summary>
        internal async Task<bool> SpatialReferenceIsCompatible(int repositoryId, string reviewerPath, string geometry)
        {
            if (repositoryId < 0 ||  string.IsNullOrEmpty(reviewerPath) || string.IsNullOrEmpty(geometry))
            {
                return false;
            }

            var spatialRefCompatible = await QueuedTask.Run(() =>
            {
                return _reviewerWorkspaceService.SpatialReferenceIsCompatible(repositoryId, reviewerPath, geometry);
            });

            return spatialRefCompatible;
        }

        public void OnReviewerWorkspaceValidated(bool blnIsValid, string strWorkspaceConnectionFilePath, string strValidationErrorMessage)
        {
        }

        public void Dispose()
        {
            var registerService = _reviewerWorkspaceService as IDesktopServiceRegisterSync;
            if (registerService != null)
                registerService.Unadvise();
        }

        /// <summary>
        /// tableNames is assigned through the out argument inside the queued lambda and read after
        /// the await. Any failure is wrapped in an exception that carries the localized message,
        /// with the original as the inner exception.
        /// </summary>
        public async Task<string[]> GetReviewerTableNamesAsync(string workspaceConnectionFilePath, bool includeReviewerDatasetName, ServiceContracts.revTableType[] tableEnumerations)
        {
            string[] tableNames;
            try
            {
                tableNames = null;
                await QueuedTask.Run(() =>
                {
                    _reviewerWorkspaceService.GetReviewerTableNames(workspaceConnectionFilePath, includeReviewerDatasetName, tableEnumerations, out tableNames);
                });
                return tableNames;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ReviewerResultsSymbolizationRes.ErrorRetrievingRevTableNames, ex);
            }
        }
        #region Versioning 
        /// <summary>
        /// Maps each service row to a VersionInfo. Columns 0, 1 and 4 give the name, description
        /// and parent name, each of which may be null. Column 2 is unboxed to VersionAccessLevel
        /// and column 3 to int.
        /// </summary>
        public IList<VersionInfo> GetVersionInfos(string strWorkspaceConnectionFilePath)
        {
            if (string.IsNullOrEmpty(strWorkspaceConnectionFilePath))
            {
                throw new ArgumentNullException();
            }

            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            object[,] versions = null;

            try
            {
                versions = _reviewerWorkspaceService.GetVersionInfos(strWorkspaceConnectionFilePath);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.TranslateReviewerException(e);
            }

            List<VersionInfo> versionInfos = new List<VersionInfo>();
            if (versions != null)
            {
                int upperBound = versions.GetUpperBound(0) + 1;

                for (int i = 0; i < upperBound; i++)
                {
                    VersionInfo info = new VersionInfo();
                    info.Name = versions[i, 0]?.ToString();
                    info.Description = versions[i, 1]?.ToString();
                    info.VersionAccess = (VersionAccessLevel)versions[i, 2];
                    // Only the value 1 counts as owner.
                    info.IsOwner = (int)versions[i, 3] == 1;
                    info.ParentVersionName = versions[i, 4]?.ToString();

                    // Public versions are always kept, and other access levels only when IsOwner
                    // is true; for example, a row whose access is not Public and whose column 3 is
                    // 0 is dropped.
                    if (info.VersionAccess == VersionAccessLevel.Public)
                    {
                        versionInfos.Add(info);
                    }
                    else
                    {
                        if (info.IsOwner)
                        {
                            versionInfos.Add(info);
                        }
                    }
                }
            }

            return versionInfos;
        }

        /// <summary>
        /// As with the other Async wrappers, the empty-path check throws synchronously before
        /// anything is queued.
        /// </summary>
        public Task<IList<VersionInfo>> GetVersionInfosAsync(string strWorkspaceConnectionFilePath, Progressor prog)
        {
            if (string.IsNullOrEmpty(strWorkspaceConnectionFilePath))
            {
                throw new ArgumentNullException();
            }

            return QueuedTask.Run(() =>
            {
                return GetVersionInfos(strWorkspaceConnectionFilePath);
            },prog);
        }

        /// <summary>
        /// The service fills a fresh VersionInfo passed by ref, and errors are translated before
        /// they leave.
        /// </summary>
        public VersionInfo GetCurrentVersionInfo(string strWorkspaceConnectionFilePath)
        {
            if (string.IsNullOrEmpty(strWorkspaceConnectionFilePath))
            {
                throw new ArgumentNullException();
            }

            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            VersionInfo info = new VersionInfo();
             
            try
            {
                _reviewerWorkspaceService.GetCurrentVersionInfo(strWorkspaceConnectionFilePath, ref info);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.TranslateReviewerException(e);
            }

            return info;
        }

        public Task<VersionInfo> GetCurrentVersionInfoAsync(string strWorkspaceConnectionFilePath, Progressor prog)
        {
            if (string.IsNullOrEmpty(strWorkspaceConnectionFilePath))
            {
                throw new ArgumentNullException();
            }

            return QueuedTask.Run(() =>
            {
                return GetCurrentVersionInfo(strWorkspaceConnectionFilePath);
            }, prog);
        }
        #endregion
        #endregion
    }
}
