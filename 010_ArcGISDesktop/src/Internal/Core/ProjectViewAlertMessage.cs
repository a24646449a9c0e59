using System;

// OVERVIEW: 
// Object holding custom alert message for project warnings.
// This is a POD to facilitate messaging between view models and views, but can contain other user defined properties
// which could be used for other information to transfer.
// This class can be extended for more customized properties, or over-ridden to make the Message and/or DetailedMessage read-only

namespace ArcGIS.Desktop.Internal.Core
{
    /// <summary>
    /// Carries an alert text and its longer detail between a view model and its view. Both members
    /// are virtual so a subclass can make them read-only.
    /// </summary>
    internal class ProjectViewAlertMessage
    {
        #region Interface

        /// <summary>
        /// Get/Set Alert message for displaying on the UI.
        /// </summary>
        public virtual string Message { get; set; }

        /// <summary>
        /// Gets/Sets the message to show to the user on the details of the message.
        /// </summary>
        public virtual string DetailedMessage { get; set; }

        #endregion Interface
    }
}
