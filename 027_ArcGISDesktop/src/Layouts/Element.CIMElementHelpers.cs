using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Desktop.Layouts
{
	/// <summary>
	/// Abstract class used to define the common properties or methods for interacting with graphic objects in layouts.
	/// </summary>
	/// <remarks> See <see cref="ArcGIS.Desktop.Layouts"/> for general remarks about working with layouts.</remarks>
	public abstract partial class Element :
		PropertyChangedBase,
		IEquatable<Element>,
		IComparable,
		IElement,
		IElementInternal,
		IDisposable
	{
		#region Internal members

		/// <summary>
		/// Helper function to set custom properties for a element
		/// </summary>
		/// <param name="cimElement">Element to set CP on</param>
		/// <param name="key">Key</param>
		/// <param name="value">Value</param>
		internal static void SetCustomProperty(CIMElement cimElement, string key, string value)
		{
			// Must run on the CIM thread. The check happens before the argument checks, so it
			// applies even when the call then does nothing.
			LayoutUtil.EnsureCIMThread();

			try
			{
				// An empty key or a null element makes this a no-op.
				if (string.IsNullOrEmpty(key) || cimElement == null)
					return;

				// Builds a new list and assigns a new array at the end, because the
				// CustomProperties array cannot grow or shrink in place.
				List<CIMStringMap> newCustomProperties = new List<CIMStringMap>();

				if (cimElement.CustomProperties != null)
					newCustomProperties.AddRange(cimElement.CustomProperties);

				bool keyExists = false;

				// look for key
				foreach (CIMStringMap sm in newCustomProperties)
				{
					// Only the first entry with a matching key is handled. Any later duplicates of
					// the same key are left as they are.
					if (sm.Key == key)
					{
						// if value is null or empty, remove key
						if (string.IsNullOrEmpty(value))
						{
							// A null or empty value deletes the key instead of storing an empty
							// value.
							newCustomProperties.Remove(sm);
						}
						else
						{
							sm.Value = value;
						}

						keyExists = true;
						// The loop has to stop here. Enumerating on after Remove would throw,
						// because the list changed during the foreach.
						break;
					}

				}

				// A missing key with an empty value changes nothing: no entry is added, and the
				// array is reassigned with the same contents.
				if (keyExists == false && !string.IsNullOrEmpty(value))
				{
					// add
					newCustomProperties.Add(new CIMStringMap() { Key = key, Value = value });
				}

				// The array is always replaced, even when nothing changed.
				cimElement.CustomProperties = newCustomProperties.ToArray();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Looks up each name in the container, including nested elements as the true argument
		/// requests, and returns the definitions in the order of elementNames.
		/// </summary>
		internal static CIMElement[] GetDefinitions(IElementContainer container, string[] elementNames)
		{
			try
			{
				List<CIMElement> cimElements = new List<ArcGIS.Core.CIM.CIMElement>();

				foreach (string name in elementNames)
				{
					// Names that are not found, or that resolve to something other than an
					// Element, are skipped silently. The result can therefore be shorter than
					// elementNames.
					var element = container.FindElement(name, true) as Element;

					var cimElement = element?.GetDefinition();
					if (cimElement != null)
						cimElements.Add(cimElement);
				}

				// Returns an empty array when nothing matched, and duplicate names give duplicate
				// definitions.
				return cimElements.ToArray();
			}
			catch (Exception)
			{
				// Any exception, including from a null elementNames or container, gives null
				// rather than an empty array. Callers have to handle both cases.
				return null;
			}
		}

		/// <summary>
		/// Shared by all elements through the static field, so it locks across every instance and
		/// not per element.
		/// </summary>
		private static object _lockObject = new object();

		private static object[] _lastSelectedTableFields = null;
		private static object[] _lastSelectedProfileFrameOIS = null;
		private static object[] _lastSelectedProfileFrameObstacle = null;

		private static object[] _lastSelectedGlossaryTableFields = null;
		private static string _lastTableFieldToken = null;
		private static string _lastGlossaryTableFieldToken = null;

		private static string _lastLegendItemToken = null;
		private static string _lastProfileFrameOISToken = null;

		private static string _lastSelectedProfileFrameToken = null;

		#endregion Internal members
	}
}
