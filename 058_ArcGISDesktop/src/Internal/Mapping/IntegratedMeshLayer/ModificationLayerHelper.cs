/*
 * Creates a modification feature class and layer for an integrated mesh scene layer in the
 * project's default geodatabase, optionally importing features from an input path.
 * AddModificationLayer drives the sequence on the queued worker thread: it picks a valid class
 * name, imports and tags features when asked, has the map authoring service set up the class,
 * optionally removes the old modification layer, and adds the new layer. The instance fields carry
 * names and paths between these steps, so ImportFeatureClass and RollBack rely on them being set
 * first. A failed setup or layer add calls RollBack, which deletes the feature class and its
 * domain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;
using System.IO;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Catalog.CatalogDocumentItems;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Catalog.ContentsPanes;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.IntegratedMeshLayer
{
	using Geoprocessing = ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing;
	using ArcGIS.Desktop.Internal.Mapping.MaskingAndModification;

	internal class ModificationLayerHelper
	{
		private ArcGIS.Desktop.Mapping.IntegratedMeshSceneLayer _integratedMeshSceneLayer;
		private string _inputPath = string.Empty;
		private string _outputPath = string.Empty;
		private string _featureClassName = string.Empty;
		private string _fieldName = string.Empty;
		private string _domainName = string.Empty;
		/// <summary>
		/// Name of the class actually created, as reported by setup; RollBack deletes only this
		/// name and does nothing while it is empty.
		/// </summary>
		private string _fullFCName = string.Empty;
		public ModificationLayerHelper(ArcGIS.Desktop.Mapping.IntegratedMeshSceneLayer integratedMeshLayer, string inputPath)
		{
			_integratedMeshSceneLayer = integratedMeshLayer;
			_inputPath = inputPath;
			_featureClassName = IntegratedMeshRes.ModificationFCName;
			_fieldName = IntegratedMeshRes.ModifierFieldName;
			_domainName = IntegratedMeshRes.DomainName;
			// All output, and every later rollback delete, targets the project's default
			// geodatabase.
			_outputPath = Project.Current.DefaultGeodatabasePath;
		}

		internal async Task<bool> AddModificationLayer(bool isImport, bool isRepair, ImportIMModificationOperationType importOperationType)
		{
			bool success = false;
			try
			{			
				using (var cancellableProgressor = new CancelableProgressorSource(AddDataRes.AddDataProgressorCaption, String.Empty, false))
				{
					await QueuedTask.Run(async () =>
					{
						string featureLayerName = string.Format("{0}_{1}", _integratedMeshSceneLayer.Name.Trim(), IntegratedMeshRes.ModificationFCName);
						// Replaces the resource default set in the constructor; ImportFeatureClass
						// reads this field, so it must be set before the import.
						_featureClassName = MappingModule.Current.MapAuthoringService.CreateValidFeatureClassName(_outputPath, featureLayerName);
						if (string.IsNullOrEmpty(_featureClassName))
						{
							return;
						}
						if (isImport)
						{
							success = await ImportFeatureClass(importOperationType, cancellableProgressor);
							if (!success)
							{
								return;
							}
						}
						// Success and the final class name come back through out parameters,
						// overwriting any success value set by the import.
						MappingModule.Current.MapAuthoringService.SetUpModificationLayer(Project.Current.GetID(), _integratedMeshSceneLayer.Map.URI, _outputPath, _featureClassName, isImport, out success, out _fullFCName);
						if (!success)
						{
							//delete the feature class if it has been imported
							if (isImport && string.IsNullOrEmpty(_fullFCName))
							{
								// Setup may fail before reporting a name; falling back to the
								// imported name lets RollBack delete the imported class. Without
								// an import, an empty name makes RollBack skip its deletes.
								_fullFCName = _featureClassName;
							}
							await RollBack(cancellableProgressor);
							return;
						}
						if (string.IsNullOrEmpty(_fullFCName))
						{
							_fullFCName = _featureClassName;
						}
						if (isRepair)
						{
							// In repair mode the existing modification layer is removed before its
							// replacement is added.
							MappingModule.Current.MapAuthoringService.RemoveLayers(Project.Current.GetID(), _integratedMeshSceneLayer.Map.URI, new string[] { _integratedMeshSceneLayer.ModificationLayerURI }, false);
						}
						UVRendererForModificationLayer UVRenderer = new UVRendererForModificationLayer();
						// The new layer is named after the mesh layer and passed the mesh layer's
						// URI with index 0; a null active map view yields null and is treated as
						// failure.
						string[]? lyrUris = MappingModule.ActiveMapViewInternal?.Map.AddURIData(new string[] { System.IO.Path.Combine(_outputPath, _fullFCName) }, _integratedMeshSceneLayer.URI, 0, featureLayerName, AddDataTypeEnforcement.EnforceLayer, UVRenderer);
						if (lyrUris == null || lyrUris?.Count() == 0)
						{
							//delete the feature class
							await RollBack(cancellableProgressor);
							success = false;
						}
						else
						{
							_integratedMeshSceneLayer.SetExpanded(true);
						}
						return;
					}
					);
				}
				// Read only after the awaited worker task finishes, so it holds the value set
				// inside the lambda.
				return success;
			}
				
		
			catch (Exception ex)
			{
				// Exceptions are only traced; the caller just sees false.
				Trace.WriteLine(ex.Message);
				success = false;
			}
			return success;
		}

		private async Task<bool> ImportFeatureClass(ImportIMModificationOperationType importOperationType ,CancelableProgressorSource prog)
		{
			if (prog == null || string.IsNullOrEmpty(_outputPath) || string.IsNullOrEmpty(_inputPath))
			{
				return false;
			}
			List<string> args = new List<string>();
			args.Add(_inputPath);
			args.Add(_outputPath);
			args.Add(_featureClassName);
			ArcGIS.Core.Geometry.SpatialReference spatialRef = _integratedMeshSceneLayer.GetSpatialReference();
			// Projects the imported features into the mesh layer's spatial reference.
			var env = Geoprocessing.MakeEnvironmentArray(outputCoordinateSystem: spatialRef);
			var r = await Geoprocessing.ExecuteToolAsync("conversion.FeatureClassToFeatureClass", args.ToArray(), env,
						prog.Progressor, GPExecuteToolFlags.Default);
			if (r.IsFailed)
			{
				return !r.IsFailed;
			}

			// SameAsImport keeps the values the input already has; any other choice overwrites the
			// modifier field.
			if (importOperationType != ImportIMModificationOperationType.SameAsImport)
			{
				// The enum's numeric value becomes the calculation expression, written to the
				// field as a SHORT.
				var expression = (int)importOperationType;
				var calArgs = Geoprocessing.MakeValueArray(System.IO.Path.Combine(_outputPath, _featureClassName), "esri_im_modifier", expression,
																	"PYTHON3", "", "SHORT");
				r = await Geoprocessing.ExecuteToolAsync("management.CalculateField", calArgs, env,
				prog.Progressor, GPExecuteToolFlags.Default);
			}
			return !r.IsFailed;
		}
		private async Task RollBack(CancelableProgressorSource prog)
		{
			if (prog == null || string.IsNullOrEmpty(_outputPath) || string.IsNullOrEmpty(_fullFCName))
			{
				return;
			}
			string fullPath = System.IO.Path.Combine(_outputPath, _fullFCName);
			// Both delete results are ignored, so a failed delete does not stop the domain delete
			// or report an error.
			await Geoprocessing.ExecuteToolAsync("management.Delete", new string[] { fullPath }, null, prog.Progressor, GPExecuteToolFlags.Default);
			List<string> args = new List<string>();
			args.Add(_outputPath);
			args.Add(_domainName);
			await Geoprocessing.ExecuteToolAsync("management.DeleteDomain", args.ToArray(), null, prog.Progressor, GPExecuteToolFlags.Default);
		}

	}
}
