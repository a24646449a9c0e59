using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
	/// <summary>
	/// A named group of map members kept in map order. It may have a subcategory that takes
	/// qualifying members first.
	/// </summary>
	public abstract class Category : PropertyChangedBase
	{
		#region Fields
		protected BulkObservableCollection<MapMember> _members = new BulkObservableCollection<MapMember>();
		private ReadOnlyObservableCollection<MapMember> _readOnlyMembers;
		protected Category _subCategory;
		#endregion

		#region Constructors
		internal Category(string name, ImageSource imagePath = null, bool reorderable = true)
		{
			Name = name;
			ImagePath = imagePath;
			ToolTip = null;
		}
		#endregion

		#region Properties

		public string Name { get; private set; }

		public override string ToString()
		{
			return Name;
		}

		public ImageSource ImagePath { get; private set; }

		public string ToolTip { get; internal set; }

		internal BulkObservableCollection<MapMember> InternalMembers
		{
			get { return _members; }
		}

		internal ReadOnlyObservableCollection<MapMember> Members
		{
			// One read-only wrapper over the live member list, made on first use.
			get { return _readOnlyMembers ??= new ReadOnlyObservableCollection<MapMember>(_members); }
		}

		internal Category SubCategory
		{
			get { return _subCategory; }
		}

		public string ContextMenuID { get; protected set; }
		#endregion

		internal abstract bool MemberQualifies(MapMember mapMember);

		internal abstract bool CanConvert(MapMember mapMember);

		internal virtual ArcGIS.Desktop.Framework.Contracts.Operation CreateConversionOperation(Map map, Category sourceCategory, MapMember[] members, Layer targetGroupLayer, int insertionIndex)
		{
			return null;
		}

		internal virtual bool CanAddItem(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue)
		{
			return false;
		}

		internal virtual System.Threading.Tasks.Task AddItemInfosAsync(Map map, ESRI.ArcGIS.ItemIndex.ItemInfoValue[] itemInfoValues, int insertionIndex)
		{
			return System.Threading.Tasks.Task.CompletedTask;
		}

		/// <summary>
		/// Add a member.  This method assumes that the member is already known to qualify to the current category (i.e. MemberQualifies() was already called).
		/// The member is inserted so that the members keep the order of their positions in the map.
		/// </summary>
		/// <param name="newMember">The member that meets this category's membership constraints and that will be added to this category.</param>
		/// <param name="map">Map the member belongs to</param>
		internal virtual int Add(MapMember newMember, Map map)
		{
			// Members that qualify for the subcategory go there, not into this list.
			if (_subCategory != null && _subCategory.MemberQualifies(newMember))
				return _subCategory.Add(newMember, map);

			int memberIndex = FindMemberIndex(newMember, map);

			// Scans back from the end to the last member with a lower map index and inserts after
			// it. Example: map indices [1, 4, 7] plus a new member at 5 gives insertion position
			// 2. A member already present returns its position and is not added twice.
			int insertionIndex = _members.Count;
			for (; insertionIndex > 0; insertionIndex--)
			{
				if (newMember == _members[insertionIndex - 1])
					return insertionIndex - 1;

				var currIndex = FindMemberIndex(_members[insertionIndex - 1], map);
				if (currIndex < memberIndex)
					break;
			}

			_members.Insert(insertionIndex, newMember);

			return insertionIndex;
		}

		/// <summary>
		/// Removes the member from the subcategory, if present there, or else from this category.
		/// </summary>
		/// <param name="mapMember">The member to be removed</param>
		internal bool Remove(MapMember mapMember)
		{
			if (_subCategory != null && _subCategory.Remove(mapMember))
				return true;

			int indexInCategory = _members.IndexOf(mapMember);
			if (indexInCategory == -1)
				return false;

			_members.RemoveAt(indexInCategory);

			return true;
		}

		/// <summary>
		/// Removes from both the subcategory and this list. The single-member Remove stops at the
		/// subcategory.
		/// </summary>
		internal void Remove(System.Collections.IList mapMembers)
		{
			if (_subCategory != null)
				_subCategory.Remove(mapMembers);
			MapMember[] arr = new MapMember[mapMembers.Count];
			mapMembers.CopyTo(arr, 0);
			_members.Remove(arr);
		}

		internal virtual void UpdateName(string oldText, string newText)
		{
			// For a name like "X (3)", the text before the first '(' is compared. On a match, only
			// that text is replaced, which keeps the suffix. Otherwise the whole name becomes
			// newText.
			if (Name.Split('(')[0].TrimEnd() == oldText)
				Name = newText + Name.Substring(oldText.Length);
			else
				Name = newText;
		}

		/// <summary>
		/// Layers use their index within their own container. Anything else uses its index among
		/// the map's top-level standalone tables, or -1 when it is not found.
		/// </summary>
		protected int FindMemberIndex(MapMember mapMember, Map map)
		{
			if (mapMember is Layer)
			{
				return (mapMember as Layer).GetContainerIndex();
			}
			return ((IStandaloneTableContainer)map).GetSnapshot().ToList().IndexOf(mapMember as StandaloneTable);
		}
	}
}
