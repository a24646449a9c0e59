/*
 * Holds the item list it is given, two modified flags that stay set once set, and a last-selected
 * page id that raises change notification; InitializeAsync clears both flags.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog
{
	public class ProjectItemManager : PropertyChangedBase
	{
		private bool _projectItemDefinitionDirty;

		private bool _metadataDirty;

		/// <summary>
		/// Keeps the caller's list reference, so changes made through either reference are seen by
		/// both.
		/// </summary>
		private readonly List<Item> _projectItems;

		private string _lastSelectedPageId = string.Empty;

		public List<Item> ProjectItems => _projectItems;

		public bool ProjectItemViewModelDefinitionModified
		{
			get
			{
				return _projectItemDefinitionDirty;
			}
			set
			{
				// Assigning false never clears the flag; true followed by false still reads true.
				_projectItemDefinitionDirty = value || _projectItemDefinitionDirty;
			}
		}

		public bool MetadataModified
		{
			get
			{
				return _metadataDirty;
			}
			set
			{
				_metadataDirty = value || _metadataDirty;
			}
		}

		public string LastSelectedPageId
		{
			get
			{
				return _lastSelectedPageId;
			}
			set
			{
				SetProperty(ref _lastSelectedPageId, value, () => LastSelectedPageId);
			}
		}

		public ProjectItemManager(List<Item> projectItems)
		{
			_projectItems = projectItems;
		}

		~ProjectItemManager()
		{
		}

		public void InitializeAsync()
		{
			// Writing the fields directly bypasses the setters' OR, which is the only way the
			// flags return to false.
			_projectItemDefinitionDirty = false;
			_metadataDirty = false;
		}
	}
}
