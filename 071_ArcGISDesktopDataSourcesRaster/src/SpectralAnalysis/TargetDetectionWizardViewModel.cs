/*
 * Target detection wizard view model that builds a new shared data object and its five pages in a
 * fixed order when the base wizard asks for pages. Initialization and teardown defer to
 * WizardBase. Hiding the wizard uninitializes it, and finishing closes the host.
 */
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    internal class TargetDetectionWizardViewModel : WizardBase
    {
        public TargetDetectionWizardViewModel()
        {
        }

        public override Task InitializeAsync(IRealHost host)
        {
            return base.InitializeAsync(host);
        }

        public override Task UninitializeAsync()
        {
            return base.UninitializeAsync();
        }

        public override async Task<bool> OnHiddenAsync()
        {
            await UninitializeAsync();
            return true;
        }

        public override void SetHelpContextID(string helpId)
        {
            // The helpId argument is ignored, and a fixed help context ID is always passed to the
            // base.
            base.SetHelpContextID("120005494");
        }

        protected override IWizardPage CreatePage(string id)
        {
            // Returns null for every id, because this wizard supplies its pages through
            // CreatePages.
            return null;
        }

        protected override ReadOnlyObservableCollection<IWizardPage> CreatePages()
        {
            // Each call replaces WizardData with a new object, so values from an earlier run are
            // discarded, and the detection method starts as "SAM".
            WizardData = new TargetDetectionWizardData() { TargetDetectionMethod = "SAM"};

            // The list order sets the page order: configuration, target detection, thresholds,
            // thematic raster, then output, and each page receives this wizard.
            return new ReadOnlyObservableCollection<IWizardPage>(new ObservableCollection<IWizardPage>(
                new List<IWizardPage>
                {
                    new TD.ConfigurationViewModel(this),
                    new TD.DetectTargetsViewModel(this),
                    new TD.ThresholdSetterViewModel(this),
                    new TD.DefineThematicRasterViewModel(this),
                    new TD.OutputGeneratorViewModel(this),
                }
             ));
        }

        protected override Task OnWizardFinishAsync()
        {
            // The null-conditional call skips closing when no host is set.
            RealHost?.Close();
            return Task.CompletedTask;
        }
    }
}
