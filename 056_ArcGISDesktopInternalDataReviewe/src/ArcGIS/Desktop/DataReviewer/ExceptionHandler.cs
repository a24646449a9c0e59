/*
 * Turns a failure raised by the reviewer service into a typed exception that the rest of the
 * module can catch. A COMException whose HResult matches a defined reviewerErrors value becomes a
 * dataset, field or extent exception with a localized message, and the COM error is kept as the
 * inner exception. An AggregateException is flattened, and any other exception is returned
 * unchanged.
 */
using System;
using Exceptions = System.Runtime.InteropServices;
using ArcGIS.Desktop.DataReviewer.LocalResources;

namespace ArcGIS.Desktop.DataReviewer
{
    internal sealed class ExceptionHandler
    {
        public static Exception TranslateReviewerException(Exception e)
        {
            if (( e as Exceptions.COMException) != null)
            {
                // Enum.IsDefined checks the HResult against the declared reviewerErrors values, so
                // an unknown COM code skips the switch and comes back as it is.
                if(Enum.IsDefined(typeof(ServiceContracts.reviewerErrors), e.HResult))
                {
                    switch ((ServiceContracts.reviewerErrors)e.HResult)
                    {
                        // Missing tables and an invalid workspace share one message.
                        case ServiceContracts.reviewerErrors.E_REV_MISSINGTABLES:
                        case ServiceContracts.reviewerErrors.E_REV_INVALIDWORKSPACE:
                            return new InvalidReviewerDatasetException(DataReviewerRes.InvalidReviewerWorkspace, e);
                        case ServiceContracts.reviewerErrors.E_REV_OUTOFDATEWORKSPACE:
                            return new InvalidReviewerDatasetException(DataReviewerRes.OutOfDateReviewerWorkspace, e);
                        case ServiceContracts.reviewerErrors.E_REV_MISSINGSESSIONFIELD:
                            return new MissingReviewerField(DataReviewerRes.MissingFieldInSessionTable, e);
                        case ServiceContracts.reviewerErrors.E_REV_NOFEATUREEXTENT:
                            return new InvalidFeatureExtent(DataReviewerRes.UnableToGetGeometryExtent, e);
                        default:
                            return e;
                    }
                }
                else
                {
                    return e;
                }
            }
            else if (e is AggregateException)
            {
                // Flatten merges nested aggregates into one exception whose inner list holds no
                // further aggregates.
                return (e as AggregateException).Flatten();
            }
            else
            {
                return e;
            }
        }
    }    
}
