using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
    /// <summary>
    /// Per-user preferences with validation errors. Enum choices are held as ints so they serialise
    /// plainly.
    /// </summary>
    internal interface IICAPUserSettings
    {
        /// <summary>
        /// Indicates whether the symbol column should display the name or the value of a field.
        /// </summary>
        bool ShowFieldAlias { get; set; }

        /// <summary>
        /// Indicates whether the a toast notification should be show on successful completion of async code, i.e. Add Data, Compute Analysis
        /// </summary>
        bool ToastNotificationsEnabled { get; set; }

        /// <summary>
        /// Saves the settings to the user settings file.
        /// </summary>
        void Save();

        /// <summary>
        /// Property for data validation
        /// </summary>
        bool HasErrors { get; }

        /// <summary>
        /// gets an aggregate of all errors on this object as one string
        /// </summary>
        string GetAggregateErrorString();

        /// <summary>
        /// Event for data validation
        /// </summary>
        event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Property to store user option preference on method to display available collections
        /// </summary>
        int ListViewViewOption { get; set; }

        /// <summary>
        /// Property to store user option preference on method to sort available collections
        /// </summary>
        int ProjectCategorySort { get; set; }
    }
}
