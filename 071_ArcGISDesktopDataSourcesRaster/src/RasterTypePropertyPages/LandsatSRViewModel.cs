/*
 * Edits three mask settings of a raster type's property set: whether to apply a mask, and the
 * mask's minimum and maximum values. InitializeAsync copies any stored values into the properties
 * and then clears the modified flag. CommitAsync writes all three back only after a change. Each
 * property setter marks the page modified.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Diagnostics;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    internal class LandsatSRViewModel : RasterTypePropertyPageBase
    {

        #region Members
        /// <summary>
        /// These defaults apply when the property set holds no value: the mask range is 0 to 10000
        /// and the mask is off.
        /// </summary>
        private int _maskMinValue = 0;
        private int _maskMaxValue = 10000;
        private bool _applyMask = false;
        #endregion

        #region Constructor/Destructor

        public LandsatSRViewModel()
        {
        }

        ~LandsatSRViewModel()
        {
        }

        #endregion
        #region RasterTypePropertyPageBase
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            if (RasterTypePropertiesManager == null)
                return;

            INativePropertySet rasterTypeProperties = RasterTypePropertiesManager.GetRasterTypeProperties();
            if (rasterTypeProperties == null)
                return;

            // Each stored value is unboxed with a direct cast, so it must be a boxed bool or int;
            // absent keys keep the defaults.
            object val = rasterTypeProperties.GetValue("ApplyMask");
            if (val != null)
                ApplyMask = (bool)val;

            val = rasterTypeProperties.GetValue("MaskMinValue");
            if (val != null)
                MaskMinValue = (int)val;

            val = rasterTypeProperties.GetValue("MaskMaxValue");
            if (val != null)
                MaskMaxValue = (int)val;
            // Clears the flag the setters just raised, so loading alone does not trigger a write.
            IsModified = false;
        }

        /// <summary>
        /// Returns a completed task on every path. The values are written in the order ApplyMask,
        /// MaskMinValue, MaskMaxValue, so a throw partway through leaves the earlier keys already
        /// set.
        /// </summary>
        protected override Task CommitAsync()
        {
            if (!IsModified || RasterTypePropertiesManager == null)
                return Task.FromResult(0);
            // Failures while writing are traced and shown to the user.
            try
            {
                INativePropertySet rasterTypeProperties = RasterTypePropertiesManager.GetRasterTypeProperties();
                if (rasterTypeProperties != null)
                {
                    rasterTypeProperties.SetValue("ApplyMask", ApplyMask);
                    rasterTypeProperties.SetValue("MaskMinValue", MaskMinValue);
                    rasterTypeProperties.SetValue("MaskMaxValue", MaskMaxValue);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("LandsatSRViewModel::Commit Failed");
                Trace.WriteLine(e.Message);
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(e.Message);
            }

            return Task.FromResult(0);
        }

        /// <summary>
        /// SetProperty notifies bindings through the ApplyMask expression before the page is
        /// flagged modified.
        /// </summary>
        public bool ApplyMask
        {
            get { return _applyMask; }
            set
            {
                SetProperty(ref _applyMask, value, () => ApplyMask);
                IsModified = true;
            }
        }

        public int MaskMinValue
        {
            get { return _maskMinValue; }
            // IsModified is set on every assignment; InitializeAsync clears it after loading.
            set
            {
                SetProperty(ref _maskMinValue, value, () => MaskMinValue);
                IsModified = true;
            }
        }

        public int MaskMaxValue
        {
            get { return _maskMaxValue; }
            set
            {
                SetProperty(ref _maskMaxValue, value, () => MaskMaxValue);
                IsModified = true;
            }
        }
        #endregion
    }
}
