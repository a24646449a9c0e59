/*
 * Seeds the default state of the train-and-classify view model when it is constructed. Nearly
 * every value lands on a dynamic settings object rather than typed properties, so bindings and
 * later code read them by name. The constructor builds the classifier list, the segment attribute
 * options and one parameter set per classifier type, then derives default output names for the
 * class definition file and the classified raster. It ends with the readiness flag cleared and a
 * support vector machine classifier preselected.
 */
using System;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
	internal partial class TrainAndClassifyViewModel : ImageClassificationContentsProviderBase
	{
		/// <summary>
		/// Typed dynamic, so setting names such as IsDirty or Classifier are checked only at run
		/// time; a misspelled name is not caught by the compiler.
		/// </summary>
		protected dynamic _settings = new ObservableDynamicObject();

		private ObservableCollection<object> _attributeList = new ObservableCollection<object>();

		public TrainAndClassifyViewModel(IContentsProviderHost host, string uri, string title)
			: base(host, uri, title)
		{
			WzECDCache          = null;
			TrainingParameters  = null;
			TrainerRunLabel     = string.Empty;
			_settings.IsDirty   = false;
			_settings.IsObjectBased    = false;
			// Defaults to a supervised, pixel-based run that both trains and classifies.
			_settings.IsSupervised     = true;
			_settings.IsClassify       = true;
			_settings.IsTrain          = true;
			_settings.ShowSegment      = false;

			_settings.SegmentedRaster        = string.Empty;
			_settings.TrainingSamples        = string.Empty;
			_settings.BrowseOutputECDCommand = null;
			
			_settings.OutputClassDefinition   = string.Empty;
			_settings.BrowseOutputLocationCommand = null;
			_settings.OutputLocationLabel = ImageClassificationResources.OutputClassifiedLocation;
			_settings.OutputLocation      = string.Empty;

			_settings.OutputLocationAutomationID       = "_imgClsClassifiedOutput";
			_settings.OutputBrowseAutomationID         = "_imgClsBrowseClassifiedOutput";
			_settings.SegmentedImagePicker             = null;
			_settings.TrainingSampleFeaturePicker      = null;
			_settings.FinalSegmentedRaster             = string.Empty;
			_settings.OutputECDFile                    = string.Empty;
			ConstructClassifiersList();

			// add all of the Attribute Parameters check boxes and values to _attributeList.
			AddAttribute(true, ImageClassificationResources.ActiveChromactivityColor, "COLOR");
			AddAttribute(true, ImageClassificationResources.MeanDigitalNumber, "MEAN");
			
			AddAttribute(false, ImageClassificationResources.StandardDeviation, "STD");
			AddAttribute(false, ImageClassificationResources.CountOfPixels, "COUNT");

			AddAttribute(false, ImageClassificationResources.Compactness, "COMPACTNESS");
			AddAttribute(false, ImageClassificationResources.Rectangularity, "RECTANGULARITY");

			// Exposed through a read-only wrapper over _attributeList, so consumers see any later
			// additions but cannot add or remove entries themselves.
			_settings.AttributeList = new ReadOnlyObservableCollection<object>(_attributeList);
			_settings.ISOParameters = CreateISOProperties();
			_settings.RandomTreesParameters = CreateRandomTreeProperties();
			_settings.MLCParameters = CreateMLCProperties();
			_settings.VectorMachineParameters = CreateVectorMachineProperties();
			_settings.KNNParameters = CreateKNNProperties();

			// Replaces the empty value set earlier with a generated file name using the ecd
			// extension.
			_settings.OutputClassDefinition = ImageClassificationUtils.GetNewFileName("ClassDefinitions", "ecd", false, true);
			_settings.OutputLocation = ImageClassificationUtils.GetFullPathInOutputLocation(ICWizardData, "Classified", "tif", true);
			_settings.InputServiceURL             = string.Empty;
			_settings.OutputWebItemId             = string.Empty;
			_settings.OutputServiceURL             = string.Empty;
			_settings.TrainingSamplesJSON             = string.Empty;

			_settings.IsReady = false;
			_settings.Classifier = "TrainSupportVectorMachineClassifier_sa";
			// Remote processing is offered only when the host is not the wizard.
			SupportsRemoteProcessing = !HostIsWizard;
		}
	}
}
