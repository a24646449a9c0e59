/*
 * Static entry points for the add-in module. It caches its own instance and the license result,
 * exposes the mapping module through an internal interface and provides a lazily loaded crosshair
 * cursor. It also has commands that open the replace-colors dialog for all items or for one
 * project item type. Buttons such as DefenseButton read IsLicensed on every update, so the check
 * runs once and its result is reused.
 */
using System;
using ArcGIS.Desktop.DefenseMapping.Internal.Views;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.DefenseMapping.Internal.Dialogs;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.DefenseMapping.Internal
{
    /// <summary>
    /// This is the Defense Mapping specific module.
    /// </summary>
    public partial class DefenseMappingModule : ArcGIS.Desktop.Framework.Contracts.Module
    {
        #region Private Members

        /// <summary>
        /// Filled on the first read of This; it stays null, and is looked up again, while the
        /// module is not found or is not this type.
        /// </summary>
        private static DefenseMappingModule _thisModule;

        /// <summary>
        /// Lazy defers loading the cursor resource until the first Value access and then reuses the
        /// same cursor.
        /// </summary>
        static readonly internal Lazy<System.Windows.Input.Cursor> CrosshairCursor = new(() => ArcGIS.Desktop.DefenseMapping.Internal.Utilities.Utils.GetCursor("/ArcGIS.Desktop.Editing;component/Cursors/crosshair.cur"));

        /// <summary>
        /// Null means not yet checked; once it is set to true or false, the license check is never
        /// repeated during the session.
        /// </summary>
        private static bool? _isLicensed;
        #endregion

        #region Constructors
        private DefenseMappingModule()
        { }
        #endregion

        /// <summary>
        /// provides a convenient way for this module to access itself without having
        /// to use the FrameworkApplication.FindModule call everywhere.
        /// </summary>
        internal static DefenseMappingModule This
        {
            get
            {
                if (_thisModule == null)
                {
                    // The as cast yields null rather than throwing when the found module is of
                    // another type.
                    _thisModule = FrameworkApplication.FindModule("esri_defensemapping_defensemodule") as DefenseMappingModule;
                }

                return _thisModule;
            }
        }

        internal static ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule MappingInternal
        {
            get
            {
                // Looked up on every read rather than cached; it returns null when the mapping
                // module is missing or does not implement the interface.
                return (ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_mapping") is ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule mappingModuleInt) ? mappingModuleInt : null;
            }
        }

        internal static bool IsLicensed
        {
            get
            {
                if (!_isLicensed.HasValue)
                {
                    try
                    {
                        // True if any one of the three license codes is checked out; || stops at
                        // the first match, so later codes are queried only when earlier ones are
                        // not.
                        _isLicensed = ArcGIS.Core.Licensing.LicenseInformation.IsCheckedOut((ArcGIS.Core.Licensing.LicenseCodes)97) ||
                                 ArcGIS.Core.Licensing.LicenseInformation.IsCheckedOut((ArcGIS.Core.Licensing.LicenseCodes)46) ||
                                 ArcGIS.Core.Licensing.LicenseInformation.IsCheckedOut((ArcGIS.Core.Licensing.LicenseCodes)49);
                    }
                    catch (Exception ex)
                    {
                        // A failed check is logged and cached as unlicensed, so the error is
                        // written once and buttons stay disabled without retrying.
                        ArcGIS.Desktop.Framework.Utilities.EventLog.Write((ArcGIS.Desktop.Framework.Utilities.EventLog.EventType)0, String.Format("Error checking if PM extension license is checked out. {0}", ex.Message), false);
                        _isLicensed = false;
                    }
                }

                return _isLicensed.HasValue ? _isLicensed.Value : false;
            }
        }

        internal void ReplaceColors()
        {
            DialogManager.ShowDialog(new ReplaceColorsDialogViewModel(), null, null);
        }

        internal void ReplaceColorsLayout()
        {
            // These variants differ from ReplaceColors only in the ProjectItemType they pass to
            // the view model's constructor.
            DialogManager.ShowDialog(new ReplaceColorsDialogViewModel(ProjectItemType.layout), null, null);
        }

        internal void ReplaceColorsMap()
        {
            DialogManager.ShowDialog(new ReplaceColorsDialogViewModel(ProjectItemType.map), null, null);
        }

        internal void ReplaceColorsStyle()
        {
            DialogManager.ShowDialog(new ReplaceColorsDialogViewModel(ProjectItemType.style), null, null);
        }
    }
}
