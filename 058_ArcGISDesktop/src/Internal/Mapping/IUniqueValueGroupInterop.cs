/*
 * Declares a COM interface for a unique value group: its heading, its classes and a default group
 * flag, each with a getter and a setter.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("1F565CBF-8BA4-4029-9C00-8E4F0FB261D0")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IUniqueValueGroupInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetHeading();

		void SetHeading([In][MarshalAs(UnmanagedType.BStr)] string heading);

		IUniqueValueClassInterop[] GetClasses();

		/// <summary>
		/// Classes are set as a SAFEARRAY of IUnknown pointers.
		/// </summary>
		void SetClasses([In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IUniqueValueClassInterop[] classes);

		bool GetIsDefaultGroup();

		void SetIsDefaultGroup([In][MarshalAs(UnmanagedType.VariantBool)] bool isDefaultGroup);
	}

}
