/*
 * Turns COM exceptions that carry one fixed HRESULT into OperationCanceledException: CanTranslate
 * checks for that code, and Translate passes ExceptionTranslator a callback that returns the new
 * exception, or null for any other code.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core;
using ArcGIS.Desktop.Internal.Framework;


namespace ArcGIS.Desktop.Aviation
{
	class ExceptionHandler
	{
		internal static bool CanTranslate(COMException e)
		{
			if (e.HResult == unchecked((int)0x80004004))
			{
				return true;
			}

			return false;
		}

		internal static Exception Translate(COMException e)
		{
			return ExceptionTranslator.Translate(e, hr =>
			{
				if (hr == unchecked((int)0x80004004))
				{
					return new OperationCanceledException(e.Message, e);
				}

				return null;
			});
		}
	}
}
