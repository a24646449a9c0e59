/*
 * Loads a processing properties page from the two-item Data array: raster type properties first,
 * then a shared info object. InitializeAsync copies the template, format flags, download options,
 * vector field, orthorectification, pansharpening and footprint settings into Properties. It also
 * fills the template list, loads vector field variables and attaches change handlers to both
 * Properties and the shared object. Finally it clears the modified flag before the base page
 * initializes.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery.RasterType
{
    internal partial class ProcessingPropertiesPageViewModel : Page
    {
        protected override async Task InitializeAsync()
        {
            // Data is always expected to be an array of length two with
            // the first property being the raster type properties dictionary and
            // the second being an observable object
            _rasterTypeProps = ((object[])Data)?[0];
            // A null Data yields null here, which ends initialization below. A Data that is not an
            // object array throws on the cast, and an array shorter than two throws on the index.
            _sharedInfoWatchObj = ((object[])Data)?[1];

            // Guard against null properties or shared info
            if (_rasterTypeProps == null || _sharedInfoWatchObj == null)
                return;
            
            // Processing template
            Properties.ProcessingTemplate = _rasterTypeProps.ProcessingTemplate;

            // Create master list of processing templates
            PopulateProcessingTemplates(_rasterTypeProps.ProductType);

            // Set other shared properties
            Properties.IsSAT = _sharedInfoWatchObj.IsSAT;
            Properties.IsSCI = _sharedInfoWatchObj.IsSCI;
            Properties.IsNITF = _sharedInfoWatchObj.IsNITF;
            Properties.IsCreatingDynImgColl = _sharedInfoWatchObj.IsCreatingDynImgColl; // Indicates we're creating a dynamic image collection
            // Derived from the ProcessingTemplate copied above, so it must come after that
            // assignment.
            Properties.IsVF = VFConsts.IsVF(Properties.ProcessingTemplate); // Vector Field

            // Awaited after IsVF is set and before the change handlers are attached.
            await PopulateVFVariablesAsync();

            // Enable/disable processing template combo per item
            Properties.CanSetProcessingTemplate = HostedImageryUtils.CanChangeProcessingItemTemplate(_rasterTypeProps);
            ((System.ComponentModel.INotifyPropertyChanged)Properties).PropertyChanged += OnPropertiesChanged;
            ((System.ComponentModel.INotifyPropertyChanged)_sharedInfoWatchObj).PropertyChanged += OnPropertiesChanged;

            // One time download options per item
            Properties.ApplyDefaultStretchToEachItem = _rasterTypeProps.ApplyDefaultStretchToEachItem;
            // The handlers are already attached at this point, so any change notifications these
            // assignments raise reach OnPropertiesChanged.
            Properties.BuildOverviews = _rasterTypeProps.BuildOverviews;
            Properties.BuildFootprints = _rasterTypeProps.BuildFootprints;
            Properties.DefineNoData = _rasterTypeProps.DefineNoData;
            Properties.NoDataValue = _rasterTypeProps.NoDataValue;

            // Vector field properties
            string vfMagUVarName = _rasterTypeProps.VFMagUVarName;
            // When HasText is false, the existing Properties value is kept rather than
            // overwritten.
            if (HasText(vfMagUVarName))
                Properties.VFMagUVarName = _rasterTypeProps.VFMagUVarName;
            string vfDirVVarName = _rasterTypeProps.VFDirVVarName;
            if (HasText(vfDirVVarName))
                Properties.VFDirVVarName = _rasterTypeProps.VFDirVVarName;

            // Orthorectification
            Properties.SupportsOrthorectification = _rasterTypeProps.SupportsOrthorectification;
            Properties.OrthoElevSourceType = _rasterTypeProps.OrthoElevSourceType;
            Properties.OrthoConstZ = _rasterTypeProps.OrthoConstZ;
            Properties.OrthoElevSource = _rasterTypeProps.OrthoElevSource;
            Properties.OrthoZFactor = _rasterTypeProps.OrthoZFactor;
            Properties.OrthoZOffset = _rasterTypeProps.OrthoZOffset;
            Properties.OrthoGeoid = _rasterTypeProps.OrthoGeoid;

            // Pansharpening
            Properties.SupportsPansharpening = _rasterTypeProps.SupportsPansharpening;
            Properties.PansharpenType = _rasterTypeProps.PansharpenType;
            Properties.PSSharpenFilterType = _rasterTypeProps.PSSharpenFilterType;
            Properties.PSBandWeights = _rasterTypeProps.PSBandWeights;

            // Footprint generation
            Properties.BuildFPMinDataValue = _rasterTypeProps.BuildFPMinDataValue;
            Properties.BuildFPMaxDataValue = _rasterTypeProps.BuildFPMaxDataValue;
            Properties.BuildFPApproxNumVertices = _rasterTypeProps.BuildFPApproxNumVertices;
            Properties.BuildFPShrinkDistance = _rasterTypeProps.BuildFPShrinkDistance;

            // Cleared after every copy above, so the page starts unmodified even if loading the
            // stored values set the flag.
            base.IsModified = false;
            // Base initialization runs last, once Properties holds all the loaded values.
            await base.InitializeAsync();
        }
    }
}
