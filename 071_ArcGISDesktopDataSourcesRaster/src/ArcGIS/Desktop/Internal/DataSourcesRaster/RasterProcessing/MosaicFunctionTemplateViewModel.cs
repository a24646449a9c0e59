/*
 * Represents one selectable mosaic function template for the parent template list, wrapping a
 * RasterFunctionItem loaded from a template path or, when no path is given, standing for the
 * dataset with no function applied. Getters fall back to fixed or resource text when there is no
 * item, so a path-less entry still shows a name, description and its own thumbnail. Saving,
 * updating and name validation are passed to the parent. Thumbnail generation raises a busy flag,
 * awaits the raster module, and stores any non-empty result through the Thumbnail setter so
 * bindings are notified.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
	public class MosaicFunctionTemplateViewModel : ViewModelBase
	{
		private bool _isNone = false;
		private bool _isDefault = false;
		private bool _isGeneratingThumbnail = false;
		private string _thumbnail = string.Empty;
		private RasterFunctionItem _rftItem = null;
		private MDFunctionTemplatesViewModel _parent = null;

		/// <summary>
		/// The item is created only for a non-empty path, and isNone is set separately, so a
		/// path-less entry can still have IsNone false.
		/// </summary>
		internal MosaicFunctionTemplateViewModel(MDFunctionTemplatesViewModel parent, string tempRFTPath = "", bool isNone = false)
		{
			_parent = parent;
			_isNone = isNone;

			if (!string.IsNullOrEmpty(tempRFTPath))
				_rftItem = new RasterFunctionItem(tempRFTPath);
		}

		public string Name
		{
			// Name gives a fixed literal with no item and DisplayName gives localized text; Name
			// is also what GenerateThumbnailAsync passes on.
			get { return _rftItem == null ? "None" : _rftItem.Name; }
		}

		public string DisplayName
		{
			get { return _rftItem == null ? RasterResources.None : _rftItem.Name; }
		}

		public string Description
		{
			get 
			{
				// With no item, the text depends on whether the parent's source is a raster
				// dataset; a null parent gives the mosaic dataset text.
				return (_rftItem == null) 
					? ((_parent?.IsSourceRasterDataset == true) ? RasterResources.OriginalRD : RasterResources.OriginalMD)
					: _rftItem.Description;
			}
		}

		public string Thumbnail
		{
			get 
			{
				// The item's thumbnail wins when non-empty, and the setter writes to the item when
				// one exists, so _thumbnail only serves path-less entries.
				return (_rftItem != null && !string.IsNullOrEmpty(_rftItem.ThumbnailEx))
					? _rftItem.ThumbnailEx
					: _thumbnail;
			}
			set
			{
				if (_rftItem != null)
					_rftItem.ThumbnailEx = value;
				else
					_thumbnail = value;

				this.NotifyPropertyChanged(nameof(Thumbnail));
			}
		}

		public bool IsNone
		{
			get
			{
				return _isNone;
			}
			set
			{
				SetProperty(ref _isNone, value, () => IsNone);
			}
		}

		public bool IsDefault
		{
			get
			{
				return _isDefault;
			}
			set
			{
				SetProperty(ref _isDefault, value, () => IsDefault);
			}
		}

		public IMosaicFunctionTemplates Parent
		{
			get { return _parent; }
		}

		public string FullPath
		{
			get { return _rftItem == null ? string.Empty : _rftItem.FullPath; }
		}

		public bool IsOpenInEditor { get; internal set; } = false;

		public bool IsGeneratingThumbnail
		{
			get
			{
				return _isGeneratingThumbnail;
			}
			private set
			{
				SetProperty(ref _isGeneratingThumbnail, value, () => IsGeneratingThumbnail);
			}
		}

		/// <summary>
		/// This does nothing for a path-less entry, and it raises DisplayName rather than Name for
		/// the new name.
		/// </summary>
		internal void UpdateInfo(string updatedName, string updatedDesc, string updatedThumbnail)
		{
			if (_rftItem != null)
			{
				_rftItem.Name = updatedName;
				NotifyPropertyChanged("DisplayName");

				_rftItem.Description = updatedDesc;
				NotifyPropertyChanged("Description");

				_rftItem.ThumbnailEx = updatedThumbnail;
				NotifyPropertyChanged("Thumbnail");
			}
		}

		internal Task SaveNewTemplateAsync(INativePropertySet allProps, Func<string, Task> SaveXMLFunc, Action<MosaicFunctionTemplateViewModel> OnTemplateSaved, bool isSaveAs)
		{
			return ((IMosaicFunctionTemplates)_parent).SaveNewTemplateAsync(allProps, SaveXMLFunc, OnTemplateSaved, isSaveAs);
		}

		internal Task UpdateTemplateAsync(object templateInfo)
		{
			// The dynamic cast picks the parent's overload at run time from the object's actual
			// type; with no matching overload the call throws at run time.
			return ((IMosaicFunctionTemplates)_parent).UpdateTemplateAsync((dynamic)templateInfo);
		}

		/// <summary>
		/// The busy flag is cleared in finally, even on failure; an empty result leaves the current
		/// thumbnail, and errors are logged and rethrown.
		/// </summary>
		internal async Task GenerateThumbnailAsync(CIMDataConnection mdConnection, bool refreshConnectedLayers)
		{
			try
			{
				IsGeneratingThumbnail = true;

				var newThumbnail = await ArcGIS.Desktop.DataSourcesRaster.DataSourcesRasterModule.GenerateMosaicThumbnailFromCurrentExtentAsync(
					mdConnection, Name, FullPath, refreshConnectedLayers);

				if (!string.IsNullOrEmpty(newThumbnail))
				{
					Thumbnail = newThumbnail;
				}
			}
			catch (Exception ex)
			{
				DataSourcesRasterUtils.ProcessException(nameof(MDFunctionTemplatesViewModel), nameof(GenerateThumbnailAsync), ex);
				throw;
			}
			finally
			{
				IsGeneratingThumbnail = false;
			}
		}

		internal Func<String, bool> ValidateTemplateName
		{
			// This needs a non-null parent, since it reads the parent's delegate directly.
			get { return _parent.ValidateTemplateName; }
		}
	}
}
