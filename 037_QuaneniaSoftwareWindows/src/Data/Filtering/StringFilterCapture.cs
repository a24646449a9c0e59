namespace QuaneniaSoftware.Windows.Data.Filtering {

	/// <summary>
	/// Represents a single match from a regular expression search.
	/// </summary>
	public class StringFilterCapture {

		/// <summary>
		/// Identifies the <see langword="Captures"/> attached dependency property.
		/// </summary>
		/// <returns>The identifier for the StringFilterCapture.Captures attached dependency property.</returns>
		public static readonly System.Windows.DependencyProperty CapturesProperty = System.Windows.DependencyProperty.RegisterAttached("Captures", typeof(System.Collections.Generic.IEnumerable<StringFilterCapture>), typeof(StringFilterCapture),
			new System.Windows.PropertyMetadata(null)
		);

		/// <summary>
		/// Initializes a new instance of the <see cref="StringFilterCapture"/> class.
		/// </summary>
		/// <param name="index">The index at which the match was found.</param>
		/// <param name="length">The length of the match.</param>
		public StringFilterCapture(int index, int length) {
			// Index and Length have private setters, so they are fixed after construction; this
			// keeps the hash code stable while an instance sits in a set or dictionary.
			this.Index = index;
			this.Length = length;
		}

		/// <summary>
		/// Returns the value of the <see cref="CapturesProperty"/> attached property.
		/// </summary>
		/// <param name="obj">The object from which to read the property value.</param>
		/// <returns>The value of the <see cref="CapturesProperty"/> attached property.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static System.Collections.Generic.IEnumerable<StringFilterCapture> GetCaptures(System.Windows.FrameworkElement obj) {
			if (obj == null)
				throw new System.ArgumentNullException("obj");
			// Returns null when nothing was set, because the registered default is null.
			return (System.Collections.Generic.IEnumerable<StringFilterCapture>)obj.GetValue(StringFilterCapture.CapturesProperty);
		}

		/// <summary>
		/// Returns a value indicating whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current instance.</param>
		/// <returns>
		/// true if the specified object is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj) {
			// The 'as' cast yields null for a null argument or an unrelated type, and both cases
			// compare unequal.
			var captureObj = obj as StringFilterCapture;
			if (captureObj == null)
				return false;
			// Equality is by value, so two captures with the same Index and Length match even when
			// they are different instances.
			return ((this.Index == captureObj.Index) && (this.Length == captureObj.Length));
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
		public override int GetHashCode() {
			// Must stay consistent with Equals, which compares the same two fields. Swapped pairs
			// share a hash: (3,5) and (5,3) both give 6.
			return (this.Index ^ this.Length);
		}

		/// <summary>
		/// Gets the index at which the match was found.
		/// </summary>
		/// <value>The index at which the match was found.</value>
		public int Index { get; private set; }

		/// <summary>
		/// Gets the length of the match.
		/// </summary>
		/// <value>The length of the match.</value>
		public int Length { get; private set; }

		/// <summary>
		/// Sets the value of the <see cref="CapturesProperty"/> attached property.
		/// </summary>
		/// <param name="obj">The object to which the property value is written.</param>
		/// <param name="value">The new value of the <see cref="CapturesProperty"/> attached property.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public static void SetCaptures(System.Windows.FrameworkElement obj, System.Collections.Generic.IEnumerable<StringFilterCapture> value) {
			if (obj == null)
				throw new System.ArgumentNullException("obj");
			obj.SetValue(StringFilterCapture.CapturesProperty, value);
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString() {
			return "{Index=" + this.Index.ToString() + ",Length=" + this.Length.ToString() + "}";
		}

	}

}
