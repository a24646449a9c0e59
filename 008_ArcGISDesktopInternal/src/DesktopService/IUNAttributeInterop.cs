/*
 * Get/set COM record describing one network attribute: ID, name, data and field types, domain,
 * creation time, substitute attribute, bit size and three flags. Getter and setter pairs sit in
 * adjacent vtable slots, so moving or splitting a pair breaks every later call.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("D1F23E31-1F7E-4E49-AEF1-F501939623D8")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IUNAttributeInterop
	{
		/// <summary>
		/// In C# long is 64-bit, so the native side must use a 64-bit integer for both the ID and
		/// the bit size.
		/// </summary>
		long GetAttributeId();
		void SetAttributeId(long attributeId);

		string GetAttributeName();
		void SetAttributeName(string attributeName);

		AttributeDataType GetAttributeDataType();
		void SetAttributeDataType(AttributeDataType dataType);

		AttributeFieldType GetAttributeFieldType();
		void SetAttributeFieldType(AttributeFieldType fieldType);

		string GetAttributeDomainName();
		void SetAttributeDomainName(string attributeDomainName);

		string GetCreationTime();
		void SetCreationTime(string time);

		string GetNetworkAttributeToSubstitute();
		void SetNetworkAttributeToSubstitute(string networkAttributeToSubstitute);

		long GetAttributeBitSize();
		void SetAttributeBitSize(long bitsize);

		bool GetAttributeIsNullable();
		void SetAttributeIsNullable(bool isNullable);

		bool GetAttributeIsEmbedded();
		void SetAttributeIsEmbedded(bool isEmbedded);

		bool GetAttributeIsApportionable();
		void SetAttributeIsApportionable(bool isApportionable);
	}
}
