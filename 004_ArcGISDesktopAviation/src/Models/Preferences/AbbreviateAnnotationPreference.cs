using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Aviation.Models.Preferences
{
	internal class AbbreviateAnnotationPreference : PreferenceModel
	{
		private string _AnnotationTable;
		private string _LinkedTable;
		private Dictionary<string, string> _AbbreviationRules;
		#region Constructors

		public AbbreviateAnnotationPreference()
		{
			// This constructor leaves the table names and rules null, so completion and conflict
			// checks can throw until they are set.
			Type = PreferenceType.AbbreviateAnnotation;
			// the default is true.  This implies that the concrete preference can check for conflicting preferences.
			AllowCheckForConflicts = true;
		}

		public AbbreviateAnnotationPreference(Preference p = null) : base(p)
		{
			Type = PreferenceType.AbbreviateAnnotation;
			AnnotationTable = "";
			LinkedTable = "";
			AbbreviationRules = new Dictionary<string, string>();
			// the default is true.  This implies that the concrete preference can check for conflicting preferences.
			AllowCheckForConflicts = true;
		}

		#endregion Constructors 

		#region Fields/Properties

		[JsonPropertyName("annotation_table")]
		public string AnnotationTable
		{
			get { return _AnnotationTable; }
			set
			{
				_AnnotationTable = value;
				// Each setter also records the value through CacheFieldValue so the base model
				// sees every change.
				CacheFieldValue("AnnotationTable", value);
			}
		}

		[JsonPropertyName("linked_table")]
		public string LinkedTable
		{
			get { return _LinkedTable; }
			set
			{
				_LinkedTable = value;
				CacheFieldValue("LinkedTable", value);
			}
		}

		[JsonPropertyName("abbreviation_rules")]
		public Dictionary<string, string> AbbreviationRules
		{
			get { return _AbbreviationRules; }
			set
			{
				_AbbreviationRules = value;
				CacheFieldValue("AbbreviationRules", value);
			}
		}

		#endregion Fields/Properties

		#region Validations
		// this is the validation check across other preferences
		public override bool HasConflictComparedToAllPreferences(List<object> lstAllModels)
		{
			var bHasConflictPrefs = false;
			// Holds this preference's rule keys for fast lookup against the other preferences.
			var lstCheckedTableRules = new HashSet<string>();
			var checkAnnoTable = AnnotationTable;

			// A deleted preference never reports a conflict.
			if (Deleted)
				return false;

			// get the annoTables of this model
			foreach (var kvp in AbbreviationRules)
			{
				lstCheckedTableRules.Add(kvp.Key);
			}

			foreach (var p in lstAllModels)
			{
				if (bHasConflictPrefs) break;

				if (p is PreferenceModel model)
				{
					var m = model;
					// Skips itself by reference and ignores deleted or other preference types.
					if (this != m && m.Deleted == false && m is AbbreviateAnnotationPreference)
					{
						var clm = (AbbreviateAnnotationPreference)m;

						var annoTable = clm.AnnotationTable;
						// compare the annotation tables
						if (checkAnnoTable.Equals(annoTable)) // the tables have to match
						{
							foreach (var kvp in clm.AbbreviationRules)
							{
								// the keys must match
								if (lstCheckedTableRules.Contains(kvp.Key))
								{
									bHasConflictPrefs = true;
									break;
								}
							}
						}
					}
				}
			}

			return bHasConflictPrefs;
		}

		// the OVERRIDEN preference completion check
		protected override bool CheckIfComplete()
		{
			// Empty strings or an empty rule set leave the preference incomplete; base
			// completeness is checked first.
			bool returnSuccess = base.CheckIfComplete()
				&& !string.IsNullOrEmpty(AnnotationTable)
				&& !string.IsNullOrEmpty(LinkedTable)
				&& AbbreviationRules.Count > 0;

			return returnSuccess;
		}
		#endregion Validations
	}

}
