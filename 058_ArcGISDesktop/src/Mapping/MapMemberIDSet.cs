using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Represents a lightweight set of IDs for <see cref="Map"/> members.
	/// </summary>
	/// <remarks>
	/// Currently only <see cref="KnowledgeGraphLayer"/> is supported.
	/// </remarks>
	/// <since>DN 3.7</since>
	public class MapMemberIDSet
	{
		/// <summary>
		/// All state lives here; Count, equality, hashing and the indexer all delegate to this
		/// object.
		/// </summary>
		internal MapMemberIDSetInternal InternalIDSet { get; }

		/// <summary>
		/// Internal, so outside this assembly a set can only be made through FromDictionary.
		/// </summary>
		internal MapMemberIDSet(MapMemberIDSetInternal idSet)
		{
			InternalIDSet = idSet;
		}

		/// <summary>
		/// Create a <see cref="Map"/> member ID set from dictionary element of <see cref="Map"/> member and their corresponding IDs.
		/// </summary>
		/// <remarks>
		/// This method returns a <see cref="MapMemberIDSet"/> without checking whether the <see cref="Map"/> member and the corresponding IDs are valid for the purpose. 
		/// </remarks>
		/// <param name="dict"><see cref="Dictionary{TKey,TValue}"/> of <typeparamref name="T"/> as key and <see cref="List{T}"/> of <see cref="long"/> as corresponding value.</param>
		/// <typeparam name="T">An ArcGIS.Desktop.Mapping.MapMember type.</typeparam>
		/// <returns>A <see cref="MapMemberIDSet"/> from the dictionary that cannot be used to restore ID set representation.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="dict"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException">There are no dictionary elements in <paramref name="dict"/>.</exception>
		/// <remarks>
		/// Use <see cref="ToDictionary{T}"/> to restore the dictionary.
		/// </remarks>
		public static MapMemberIDSet FromDictionary<T>(Dictionary<T, IList<long>> dict) where T : MapMember =>
			new MapMemberIDSet(MapMemberIDSetInternal.FromDictionary(dict));

		/// <summary>
		/// Create a <see cref="Map"/> member ID set from dictionary element of <see cref="Map"/> member and their corresponding IDs.
		/// </summary>
		/// <remarks>
		/// This method returns a <see cref="MapMemberIDSet"/> without checking whether the <see cref="Map"/> member and the corresponding IDs are valid for the purpose. 
		/// </remarks>
		/// <param name="dict"><see cref="Dictionary{TKey,TValue}"/> of <typeparamref name="T"/> as key and <see cref="List{T}"/> of <see cref="long"/> as corresponding value.</param>
		/// <typeparam name="T">An ArcGIS.Desktop.Mapping.MapMember type.</typeparam>
		/// <returns>A <see cref="MapMemberIDSet"/> from the dictionary that cannot be used to restore ID set representation.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="dict"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException">There are no dictionary elements in <paramref name="dict"/>.</exception>
		/// <remarks>
		/// Use <see cref="ToDictionary{T}"/> to restore the dictionary.
		/// </remarks>
		public static MapMemberIDSet FromDictionary<T>(Dictionary<T, List<long>> dict) where T : MapMember =>
			new MapMemberIDSet(MapMemberIDSetInternal.FromDictionary(dict));

		/// <summary>
		/// Create a <see cref="Map"/> member ID set from dictionary element of <see cref="Map"/> member and their corresponding IDs.
		/// </summary>
		/// <remarks>
		/// This method returns a <see cref="MapMemberIDSet"/> without checking whether the <see cref="Map"/> member and the corresponding IDs are valid for the purpose. 
		/// </remarks>
		/// <param name="dict"><see cref="Dictionary{TKey,TValue}"/> of <typeparamref name="T"/> as key and <see cref="List{T}"/> of <see cref="long"/> as corresponding value.</param>
		/// <typeparam name="T">An ArcGIS.Desktop.Mapping.MapMember type.</typeparam>
		/// <returns>A <see cref="MapMemberIDSet"/> from the dictionary that cannot be used to restore ID set representation.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="dict"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException">There are no dictionary elements in <paramref name="dict"/>.</exception>
		/// <remarks>
		/// Use <see cref="ToDictionary{T}"/> to restore the dictionary.
		/// </remarks>
		public static MapMemberIDSet FromDictionary<T>(Dictionary<T, long[]> dict) where T : MapMember =>
			new MapMemberIDSet(MapMemberIDSetInternal.FromDictionary(dict));

		/// <summary>
		/// Convert the map member ID set into a dictionary.
		/// </summary>
		/// <typeparam name="T"><see cref="MapMember"/> derived class.</typeparam>
		/// <returns><see cref="Dictionary{TKey,TValue}"/>, in which, map members of type <typeparamref name="T"/> as the key, a <see cref="List{T}"/> of <see cref="long"/> as its value.</returns>
		/// <remarks>
		/// Composite members, <see cref="Group"/> and <see cref="BasicFeatureLayer"/>/<see cref="BasicRasterLayer"/>, contain sub-members
		/// that are tracked in the set.
		/// Because of this, it is ambiguous to convert <see cref="MapMemberIDSet"/> to a dictionary. 
		/// Thus you must specify the type of map member exactly as trackable members in the set. 
		/// For example, if an ID set contains rasters in a raster layer which in turn contains them in a group layer,
		/// you can only convert to <see cref="Dictionary{TKey,TValue}"/> of <see cref="Raster"/> and can not to <see cref="Dictionary{TKey,TValue}"/> of layers.
		/// For rasters and features, the type of <paramref name="T"/> are assigned to <see cref="Raster"/> and <see cref="Feature"/>.
		/// The ID sets of featture and raster members of the compound layers are omitted in the dictionary.
		/// <para>For this reason, use the non-template <see cref="ToDictionary()"/> method instead. </para>
		/// </remarks>
		/// <exception cref="InvalidCastException">Maps member(s) are not of the type <typeparamref name="T"/>.</exception>
		public Dictionary<T, List<long>> ToDictionary<T>() where T : MapMember => InternalIDSet.ToDictionary<T>();


		/// <summary>
		/// Convert the map member ID set into a dictionary.
		/// </summary>
		/// <returns><see cref="Dictionary{TKey,TValue}"/>, in which, map members as the key, a <see cref="List{T}"/> of <see cref="long"/> as its value.</returns>
		/// <remarks>
		/// <para>Composite members, <see cref="Group"/> and <see cref="BasicFeatureLayer"/>/<see cref="BasicRasterLayer"/>, contain sub-members,
		/// that are tracked in the set, are used as the dictionary key.</para>
		/// </remarks>
		public Dictionary<MapMember, List<long>> ToDictionary() => InternalIDSet.ToDictionary<MapMember>();

		/// <summary>
		/// Get whether or not the set contains <paramref name="mapMember"/>. 
		/// </summary>
		/// <param name="mapMember">The <see cref="MapMember"/> to check for.</param>
		/// <returns><see langword="true"/> if the set contains <paramref name="mapMember"/>; otherwise, <see langword="false"/>.</returns>
		public bool Contains(MapMember mapMember) => InternalIDSet.Contains(mapMember);

		/// <summary>
		/// Get whether or not the set contains <paramref name="mapMember"/> and <paramref name="oid"/>.
		/// </summary>
		/// <param name="mapMember">The <see cref="MapMember"/> to check for.</param>
		/// <param name="oid">The <paramref name="oid"/> to check for.</param>
		/// <returns><see langword="true"/> if the set contains <paramref name="mapMember"/> and <paramref name="oid"/>; otherwise, <see langword="false"/>.</returns>
		public bool Contains(MapMember mapMember, long oid) => InternalIDSet.Contains(mapMember, oid);

		/// <summary>
		/// Get the number of IDs contained in the set.
		/// </summary>
		public int Count => InternalIDSet.TotalCount();

		/// <summary>
		/// Gets a value indicating whether the set is empty or not.
		/// </summary>
		/// <remarks>Result is true when its underlying collection is empty; otherwise, false.</remarks>
		public bool IsEmpty => Count == 0;

		/// <summary>
		/// Retrieves the object or list of objects with the specified <paramref name="mapMember"/>.
		/// </summary>
		/// <param name="mapMember">The <see cref="MapMember"/>.</param>
		/// <returns><see cref="IList{T}"/> for the specified <paramref name="mapMember"/> if it exists in the dictionary; otherwise, <see langword="null"/>.</returns>
		/// <exception cref="KeyNotFoundException"><paramref name="mapMember"/> doesn't exist in the dictionary.</exception>
		public IList<long> this[MapMember mapMember] => InternalIDSet[mapMember].ToList();

		/// <summary>
		/// Determines whether the other <see cref="MapMemberIDSet"/> is equal to the instance.
		/// </summary>
		/// <param name="other">the other <see cref="MapMemberIDSet"/>.</param>
		/// <returns><c>true</c> if the specified <see cref="MapMemberIDSet"/> is equal to this instance, otherwise <c>false</c>.</returns>
		public bool Equals(MapMemberIDSet other) => !(other is null) && InternalIDSet.Equals(other.InternalIDSet);

		/// <summary>
		/// Determines whether the other object is equal to the instance.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns><c>true</c> if the specified object is equal to this instance, otherwise <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			// A null argument is never equal. Operator ==
			// returns false for a null operand before reaching this, so the rule applies only to
			// direct Equals(object) calls.
			if (obj == null)
			{
				return false;
			}
			// Same instance, so the dictionary comparison can be skipped.
			if (ReferenceEquals(this, obj))
				return true;
			// Exact runtime type match: an instance of a derived type never compares equal to a
			// base instance.
			if (obj.GetType() != GetType())
				return false;
			// The cast cannot fail after the type check above.
			return Equals((MapMemberIDSet)obj);
		}

		/// <summary>
		/// Serves as a hash function for the class.
		/// </summary>
		/// <returns>A hash code for the current class.</returns>		
		public override int GetHashCode() => InternalIDSet.GetHashCode();

		/// <summary>
		/// Null handling is done here so that the Equals overrides are never called on a null left
		/// operand.
		/// </summary>
		public static bool operator ==(MapMemberIDSet left, MapMemberIDSet right)
		{
			// Also covers both operands being null, which compare equal.
			if (ReferenceEquals(left, right))
				return true;
			if (left is null)
				return false;
			if (right is null)
				return false;
			// This resolves to the static object.Equals, which calls the virtual Equals(object)
			// override on left, so the type check above still applies.
			return Equals(left, right);
		}

		/// <summary>
		/// Defined through == so that null handling stays in one place.
		/// </summary>
		public static bool operator !=(MapMemberIDSet left, MapMemberIDSet right) => !(left == right);
	}
}
