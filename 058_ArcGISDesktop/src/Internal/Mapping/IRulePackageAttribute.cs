/*
 * Declares the COM interface for one rule package attribute as explicit get and set pairs: name,
 * type code, value or values, row count, display flags, order, groups, range, domain with keys,
 * description and dynamic enum links. Methods bind by declaration position, so inserting a pair in
 * the middle of the list shifts every later slot.
 */
using System;

using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("34EAE400-8B0C-43F8-AB23-373883CCAB08")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IRulePackageAttribute
	{

		string GetName();

		void SetName(string name);

		/// <summary>
		/// Calling GetType through this interface returns the int code, not a System.Type.
		/// </summary>
		int GetType();

		void SetType(int type);

		/// <summary>
		/// Values travel as object, which is marshaled as a VARIANT by default.
		/// </summary>
		object GetValue();

		void SetValue(object val);

		object[]
		GetValues();

		void SetValues(object[] vals);

		int GetRowCount();

		void SetRowCount(int rowCount);

		/// <summary>
		/// The flag getters and setters marshal bools as one-byte I1 values, not as VARIANT_BOOL.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsFromRPK();

		void SetIsFromRPK([MarshalAs(UnmanagedType.I1)] bool isFromRPK);

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsHidden();

		void SetIsHidden([MarshalAs(UnmanagedType.I1)] bool isHiddem);

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsColor();

		void SetIsColor([MarshalAs(UnmanagedType.I1)] bool isColor);

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsDistance();

		void SetIsDistance([MarshalAs(UnmanagedType.I1)] bool isDistance);

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsAngle();

		void SetIsAngle([MarshalAs(UnmanagedType.I1)] bool isAngle);

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsPercent();

		void SetIsPercent([MarshalAs(UnmanagedType.I1)] bool isPercent);

		int GetOrder();

		void SetOrder(int order);

		string[] GetGroups();

		void SetGroups(string[] pGroups);

		int GetGroupOrder();

		void SetGroupOrder(int order);

		AttrRangeType GetRangeType();

		void SetRangeType(AttrRangeType t);

		double GetRangeMin();

		void SetRangeMin(double rangeMin);

		double GetRangeMax();

		void SetRangeMax(double rangeMax);

		double GetRangeStep();

		void SetRangeStep(double rangeStep);

		object[] GetDomain();

		void SetDomain(object[] pDomain);

		string[] GetDomainKeys();

		void SetDomainKeys(string[] pDomainKeys);

		string GetDescription();

		void SetDescription(string val);

		string[] GetDependentDynamicEnumAttrNames();

		void SetDependentDynamicEnumAttrNames(string[] dependents);

		/// <summary>
		/// Adds a single name, whereas the setter beside it takes a whole array.
		/// </summary>
		void AddDependentDynamicEnumAttrName(string n);

		string GetDynamicEnumSourceName();

		void SetDynamicEnumSourceName(string n);
	}
}
