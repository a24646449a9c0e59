/*
 * Imported COM interface, derived directly from IUnknown and hidden from IntelliSense, for adding
 * or updating values keyed by field name.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("0A6A2BB3-3238-4DC2-A134-EF3DBEBEA317")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IFieldValuesEdit
	{
		void Add(string fieldName, object value);

		void Update(string fieldName, object value);
	}
}
