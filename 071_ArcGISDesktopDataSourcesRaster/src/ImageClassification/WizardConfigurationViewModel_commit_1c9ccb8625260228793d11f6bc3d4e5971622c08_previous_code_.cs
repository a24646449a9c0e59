/*
 * Reacts to each property change on the wizard's configuration settings. It trims the path inputs,
 * validates them in a fixed order, and copies the settings into the host wizard's shared data
 * object. Validation short-circuits, so once one path fails the later checks are skipped and the
 * result stays false. A reentrancy flag makes nested calls, such as those raised by the handler's
 * own assignments to settings, return at once. When the default schema is chosen, or the output
 * moves while a generated schema exists, it writes or copies a schema file beside the output.
 */
using ArcGIS.Desktop.DataSourcesRaster.Controls;

using System;
using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using AsyncTask = ArcGIS.Desktop.Framework.Threading.Tasks;
using ClassificationStringProps = ArcGIS.Desktop.DataSourcesRaster.ImageClassification.ImageClassificationUtils.ClassificationStringProps;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using System.Diagnostics;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using System.ComponentModel;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class WizardConfigurationViewModel : WizardPageBase
    {
        #region Private stuff

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Nested calls return here; the finally block clears the flag, so an exception cannot
            // leave the handler permanently disabled.
            if (_isValidating)
                return;

            try
            {
                _isValidating = true;

                _inputsAreValid = true;
                // With dynamic, member lookups are resolved at runtime, so a missing property on
                // the settings object fails only when that line executes.
                dynamic settings = _settings;

                var isObjectBased = settings.ClassificationType == ImageClassificationType.ObjectBased;
                var isSupervised = settings.ClassificationMethod == ImageClassificationMethod.Supervised;

                // Trimming happens before validation, so spaces around a pasted path do not fail
                // the check.
                if (!string.IsNullOrEmpty(settings.SchemaFileOrWKName))
                    settings.SchemaFileOrWKName = settings.SchemaFileOrWKName.Trim();

                if (!string.IsNullOrEmpty(settings.SegmentedImage))
                    settings.SegmentedImage = settings.SegmentedImage.Trim();

                // The segmented image is required only for object-based classification, and the
                // training dataset only for supervised classification.
                if (_inputsAreValid && isObjectBased)
                    _inputsAreValid = IsInputPathValid(settings.SegmentedImage);

                if (!string.IsNullOrEmpty(settings.TrainingDataset))
                    settings.TrainingDataset = settings.TrainingDataset.Trim();

                if (_inputsAreValid && isSupervised)
                    _inputsAreValid = IsInputPathValid(settings.TrainingDataset);

                if (!string.IsNullOrEmpty(settings.ReferenceDataset))
                    settings.ReferenceDataset = settings.ReferenceDataset.Trim();

                // The reference dataset is checked whenever the earlier checks passed, whatever
                // the classification type.
                if (_inputsAreValid)
                    _inputsAreValid = IsInputPathValid(settings.ReferenceDataset);

                if (!string.IsNullOrEmpty(settings.OutputLocation))
                    settings.OutputLocation = settings.OutputLocation.Trim().TrimEnd(new[] { '/', '\\' });

                if (_inputsAreValid)
                    _inputsAreValid = IsInputPathValid(settings.OutputLocation, false);


                #region preview image visibility
                // Picker visibility follows the type and method even when the inputs are invalid.
                settings.SegmentedImagePicker.Visible = isObjectBased;
                settings.TrainingDatasetPicker.Visible = isSupervised;
                #endregion

                // Later wizard pages read these values from the shared wizard data.
                var wizData = (HostAsWizard.WizardData as IImageClassificationWizardData);
                wizData.ApplicationType = settings.ApplicationType;
                wizData.ClassificationType = settings.ClassificationType;
                wizData.ClassificationMethod = settings.ClassificationMethod;

                // This branch runs only when UseDefaultSchema itself just changed to true; other
                // edits made while it stays true leave the schema untouched.
                if (e.PropertyName == "UseDefaultSchema" && settings.UseDefaultSchema)
                {
                    try
                    {
                        var _classificationSchemaDefaultContent = RFxEditorUtils.SerializeJSONObject(BuiltInSchemas.DefaultSchema);
                        var schemaDirectory = settings.OutputLocation;
                        // For a geodatabase output the schema file is written to the containing
                        // folder, for example C:\work\out.gdb gives C:\work.
                        if (ImageClassificationUtils.IsGDBPath(schemaDirectory))
                            schemaDirectory = Path.GetDirectoryName(schemaDirectory);
                        // A unique path keeps an existing schema file from being overwritten.
                        var defaultSchemaPath = ImageClassificationUtils.GetUniqueFilePath(schemaDirectory, LocalResources.ImageClassificationResources.DefaultSchemaName, "ecs");
                        File.WriteAllText(defaultSchemaPath, _classificationSchemaDefaultContent);
                        wizData.ClassificationSchema = defaultSchemaPath;
                        // Settings shows only the schema name, while the wizard data holds the
                        // full file path.
                        settings.SchemaFileOrWKName = LocalResources.ImageClassificationResources.DefaultSchemaName;
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged and swallowed, so ClassificationSchema keeps its
                        // previous value.
                        Trace.WriteLine("**********Begin: WizardConfigurationViewModel.OnPropertyChanged()***********");
                        Trace.WriteLine(ex.Message);
                        Trace.WriteLine("**********End: WizardConfigurationViewModel.OnPropertyChanged()***********");
                    }
                }
                else if (!settings.UseDefaultSchema)
                {
                    // When the default is not used, the typed name or path is passed on unchanged.
                    wizData.ClassificationSchema = settings.SchemaFileOrWKName;
                }

                wizData.OutputLocation = settings.OutputLocation;
                wizData.SegmentedImage = settings.SegmentedImage;
                wizData.VirtualSegmentedImage = settings.VirtualSegmentedImage;
                wizData.TrainingSamplesDataset = settings.TrainingDataset;
                wizData.ReferenceDataset = settings.ReferenceDataset;
                wizData.ReferenceDatasetIsPoints = settings.ReferenceDatasetIsPoints;

                // Runs only on an OutputLocation change while a generated schema exists, so the
                // schema follows the output folder.
                if ((e.PropertyName == "OutputLocation") && settings.IsSchemaGenerated)
                {
                    try
                    {

                        // A value that is not an existing file, such as a well-known schema name,
                        // is not copied.
                        if (File.Exists(settings.SchemaFileOrWKName))
                        {
                            var outputPath = settings.OutputLocation;
                            if (ImageClassificationUtils.IsGDBPath(outputPath))
                                outputPath = Path.GetDirectoryName(outputPath);
                            if (Directory.Exists(outputPath))
                            {
                                // The copy gets a unique name with the json extension, and the
                                // original file stays where it was.
                                var newFileName = ImageClassificationUtils.GetUniqueFilePath(outputPath, Path.GetFileNameWithoutExtension(settings.SchemaFileOrWKName), "json");
                                if (!string.IsNullOrEmpty(newFileName))
                                {
                                    File.Copy(settings.SchemaFileOrWKName, newFileName);
                                    // This assignment may raise the event again; the _isValidating
                                    // guard stops that nested call from running.
                                    settings.SchemaFileOrWKName = newFileName;
                                    wizData.ClassificationSchema = newFileName;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("**********Begin: WizardConfigurationViewModel.OnPropertyChanged()***********");
                        Trace.WriteLine(ex.Message);
                        Trace.WriteLine("**********End: WizardConfigurationViewModel.OnPropertyChanged()***********");
                    }
                }
            }
            finally
            {
                _isValidating = false;
            }
        }
        #endregion
    }
}
