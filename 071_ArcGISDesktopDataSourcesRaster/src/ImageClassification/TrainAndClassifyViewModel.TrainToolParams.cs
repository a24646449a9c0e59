/*
 * Builds the ordered argument list for the training tool chosen in _settings.Classifier, and as it
 * goes rebuilds TrainerRunLabel from a classifier tag, the values passed and a time stamp.
 * SyncTrainerParameters runs first so that every value is read from TrainingParameters after
 * syncing. The ISO cluster path uses its own argument order and returns early. All other
 * classifiers share a common prefix and tail around their specific settings. Reading the property
 * has side effects: each read overwrites TrainerRunLabel, so the label reflects the most recent
 * read.
 */
using System;
using System.Collections.Generic;

using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class TrainAndClassifyViewModel : ImageClassificationContentsProviderBase
    {
        protected List<string> TrainToolParams
        {
            get
            {
                // maxClasses is a scratch variable that holds whichever value was just appended,
                // so that the same text goes both into the argument list and into the label.
                var maxClasses = string.Empty;
                // Must run before any TrainingParameters value is read, or the arguments and label
                // would use stale values.
                SyncTrainerParameters();

                var trainToolParams = new List<string>();

                // The input is always the first argument, whichever classifier is used.
                trainToolParams.Add(TrainingParameters.Input);

                // The ISO path takes no training samples, which is why it cannot share the prefix
                // used by the supervised branch below.
                if (_settings.Classifier == "TrainIsoClusterClassifier_sa")
                {
                    // The label is reset on every read, so earlier runs never leak into it.
                    TrainerRunLabel = "ISO";

                    trainToolParams.Add(
                        maxClasses = TrainingParameters.MaximumNumberOfClasses.ToString(
                            System.Globalization.CultureInfo.CurrentCulture
                        )
                    );
                    TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;

                    trainToolParams.Add(TrainingParameters.OutputClassDefinition);
                    trainToolParams.Add(TrainingParameters.AdditionalRaster);

                    trainToolParams.Add(
                        maxClasses = TrainingParameters.MaxIteration.ToString(
                            System.Globalization.CultureInfo.CurrentCulture
                        )
                    );
                    TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;

                    trainToolParams.Add(
                        maxClasses = TrainingParameters.MinSamplesPerCluster.ToString(
                            System.Globalization.CultureInfo.CurrentCulture
                        )
                    );
                    TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;
                    trainToolParams.Add(
                        maxClasses = TrainingParameters.SkipFactor.ToString(
                            System.Globalization.CultureInfo.CurrentCulture
                        )
                    );
                    TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;

                    // Attributes go into the argument list here, between SkipFactor and
                    // MaxMergePerIteration, but are added to the label only after
                    // MaxMergeDistance.
                    trainToolParams.Add(TrainingParameters.Attributes);
                    trainToolParams.Add(
                        maxClasses = TrainingParameters.MaxMergePerIteration.ToString(
                            System.Globalization.CultureInfo.CurrentCulture
                        )
                    );
                    TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;
                    trainToolParams.Add(
                        maxClasses = TrainingParameters.MaxMergeDistance.ToString(
                            System.Globalization.CultureInfo.CurrentCulture
                        )
                    );
                    TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;
                    maxClasses = TrainingParameters.Attributes;
                    // Semicolons in the attribute list become underscores in the label. For
                    // example, with 5 classes, 20 iterations, 20 minimum samples, skip factor 10,
                    // 5 merges, distance 1 and attributes "COLOR;MEAN", the label before the time
                    // stamp is "ISO_5_20_20_10_5_1_COLOR_MEAN".
                    TrainerRunLabel = TrainerRunLabel + "_" + maxClasses.Replace(";", "_");
                    TrainerRunLabel =
                        TrainerRunLabel + "_" + System.DateTime.Now.ToString("HHmm");
                    // Returning here skips the shared tail, so ISO never gets the attributes or
                    // the time stamp appended twice.
                    return trainToolParams;
                }
                else
                {
                    trainToolParams.Add(TrainingParameters.TrainingSamples);
                    trainToolParams.Add(TrainingParameters.OutputClassDefinition);
                    trainToolParams.Add(TrainingParameters.AdditionalRaster);

                    // This is the fallback tag. A classifier that is not matched below keeps "ML"
                    // and gets no classifier-specific arguments.
                    TrainerRunLabel = "ML";

                    if (_settings.Classifier == "TrainRandomTreesClassifier_sa")
                    {
                        // Random trees adds three values in a fixed order: tree count, depth and
                        // samples per class.
                        TrainerRunLabel = "RT";

                        trainToolParams.Add(
                            maxClasses = TrainingParameters.MaxNumberOfTrees.ToString(
                                System.Globalization.CultureInfo.CurrentCulture
                            )
                        );
                        TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;
                        trainToolParams.Add(
                            maxClasses = TrainingParameters.MaxTreeDepth.ToString(
                                System.Globalization.CultureInfo.CurrentCulture
                            )
                        );
                        TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;
                        trainToolParams.Add(
                            maxClasses = TrainingParameters.MaxSamplesPerClass.ToString(
                                System.Globalization.CultureInfo.CurrentCulture
                            )
                        );
                        TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;
                    }
                    else if (
                        _settings.Classifier == "TrainSupportVectorMachineClassifier_sa"
                    )
                    {
                        TrainerRunLabel = "SVM";

                        // SVM adds only its per-class sample limit.
                        trainToolParams.Add(
                            maxClasses = TrainingParameters.MaxSamplesPerClassVec.ToString(
                                System.Globalization.CultureInfo.CurrentCulture
                            )
                        );
                        TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;
                    }
                    else if (IsKNNClassifier)
                    {
                        TrainerRunLabel = "KNN";

                        // KNN adds the neighbor count and then the samples-per-class limit, which
                        // is the same property random trees uses.
                        trainToolParams.Add(
                            maxClasses = TrainingParameters.KNearestNeighbors.ToString(
                                System.Globalization.CultureInfo.CurrentCulture
                            )
                        );
                        TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;

                        trainToolParams.Add(
                            maxClasses = TrainingParameters.MaxSamplesPerClass.ToString(
                                System.Globalization.CultureInfo.CurrentCulture
                            )
                        );
                        TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;
                    }
                }

                // The shared tail starts here: attributes always follow the classifier-specific
                // values for every non-ISO classifier.
                trainToolParams.Add(
                    maxClasses = TrainingParameters.Attributes
                );
                TrainerRunLabel = TrainerRunLabel + "_" + maxClasses.Replace(";", "_");
                // KNN alone takes a dimension value field after the attributes.
                if (IsKNNClassifier)
                {
                    trainToolParams.Add(
                        maxClasses = TrainingParameters.DimensionValueField.ToString(
                            System.Globalization.CultureInfo.CurrentCulture
                        )
                    );
                    TrainerRunLabel = TrainerRunLabel + "_" + maxClasses;
                }

                // The HHmm stamp makes labels from runs in different minutes differ. For example,
                // a read at 14:05 appends "_1405". Two reads within the same minute with the same
                // settings produce the same label.
                TrainerRunLabel =
                    TrainerRunLabel + "_" + System.DateTime.Now.ToString("HHmm");
                return trainToolParams;
            }
        }
    }
}
