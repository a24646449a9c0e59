using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Utility {

	/// <summary>
	/// Objects kept by key, where one object of a key is made once and then handed out again.
	/// </summary>
	public class PropertyDictionary {

		/// <summary>Makes the object kept under a key.</summary>
		public delegate T Creator<T>();

		private readonly Dictionary<object, object> values = new Dictionary<object, object>();

		/// <summary>The object kept under a key; made by the creator and kept when the key holds none yet.</summary>
		public T GetOrCreateSingleton<T>(object key, Creator<T> creator) {
			object value;
			if (this.values.TryGetValue(key, out value) && value is T)
				return (T)value;
			T created = creator();
			this.values[key] = created;
			return created;
		}
	}
}
