/*
 * Portal item that can be brought into a project, with import behaviour chosen by type ID. Package
 * and file types are downloaded to the unpacking location behind a progress dialog and then opened
 * or imported as local items. Web maps, web scenes and web link charts are opened through the
 * mapping service. Geocoding services are added as locator connections, with their portal folder
 * name resolved from the signed-on user's content. The parameterless Import forwards to the
 * parameterized one with default parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ESRI.ArcGIS.ItemIndex;
using Util = ArcGIS.Desktop.Internal.Models.Utilities.Util;

namespace ArcGIS.Desktop.Internal.Catalog
{
	public class OnlineProjectItem : OnlineItemInternal, IProjectItem, IProjectMultiItem, IProjectMultiItemEx
	{
		public OnlineProjectItem(ItemInfoValue iiv) : base(iiv)
		{
		}

		/// <summary>
		/// Data is always empty; the item is described to the project only by name, path and type.
		/// </summary>
		ProjectItemInfo IProjectItem.GetInfo()
		{
			return new ProjectItemInfo()
			{
				Name = this.Name,
				Path = this.Path,
				Type = this.Type,
				Data = string.Empty
			};
		}

		void IProjectItem.OnAddToProject()
		{
		}

		void IProjectItem.OnRemoveFromProject()
		{
		}

		/// <summary>
		/// Import portal project items.
		/// </summary>
		IEnumerable<IProjectItem> IProjectMultiItemEx.Import(ImportParameters parameters)
		{
			// The interop check throws when Import is called from the wrong thread.
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			string title = string.Empty;
			string errorMessage = string.Empty;
			try
			{
				// This call returns without waiting for the download, so this branch always ends
				// by returning null. Failures after the method's first await are handled inside
				// AddPackageToProject, not by the catch below.
				if ((this.TypeID == "portal_bpk") || (this.TypeID == "portal_mpk") || (this.TypeID == "portal_mpkx") || (this.TypeID == "portal_mmpk") || (this.TypeID == "portal_mspk") || (this.TypeID == "portal_mapx") || (this.TypeID == "portal_pagx") || (this.TypeID == "portal_task") || (this.TypeID == "portal_rptx") || (this.TypeID == "portal_prsx"))
				{
					title = Catalog.Properties.Resources.OnlineItemAddPackage;
					errorMessage = Catalog.Properties.Resources.OnlineItemAddPackageError;
					AddPackageToProject(parameters);				
				}
				else if ((this.TypeID == "portal_url_webmap") || (this.TypeID == "portal_url_webscene") || (this.TypeID == "portal_url_weblinkchart"))
				{
					title = Catalog.Properties.Resources.OnlineItemOpenWebMap;
					errorMessage = Catalog.Properties.Resources.OnlineItemOpenWebMapError;

					IInternalMappingItemInfo mapping = GeoDatabaseModule.Current.MappingItemInfo;
					if (mapping == null)
						return null;
					// Only the web map branch returns an item, and only if the path OpenWebMap
					// returns resolves to a project item. A missing mapping service or lookup
					// gives null.
					_mapPath = mapping.OpenWebMap(this.ItemInfoValue);
					var mapItem = Project.Current.FindItem(_mapPath) as IProjectItem;
					if (mapItem == null)
						return null;

					return new List<IProjectItem>() { mapItem };
				}
				else if (this.TypeID == "portal_url_geocodingservice")
				{
					title = Catalog.Properties.Resources.OnlineItemAddLocator;
					errorMessage = Catalog.Properties.Resources.OnlineItemAddLocatorError;
					// Started without awaiting, so this branch also returns null before the
					// locator is added.
					Util.NonAwaitCall(() => AddLocatorToProjectAsync(), "Import");
				}
			}
			catch (Exception ex)
			{
				// The exception message is appended to the type-specific error text chosen before
				// the failure. A type that matched no branch has empty title and text. In test
				// mode nothing is shown and the error is dropped.
				if (!string.IsNullOrEmpty(ex.Message))
				{
					errorMessage += @" ";
					errorMessage += ex.Message;
				}
				if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
				{
					// Marshals the message box to the UI dispatcher.
					Application.Current.Dispatcher.Invoke(() =>
					{
						DialogManager.ShowMessageBox(errorMessage, title, MessageBoxButton.OK, MessageBoxImage.Error);

					});
				}
			}
			return null;
		}

		/// <summary>
		/// Returns silently if there is no mapping service, no unpacking location is chosen, or the
		/// directory cannot be created.
		/// </summary>
		private async void AddPackageToProject(ImportParameters parameters)
		{
			IInternalMappingItemInfo mapping = GeoDatabaseModule.Current.MappingItemInfo;
			if (mapping == null)
				return;
			string unpackingLocation = null;
			if (!LocationOptionsManager.GetUnpackingLocation(ref unpackingLocation, false, false, true))
				return;

			if (!System.IO.Directory.Exists(unpackingLocation))
			{
				try
				{
					System.IO.Directory.CreateDirectory(unpackingLocation);
				}
				catch { return; }
			}

			// ext defaults to "mpk" and is used only for non-package types; package types are
			// saved with the "pkinfo" extension instead.
			string ext = "mpk";
			if (this.TypeID == "portal_mpkx")
				ext = "mpkx";
			if (this.TypeID == "portal_mmpk")
				ext = "mmpk";
			else if (this.TypeID == "portal_mspk")
				ext = "mspk";
			else if (this.TypeID == "portal_bpk")
				ext = "bpk";
			else if (this.TypeID == "portal_mapx")
				ext = "mapx";
			else if (this.TypeID == "portal_pagx")
				ext = "pagx";
			else if (this.TypeID == "portal_task")
				ext = "esriTasks";
			else if (this.TypeID == "portal_rptx")
				ext = "rptx";
			else if (this.TypeID == "portal_prsx")
				ext = "prsx";

			var isPackage = ((this.TypeID == "portal_mpkx") ||
				(this.TypeID == "portal_mmpk") ||
				(this.TypeID == "portal_mspk") ||
				(this.TypeID == "portal_bpk") ||
					  (this.TypeID == "portal_mpk"));
			// For example, Title "Roads:2" of type portal_mapx gives "<location>/Roads_2.mapx",
			// because ToFileName replaces ':' with '_' on Windows.
			string filePath = $"{unpackingLocation}{System.IO.Path.DirectorySeparatorChar}{ToFileName(this.Title)}.{(isPackage ? "pkinfo" : ext)}";
			using (ProgressDialog progDlg = new ProgressDialog(ArcGIS.Desktop.Internal.Core.Properties.Resources.DownloadingMessage, ArcGIS.Desktop.Internal.Core.Properties.Resources.CancellingMessage, false))
			{
				var progSource = new CancelableProgressorSource(progDlg);
				progDlg.Show();

				string jsonResponsePath = "";
				bool isCancelled = false;
				// The download runs on the worker with the dialog's cancelable progressor. The
				// first COM code is treated as cancellation and the second shows a failure message
				// on the UI thread. Any other exception is swallowed, leaving the path empty so
				// the method returns below.
				await QueuedTask.Run(() =>
				{
					try
					{
						if (isPackage)
							jsonResponsePath = GeoDatabaseModule.AGOBrowseService.GetContentItemPackInfo(this.Guid, this.TypeID, filePath);
						else
							jsonResponsePath = GeoDatabaseModule.AGOBrowseService.GetContentItemsData(this.Guid, this.TypeID, filePath);
					}
					catch (Exception ex)
					{
						int errorCode = ex.HResult;
						if ((ex is System.Runtime.InteropServices.COMException) && (errorCode == -2147467260))
						{
							isCancelled = true;
						}
						else if ((ex is System.Runtime.InteropServices.COMException) && (errorCode == -2147467259))
						{
							Application.Current.Dispatcher.Invoke(() =>
							{								
								DialogManager.ShowMessageBox(ex.Message, string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ItemAddFailedMessage, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppShortName), 
									MessageBoxButton.OK, MessageBoxImage.Question);
							});
						}
					}
				}, progSource.Progressor);

				if (string.IsNullOrEmpty(jsonResponsePath) || isCancelled)
				{
					progDlg.Hide();
					return;
				}

				try
				{
					ItemInfoValue? item = ItemInfoHelper.GetItemInfoValue(jsonResponsePath, this.TypeID);
	
					// The dialog is hidden before opening, and again in finally for the paths that
					// throw.
					progDlg.Hide();
					
					// Package pkinfo files are passed to OpenMapPackage with the import parameters
					// and then deleted as temporary files. Other types need the parsed
					// ItemInfoValue and are skipped when parsing gives none.
					if (isPackage)
					{
						ItemInfoValue iiv = new ItemInfoValue();
						iiv.catalogPath = jsonResponsePath;
						mapping.OpenMapPackage(iiv, parameters);
						if (System.IO.File.Exists(jsonResponsePath))
							System.IO.File.Delete(jsonResponsePath);
					}
					else if (item.HasValue)
					{
						ItemInfoValue iiv = item.Value;
						// Copies this portal item's descriptive metadata onto the local item
						// before it is opened.
						ShuttleItemInfoValueProperties(ref iiv);

						if ((this.TypeID == "portal_mapx") ||
					  		(this.TypeID == "portal_pagx") ||
					  		(this.TypeID == "portal_task") ||
					  		(this.TypeID == "portal_rptx") ||
					  		(this.TypeID == "portal_prsx"))
						{
							// These file types become cached project items and are imported
							// through IProjectMultiItemEx when available, otherwise through the
							// parameterless IProjectMultiItem. Other non-package types fall
							// through to OpenMapPackage.
							Item projectItem = ItemCacheFactory.Current.CreateCachedProjectItem(iiv, false);

							IProjectMultiItem multiItem = projectItem as IProjectMultiItem;
							IProjectMultiItemEx multiItemEx = projectItem as IProjectMultiItemEx;
							if (multiItemEx != null)
								multiItemEx.Import(parameters);
							else if (multiItem != null)
								multiItem.Import();
						}
						else
						{
							mapping.OpenMapPackage(iiv);
						}
					}
				}
				finally
				{
					if (progDlg != null)
						progDlg.Hide();
				}
			}
		}

		/// <summary>
		/// Replaces each character the platform rejects in file names with '_'; a null title gives
		/// an empty name.
		/// </summary>
		private static string ToFileName(string title)
		{
			char[] invalid = System.IO.Path.GetInvalidFileNameChars();
			char[] chars = (title ?? string.Empty).ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				if (Array.IndexOf(invalid, chars[i]) >= 0)
					chars[i] = '_';
			}
			return new string(chars);
		}

		/// <summary>
		/// When the item has a FolderID, the folder's name is looked up among the active portal
		/// user's content folders. The username is read on the QueuedTask worker first. No portal
		/// or no match leaves the name without a folder prefix.
		/// </summary>
		private async Task AddLocatorToProjectAsync()
		{
			string folderName = string.Empty;
			if (!string.IsNullOrEmpty(this.FolderID))
			{
				var portal = ArcGISPortalManager.Current.GetActivePortal();
				if (portal != null)
				{
					string owner = string.Empty;
					await QueuedTask.Run(() =>
					{
						//Get the account name of the currently signed-on user.    
						owner = portal.GetSignOnUsername();
					});

					var content = await portal.GetUserContentAsync(owner, "");
					foreach (var folder in content.PortalFolders)
					{
						if (folder.FolderID == this.FolderID)
						{
							folderName = folder.Name;
							break;
						}
					}
				}
			}

			if (Project.Current != null)
			{
				// For example, folder "Geo" and Name "Loc" give the name "Geo/Loc". A Path ending
				// in "/GeocodeServer" then becomes that Path plus "/Geo/Loc"; other paths are used
				// unchanged.
				string name = string.IsNullOrEmpty(folderName) ? this.Name : folderName + @"/" + this.Name;
				string path = this.Path.EndsWith(@"/GeocodeServer") ? this.Path + @"/" + name : this.Path;
				await ProjectOperationHelpers.AddProjectItemAsync("LocatorsConnection", path, name, string.Empty);
			}
		}

		/// <summary>
		/// Only these descriptive fields are overwritten; catalog path, type and the other fields
		/// keep the values parsed from the downloaded file.
		/// </summary>
		private void ShuttleItemInfoValueProperties(ref ItemInfoValue iiv)
		{
			iiv.accessConstraints = base.ItemInfoValue.accessConstraints;
			iiv.credits = base.ItemInfoValue.credits;
			iiv.culture = base.ItemInfoValue.culture;
			iiv.description = base.ItemInfoValue.description;
			iiv.maxScale = base.ItemInfoValue.maxScale;
			iiv.minScale = base.ItemInfoValue.minScale;
			iiv.name = base.ItemInfoValue.name;
			iiv.snippet = base.ItemInfoValue.snippet;
			iiv.tags = base.ItemInfoValue.tags;
			iiv.title = base.ItemInfoValue.title;
			iiv.typeKeywords = base.ItemInfoValue.typeKeywords;
		}

		IEnumerable<IProjectItem> IProjectMultiItem.Import()
		{
			return (this as IProjectMultiItemEx).Import(ImportParameters.Default());
		}

	}
}
