/*
 * Carries a failed video connection's cause with a user-facing title and message, falling back to
 * general loading-error texts, plus whether the user cancelled.
 */
using System;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;

namespace ArcGIS.Desktop.FullMotionVideo
{
    internal class VideoConnectionException : Exception
    {
        public VideoConnectionException(string message, Exception inner, string eTitle = null, string eMessage = null, bool uCancelled = false)
            : base(message, inner)
        {
            UserCancelled = uCancelled;
            ErrorTitle = eTitle ?? FMVNotificationResources.LoadingErrorMessageTitle;
            ErrorMessage = eMessage ?? FMVNotificationResources.LoadingErrorMessageGeneral;
        }

        public bool UserCancelled { get; private set; }

        public string ErrorTitle { get; private set; }

        public string ErrorMessage { get; private set; }
    }
}
