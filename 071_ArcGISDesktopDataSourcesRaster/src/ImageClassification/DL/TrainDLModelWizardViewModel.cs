/*
 * Defines a three-page wizard for training a deep learning model, plus the property-backed data
 * its pages share. InitializeAsync creates fresh wizard data before the base setup runs.
 * CreatePages builds the configuration, geoprocessing tool and results pages in that order. Hiding
 * the wizard uninitializes it, and finishing closes its host.
 */
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.DL
{
    internal class TrainDLModelWizardViewModel : WizardBase
    {
        ObservableCollection<IWizardPage> _pages = new ObservableCollection<IWizardPage>();

        public TrainDLModelWizardViewModel() : base()
        {
        }

        public override Task InitializeAsync(IRealHost host)
        {
            // A new data object on each initialization means a restarted wizard begins from
            // default values.
            WizardData = new TrainDLModelWizardData();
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
            // The passed helpId is ignored; this wizard always registers its own fixed help
            // context ID.
            base.SetHelpContextID("120004628");
        }

        protected override IWizardPage CreatePage(string id)
        {
            // Returns null for every id, so pages come only from CreatePages.
            return null;
        }

        protected override ReadOnlyObservableCollection<IWizardPage> CreatePages()
        {
            ConfigPageUID = "esri_deepLearning_TrainModelWizardConfiguration";
            List<IWizardPage> pages = new List<IWizardPage>();
            pages.Add(new TrainDLModelWizardConfigurationViewModel(this));
            pages.Add(new TrainDLModelWizardGPToolViewModel(this));
            pages.Add(new TrainDLModelWizardResultsViewModel(this));
            // The field is replaced with each call, and the returned read-only wrapper views this
            // latest collection.
            _pages = new ObservableCollection<IWizardPage>(pages);
            return new ReadOnlyObservableCollection<IWizardPage>(_pages);
        }

        protected override void OnWizardDataChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnWizardDataChanged(sender, e);
        }

        protected override Task OnWizardFinishAsync()
        {
            RealHost.Close();
            return Task.CompletedTask;
        }
    }

    internal class TrainDLModelWizardData : BasicWizardData, ITrainDLModelWizardData
    {
        public TrainDLModelWizardData() : base("TrainDLModelWizardData", 1)
        {
        }

        public bool TrainUsingAutoDL
        {
            // Reads as true until a value is stored.
            get { return (bool)GetValue(() => TrainUsingAutoDL, true); }
            set { SetValue(() => TrainUsingAutoDL, value); }
        }

        public string TrainingResultPath
        {
            // Defaults to an empty string; the as cast gives null if a non-string value was
            // stored.
            get { return GetValue(() => TrainingResultPath, "") as string; }
            set { SetValue(() => TrainingResultPath, value); }
        }
    }
}
