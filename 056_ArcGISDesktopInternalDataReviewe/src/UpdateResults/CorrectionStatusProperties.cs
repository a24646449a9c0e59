/*
 * Holds a result's correction status and notes, plus its current status and verification notes,
 * replacing empty input with a default status text or an empty string. Equality, hashing and
 * comparison look only at the correction status and correction notes, matched without regard to
 * case in the current culture. Two values that differ only in current status or verification notes
 * therefore count as equal.
 */
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;

namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
	internal struct CorrectionStatusProperties : System.IComparable<CorrectionStatusProperties>
	{
		#region Public Constructors

		public CorrectionStatusProperties(string strCorrectionStatus, string strCorrectionNotes, string strCurrentStatus, string strVerificationNotes)
			: this()
		{
			// A null or empty status falls back to the SelectStatus resource text. A
			// default-constructed value still holds null strings.
			this.CorrectionStatus = string.IsNullOrEmpty(strCorrectionStatus) ? UpdateResultsRes.SelectStatus : strCorrectionStatus;
			this.CorrectionNotes = string.IsNullOrEmpty(strCorrectionNotes) ? "" : strCorrectionNotes;
			this.CurrentStatus = string.IsNullOrEmpty(strCurrentStatus) ? "" : strCurrentStatus;
			this.VerificationNotes = string.IsNullOrEmpty(strVerificationNotes) ? "" : strVerificationNotes;
		}

		#endregion Public Constructors

		#region Public Properties

		public string CorrectionNotes { get; private set; }

		public string CorrectionStatus { get; private set; }

		public string CurrentStatus { get; private set; }

		public string VerificationNotes { get; private set; }

		#endregion Public Properties

		#region Public Operators

		public static bool operator ==(CorrectionStatusProperties lhs, CorrectionStatusProperties rhs)
		{
			return lhs.Equals(rhs);
		}

		public static bool operator !=(CorrectionStatusProperties lhs, CorrectionStatusProperties rhs)
		{
			return !lhs.Equals(rhs);
		}

		#endregion Public Operators

		#region Public Methods

		public override bool Equals(object other)
		{
			return other is CorrectionStatusProperties && Equals((CorrectionStatusProperties)other);
		}

		public override int GetHashCode()
		{
			System.StringComparer comparer = System.StringComparer.CurrentCultureIgnoreCase;
			// Uses the same case-insensitive current-culture rule as Equals, so equal values hash
			// alike. The ?? guards cover a default value, whose strings are null.
			return comparer.GetHashCode(this.CorrectionStatus ?? "") * 31 + comparer.GetHashCode(this.CorrectionNotes ?? "");
		}

		#endregion Public Methods

		#region Private Methods

		private bool Equals(CorrectionStatusProperties other)
		{
			return string.Compare(this.CorrectionStatus, other.CorrectionStatus, true) == 0 &&
				string.Compare(this.CorrectionNotes, other.CorrectionNotes, true) == 0;
		}

		#endregion Private Methods

		#region IComparable<CorrectionStatusProperties> Members

		public int CompareTo(CorrectionStatusProperties other)
		{
			// Returns 0 only when Equals holds and -1 otherwise, so it never yields a positive
			// result and gives no real ordering.
			int i = -1;
			if (Equals(other))
			{
				i = 0;
			}
			return i;
		}

		#endregion IComparable<CorrectionStatusProperties> Members
	}
}
