/*
 * Reads, writes, imports and exports filtered-find-paths configurations for one investigation,
 * calling the knowledge graph service by project ID and investigation URI and converting between
 * the service's XML, CIM objects and JSON files. Most methods must run on the thread that
 * ThrowOnWrongThread checks for, while ImportFFPConfigurations queues its own service calls
 * through QueuedTask.Run. Each successful add, delete, rename or update publishes
 * FilteredFindPathsConfigurationChangedEvent with the affected names and marks the project dirty.
 * The readers, AddFFPConfigurations and ExportFFPConfiguration trace exceptions and return null,
 * an empty list or false, while the delete, rename and update methods let service exceptions
 * propagate.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal static partial class Utilities
	{
		internal static class FFPConfigHelper
		{
			/// <summary>
			/// Returns null when the file is missing, unreadable, empty, or not parseable as this
			/// CIM type; read and parse errors are traced rather than thrown.
			/// </summary>
			internal static CIMFilteredFindPathsConfiguration GetCIMFilteredFindPathsConfigurationFromFilePath(string filePath)
			{
				if (File.Exists(filePath) == false)
				{
					return null;
				}

				string json = string.Empty;
				try
				{
					// Reads the file as UTF-8, the same encoding ExportFFPConfiguration writes
					// through File.WriteAllText.
					using (var sr = new StreamReader(filePath, Encoding.UTF8))
					{
						json = sr.ReadToEnd();
					}
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.TraceError(ex.Message);
				}

				if (string.IsNullOrEmpty(json))
				{
					return null;
				}

				try
				{
					return CIMFilteredFindPathsConfiguration.FromJson(json);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.TraceError(ex.Message);
				}
				return null;
			}

			/// <summary>
			/// An empty name throws before the thread check; service failures are traced and give
			/// null.
			/// </summary>
			public static string GetFFPConfigurationXml(Project project, string investigationUri, string ffpConfigurationName)
			{
				if (string.IsNullOrEmpty(ffpConfigurationName))
				{
					throw new ArgumentNullException(nameof(ffpConfigurationName));
				}

				// Throws when called from any thread other than the one this check requires.
				ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

				try
				{
					return KnowledgeGraphModule.KnowledgeGraphService.GetFilteredFindPathsConfigXML(project.ID, investigationUri, ffpConfigurationName);
				}
				catch (Exception exc)
				{
					Trace.WriteLine("GetFFPConfigurationXml " + exc.Message);
				}
				return null;
			}

			/// <summary>
			/// Null or empty XML and XML that fails to deserialise both give null; only
			/// deserialisation errors are traced here.
			/// </summary>
			public static CIMFilteredFindPathsConfiguration GetFFPConfiguration(Project project, string investigationUri, string ffpConfigurationName)
			{
				var xml = GetFFPConfigurationXml(project, investigationUri, ffpConfigurationName);

				if (!string.IsNullOrEmpty(xml))
				{
					try
					{
						return XmlUtil.FromXml<CIMFilteredFindPathsConfiguration>(xml);
					}
					catch (Exception exc)
					{
						Trace.WriteLine("GetFFPConfiguration " + exc.Message);
					}
				}
				return null;
			}


			public static IReadOnlyList<CIMFilteredFindPathsConfiguration> GetFFPConfigurations(Project project, string investigationUri, IEnumerable<string> ffpConfigurationNames)
			{
				ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

				List<CIMFilteredFindPathsConfiguration> lst = new List<CIMFilteredFindPathsConfiguration>();

				try
				{
					// An empty name list skips the service call and returns an empty list. If one
					// XML entry fails to parse, the catch ends the loop, and the configurations
					// parsed before it are still returned.
					if (ffpConfigurationNames.Count() > 0)
					{
						var xmlConfigs = KnowledgeGraphModule.KnowledgeGraphService.GetFilteredFindPathsConfigXMLs(project.ID, investigationUri, ffpConfigurationNames.ToArray());
						foreach (var xmlConfig in xmlConfigs.Safe())
						{
							CIMFilteredFindPathsConfiguration config = XmlUtil.FromXml<CIMFilteredFindPathsConfiguration>(xmlConfig);
							lst.Add(config);
						}
					}
				}
				catch (Exception exc)
				{
					Trace.WriteLine("GetFFPConfigurations " + exc.Message);
				}

				return lst.AsReadOnly();
			}

			public static IReadOnlyList<CIMFilteredFindPathsConfiguration> GetAllFFPConfigurations(Project project, string investigationUri)
			{
				ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

				List<CIMFilteredFindPathsConfiguration> lst = new List<CIMFilteredFindPathsConfiguration>();

				try
				{
					// A failure partway through leaves the configurations already parsed in the
					// returned list.
					var xmlConfigs = KnowledgeGraphModule.KnowledgeGraphService.GetAllFilteredFindPathsConfigXMLs(project.ID, investigationUri);
					foreach (string xmlConfig in xmlConfigs.Safe())
					{
						CIMFilteredFindPathsConfiguration config = XmlUtil.FromXml<CIMFilteredFindPathsConfiguration>(xmlConfig);
						lst.Add(config);
					}
				}
				catch (Exception exc)
				{
					Trace.WriteLine("GetAllFFPConfigurations " + exc.Message);
				}

				return lst.AsReadOnly();
			}

			public static bool AddFFPConfigurations(Project project, string investigationUri, List<CIMFilteredFindPathsConfiguration> ffpConfigurations)
			{
				ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

				bool changed = false;
				try
				{
					// The names already stored (an empty list if the service returns null) are the
					// basis for collision checks.
					var names = KnowledgeGraphModule.KnowledgeGraphService.GetAllFilteredFindPathsConfigNames(project.ID, investigationUri)?.ToList() ?? new List<string>();

					var addedNames = new List<string>();
					foreach (var ffpConfiguration in ffpConfigurations.Safe())
					{
						string name = ffpConfiguration.Name;

						// Collisions are resolved case-insensitively by appending a counter: with
						// "Route" and "route1" stored, "Route" is tried, then "Route1", and the
						// config becomes "Route2".
						string temp = name;
						int i = 1;
						while (names.Contains(temp, StringComparer.CurrentCultureIgnoreCase))
						{
							temp = $"{name}{i}";
							i++;
						}

						// The caller's object is renamed in place, so it carries the final name
						// afterwards.
						ffpConfiguration.Name = temp;

						var result = KnowledgeGraphModule.KnowledgeGraphService.AddFilteredFindPathsConfig(project.ID, investigationUri, XmlUtil.ToXml(ffpConfiguration)); 
						// Recording the name means later entries in the same batch avoid it too.
						names.Add(temp);
						addedNames.Add(temp);
						changed = true;
					}

					if (changed)
					{
						// A single Added event covers the whole batch.
						FilteredFindPathsConfigurationChangedEvent.Publish(new FilteredFindPathsConfigurationChangedEventArgs(investigationUri, CRUDOperation.Added, addedNames.ToArray()));
						project.SetDirty(true);
					}

				}
				catch (Exception exc)
				{
					Trace.WriteLine("AddFFPConfigurations " + exc.Message);
				}

				return changed;
			}

			public static bool DeleteFFPConfiguration(Project project, string investigationUri, CIMFilteredFindPathsConfiguration ffpConfiguration)
			{
				if (ffpConfiguration == null)
				{
					throw new ArgumentNullException(nameof(ffpConfiguration));
				}

				// Deletion goes by name, so the object only supplies its Name.
				return DeleteFFPConfiguration(project, investigationUri, ffpConfiguration.Name);
			}

			public static bool DeleteFFPConfiguration(Project project, string investigationUri, string ffpConfigurationName)
			{
				if (string.IsNullOrEmpty(ffpConfigurationName))
				{
					throw new ArgumentNullException(nameof(ffpConfigurationName));
				}

				ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

				// The event and the dirty flag follow only when the service reports a removal.
				bool result = KnowledgeGraphModule.KnowledgeGraphService.RemoveFilteredFindPathsConfig(project.ID, investigationUri, ffpConfigurationName); 

				if (result)
				{
					FilteredFindPathsConfigurationChangedEvent.Publish(new FilteredFindPathsConfigurationChangedEventArgs(investigationUri, CRUDOperation.Deleted, ffpConfigurationName));
					project.SetDirty(true);
				}

				return result;
			}

			/// <summary>
			/// A null or empty list raises no event and returns false; otherwise one Deleted event
			/// lists every name in the batch.
			/// </summary>
			public static bool DeleteFFPConfigurations(Project project, string investigationUri, List<CIMFilteredFindPathsConfiguration> ffpConfigurations)
			{
				ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

				bool changed = false;
				var lst = new List<string>();
				foreach (var ffpConfiguration in ffpConfigurations.Safe())
				{
					KnowledgeGraphModule.KnowledgeGraphService.RemoveFilteredFindPathsConfig(project.ID, investigationUri, ffpConfiguration.Name);
					lst.Add(ffpConfiguration.Name);
					changed = true;
				}

				if (changed)
				{
					FilteredFindPathsConfigurationChangedEvent.Publish(new FilteredFindPathsConfigurationChangedEventArgs(investigationUri, CRUDOperation.Deleted, lst.ToArray()));
					project.SetDirty(true);
				}

				return changed;
			}

			public static bool RenameFFPConfiguration(Project project, string investigationUri, string oldFFPName, string newFFPName)
			{
				if (string.IsNullOrEmpty(oldFFPName))
				{
					throw new ArgumentNullException(nameof(oldFFPName));
				}
				if (string.IsNullOrEmpty(newFFPName))
				{
					throw new ArgumentNullException(nameof(newFFPName));
				}
				// Names that differ only in case count as no rename, and false is returned before
				// any service call.
				if (oldFFPName.ToLowerInvariant() == newFFPName.ToLowerInvariant())
				{
					return false;
				}

				ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

				// The stored configuration is loaded by its old name; if it cannot be found, the
				// method returns false.
				var ffpConfiguration = GetFFPConfiguration(project, investigationUri, oldFFPName);
				if (ffpConfiguration == null)
				{
					return false;
				}

				return RenameFFPConfiguration(project, investigationUri, ffpConfiguration, newFFPName);
			}

			public static bool RenameFFPConfiguration(Project project, string investigationUri, CIMFilteredFindPathsConfiguration ffpConfiguration, string newFFPName)
			{
				if (string.IsNullOrEmpty(newFFPName))
				{
					throw new ArgumentNullException(nameof(newFFPName));
				}

				ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

				bool result = false;

				if (ffpConfiguration != null)
				{
					string oldFFPName = ffpConfiguration.Name;

					// Rename is remove-then-add. If the add fails, the old configuration is
					// added back, the result is false, and no event is raised.
					result = KnowledgeGraphModule.KnowledgeGraphService.RemoveFilteredFindPathsConfig(project.ID, investigationUri, ffpConfiguration.Name);
					if (result)
					{
						var svm = ffpConfiguration.Clone();
						svm.Name = newFFPName;
						var results = KnowledgeGraphModule.KnowledgeGraphService.AddFilteredFindPathsConfig(project.ID, investigationUri, XmlUtil.ToXml(svm));
						if (results)
						{
							result = true;
							// The Renamed event carries the old name first and the new name
							// second.
							FilteredFindPathsConfigurationChangedEvent.Publish(new FilteredFindPathsConfigurationChangedEventArgs(investigationUri, CRUDOperation.Renamed, new string[] { oldFFPName, newFFPName }));
							project.SetDirty(true);
						}
						else
						{
							result = false;
							KnowledgeGraphModule.KnowledgeGraphService.AddFilteredFindPathsConfig(project.ID, investigationUri, XmlUtil.ToXml(ffpConfiguration));
						}
					}
				}

				return result;
			}


			public static bool UpdateFFPConfiguration(Project project, string investigationUri, CIMFilteredFindPathsConfiguration ffpConfiguration)
			{
				// A null configuration returns false before the thread check.
				if (ffpConfiguration == null)
				{
					return false;
				}

				ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

				var results = KnowledgeGraphModule.KnowledgeGraphService.UpdateFilteredFindPathsConfig(project.ID, investigationUri, XmlUtil.ToXml(ffpConfiguration));
				if (results)
				{
					// The event reports the object's Name as the updated configuration.
					FilteredFindPathsConfigurationChangedEvent.Publish(new FilteredFindPathsConfigurationChangedEventArgs(investigationUri, CRUDOperation.Updated, ffpConfiguration.Name));
					project.SetDirty(true);
				}

				return results;
			}

			public static async Task<IReadOnlyList<CIMFilteredFindPathsConfiguration>> ImportFFPConfigurations(Project project, string investigationUri, List<string> paths)
				{
				// Turns false if any add fails; the method then returns an empty list, even though
				// earlier files were added and announced.
				bool success = true;

				var existingNames = await QueuedTask.Run(() =>
				{
					// The existing names are fetched once on the worker thread and grown locally
					// as files are added.
					return KnowledgeGraphModule.KGService_GetAllFilteredFindPathsConfigNames(project.ID, investigationUri).ToList();
				});

				var newNames = new List<string>();

				foreach (var path in paths.Safe())
				{
					// Files that are missing or unparseable are skipped without affecting success.
					var importedFFP = GetCIMFilteredFindPathsConfigurationFromFilePath(path);

					if (importedFFP != null)
					{
						// The file name without its extension replaces any name inside the JSON,
						// so C:\data\Roads.json starts as "Roads" before GenerateUniqueName checks
						// it against the existing names.
						importedFFP.Name = Path.GetFileNameWithoutExtension(path);
						string newName = GenerateUniqueName(importedFFP.Name, existingNames);
						importedFFP.Name = newName;

						var added = await QueuedTask.Run(() =>
						{
							return KnowledgeGraphModule.KnowledgeGraphService.AddFilteredFindPathsConfig(project.ID, investigationUri, XmlUtil.ToXml(importedFFP));
						});

						success &= added;
						if (added)
						{
							// Later files in the same import cannot reuse this name.
							existingNames.Add(newName);
							newNames.Add(newName);
							// One Added event is raised per file, unlike the single batch event in
							// AddFFPConfigurations.
							FilteredFindPathsConfigurationChangedEvent.Publish(new FilteredFindPathsConfigurationChangedEventArgs(investigationUri, CRUDOperation.Added, newName));
							project.SetDirty(true);
						}
					}
				}

				if (success)
				{
					// The configurations are re-read from the service by their new names, so the
					// returned objects reflect what was stored.
					return await QueuedTask.Run(() =>
					{
						return GetFFPConfigurations(project, investigationUri, newNames);
					});
				}

				return new List<CIMFilteredFindPathsConfiguration>();
				}

			public static bool ExportFFPConfiguration(Project project, string investigationUri, string ffpConfigurationName, string path, bool overwrite)
				{
				ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

				string json = "";
				try
				{
					// Any failure fetching or converting the XML leaves json empty, and the method
					// returns false.
					var configXml = KnowledgeGraphModule.KnowledgeGraphService.GetFilteredFindPathsConfigXML(project.ID, investigationUri, ffpConfigurationName);
					KnowledgeGraphModule.KnowledgeGraphService.CIMXmlToJson(configXml, false, out json);
				}
				catch (Exception)
				{
				}

				if (string.IsNullOrEmpty(json))
				{
					return false;
				}

				// An existing file is left untouched unless overwrite is true.
				if (File.Exists(path) && !overwrite)
				{
					return false;
				}

			
				try
				{
					File.WriteAllText(path, json);
					return true;
				}
				catch (Exception ex)
				{
					Trace.TraceError(ex.Message);
				}

				return false;
			}
		}
	}
}
