/*
 * Prepares the orthomosaic parameters when loading. Outside reality mapping, it adds an extent
 * picker and applies the stored extent, then adds pyramid properties and subscribes to changes
 * before the base initialization runs.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;



namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    partial class OrthoProdMosaicViewModel : OrthoProdProviderBase
    {
        #region Pyramid settings

        async Task OnLoad()
        {
            #region Mosaicking specific
            if ( !OWPWizardData.IsRealityMapping )
            {
                // Extent parameter
                DataSourcesRasterUtils.AddExtentPicker( Settings.OrthomosaicParams );

                // If Extent holds anything other than a string, the cast passes null.
                await DataSourcesRasterUtils.SetExtentAsync( Settings.OrthomosaicParams, Settings.OrthomosaicParams.Extent as string );
            }
            #endregion

            // Generate pyramid properties
            OrthoUtils.AddPyramidBuilderProps( Settings.OrthomosaicParams );

            ((INotifyPropertyChanged)Settings.OrthomosaicParams).PropertyChanged += OnSettingsChanged;

            // Base initialization runs last, with the change handler already attached.
            await base.InitializeAsync();
        }
        #endregion
    }
}
