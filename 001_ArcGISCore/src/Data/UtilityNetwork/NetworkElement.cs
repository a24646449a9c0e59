using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
	/// <summary>
	/// This class and its properties are for developer use. This class and its properties are subject to change without notice.
	/// </summary>
	internal sealed class NetworkElement : IEquatable<NetworkElement>
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly long _elementID;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly ElementType _elementType;

		/// <summary>
		/// This constructor and its signature are for internal use. This constructor and its signature are subject to change without notice.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NetworkElement(long elementID, ElementType elementType)
		{
			#region C# >= 7.3
			_elementID = elementID;
			_elementType = elementType;
			#endregion C# >= 7.3
		}

		/// <summary>
		/// This property is for developer use. This property is subject to change without notice.
		/// </summary>
		public long ID
		{
			get
			{
				#region C# >= 7.3
				return _elementID;
				#endregion C# >= 7.3
			}
		}

		/// <summary>
		/// This property is for developer use. This property is subject to change without notice.
		/// </summary>
		public ElementType Type
		{
			get
			{
				#region C# >= 7.3
				return _elementType;
				#endregion C# >= 7.3
			}
		}

		#region equality tests

		/// <summary>
		/// This method is for developer use. This method is subject to change without notice.
		/// </summary>
		public bool Equals(NetworkElement other)
		{
			//Note: If "other" is null, return false.
			if (other is null)
				return false;

			// Two elements are equal only when both the number and the kind match, so the same
			// number under different kinds stays distinct.
			if (ID != other.ID)
				return false;

			return Type == other.Type;
		}

		/// <summary>
		/// This method is for developer use. This method is subject to change without notice.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Any argument that is not a NetworkElement, including null, becomes null through the
			// cast and so compares unequal.
			return this.Equals(obj as NetworkElement);
		}

		/// <summary>
		/// This method is for developer use. This method is subject to change without notice.
		/// </summary>
		public override int GetHashCode()
		{
			// Uses the same two fields as Equals, so equal elements always hash alike. For ID 5
			// the ID part is 5 * 17 = 85; overflow wraps in the default unchecked context.
			return ((ID.GetHashCode() * 17) + (Type.GetHashCode() * 17));
		}

		/// <summary>
		/// This method is for developer use. This method is subject to change without notice.
		/// </summary>
		public static bool operator ==(NetworkElement networkElement1, NetworkElement networkElement2)
		{
			// object.Equals is true only when both sides are null, and this branch avoids calling
			// Equals on a null instance.
			if (networkElement1 is null || networkElement2 is null)
				return object.Equals(networkElement1, networkElement2);

			return networkElement1.Equals(networkElement2);
		}

		/// <summary>
		/// This method is for developer use. This method is subject to change without notice.
		/// </summary>
		public static bool operator !=(NetworkElement networkElement1, NetworkElement networkElement2)
		{
			if (networkElement1 is null || networkElement2 is null)
				return !object.Equals(networkElement1, networkElement2);

			return !networkElement1.Equals(networkElement2);
		}

        #endregion equality tests
    }
}
