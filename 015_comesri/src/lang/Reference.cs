/*
 * Returns the target of a weak reference, or null when TryGetTarget finds it collected.
 */
using System;

namespace com.esri.lang
{
	internal static class Reference
	{
		internal static T Get<T>(System.WeakReference<T> reference) where T : class
		{
			T retval = default(T);
			return reference.TryGetTarget(out retval) ? retval : default(T);
		}
	}
}
