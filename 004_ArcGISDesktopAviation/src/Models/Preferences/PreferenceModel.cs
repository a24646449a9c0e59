/*
 * Base class for every preference, tracking edits by comparing each property's value with the
 * first value recorded for it. Property setters call CacheFieldValue: the first non-null value for
 * a field becomes its original, later values that differ go into _newValues, and setting the
 * original back removes the entry. IsEdited is therefore true exactly while _newValues is
 * non-empty. UndoEdits restores originals through reflection and AcceptEdits turns current values
 * into the new originals. Subclasses add completeness rules through CheckIfComplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Aviation.Models.Preferences
{
	internal class PreferenceModel
	{
		private long _OID;
		private string _Name;
		private string _Description;
		private List<string> _Tags;
		private PreferenceType _Type;
		private int _Version;
		/// <summary>
		/// Keyed by property name, because UndoEdits and AcceptEdits match these keys to properties
		/// through reflection.
		/// </summary>
		private Dictionary<string, object> _originalValues = new Dictionary<string, object>();
		private Dictionary<string, object> _newValues = new Dictionary<string, object>();

		/// <summary>
		/// Writes the fields directly, bypassing CacheFieldValue, so these defaults are not
		/// recorded and the first later assignment to each property becomes its original.
		/// </summary>
		public PreferenceModel()
		{
			_OID = -1;
			_Name = "";
			_Description = "";
			_Tags = new List<string>();
			AllowCheckForConflicts = false;
		}

		/// <summary>
		/// Going through the setters records each supplied value as its original, so a model built
		/// from a Preference starts unedited; Tags is only recorded when the source has tags.
		/// </summary>
		public PreferenceModel(Preference preference)
		{
			_Tags = new List<string>();
			if (preference != null)
			{
				OID = preference.ObjectID;
				Name = preference.Name;
				Description = preference.Description;
				if (preference.Tags != null)
					Tags = new List<string>(preference.Tags);
				Type = preference.Type;
			}
			else
			{
				OID = -1;
				Name = string.Empty;
				Description = string.Empty;
			}
			AllowCheckForConflicts = false;
		}

		[JsonIgnore]
		public bool IsEdited => _newValues.Count > 0;
		[JsonIgnore]
		public bool IsComplete => CheckIfComplete();
		[JsonIgnore]
		public bool Deleted { get; set; }
		[JsonIgnore]
		public long OID { get => _OID; set
			{
				_OID = value;
				CacheFieldValue("OID", value);
			}
		}
		public string Name { get => _Name; set
			{
				_Name = value;
				CacheFieldValue(nameof(Name), value);
			}
		}
		[JsonIgnore]
		public string Description
		{
			get => _Description; set
			{
				_Description = value;
				CacheFieldValue("Description", value);
			}
		}
		public List<string> Tags
		{ 
			get => _Tags;
			set
			{
				_Tags = value;
				CacheFieldValue("Tags", value);
			}
		}

		public PreferenceType Type
		{
			get => _Type; 
			set
			{
				_Type = value;
				CacheFieldValue("Type", value);
			}
		}
		public int Version
		{
			get => _Version; 
			set
			{
				_Version = value;
				CacheFieldValue("Version", value);
			}
		}

		public bool AllowCheckForConflicts { get; set; }

		private bool ValuesAreEqual(object original, object newValue)
		{
			// A null on either side counts as different, and values of different runtime types are
			// never equal.
			if (original == null || newValue == null)
			{
				return false;
			}

			Type origType = original.GetType();
			Type newType = newValue.GetType();

			if (origType != newType)
			{
				return false;
			}

			// String lists compare ignoring order by sorting both, e.g. [b, a] equals [a, b].
			if (origType == typeof(List<string>))
			{
				List<string> origList = original as List<string>;
				origList.Sort();
				List<string> newList = newValue as List<string>;
				newList.Sort();

				return origList.SequenceEqual(newList);
			}
			if (origType == typeof(Dictionary<string, string>))
			{
				Dictionary<string, string> origDict = original as Dictionary<string, string>;
				Dictionary<string, string> newDict = newValue as Dictionary<string, string>;

				// String dictionaries compare pair by pair in enumeration order.
				return origDict.SequenceEqual(newDict);
			}
			if (origType == typeof(Dictionary<string, object>))
			{
				Dictionary<string, object> origDict = original as Dictionary<string, object>;
				Dictionary<string, object> newDict = newValue as Dictionary<string, object>;

				return ComplexEqualsCheck(origDict, newDict);
			}
			if (origType == typeof(List<ChangeReporterTable>))
			{
				List<ChangeReporterTable> orig = (original as List<ChangeReporterTable>).OrderBy(t => t.Name).ToList();
				List<ChangeReporterTable> newT = (newValue as List<ChangeReporterTable>).OrderBy(t => t.Name).ToList();

				return orig.SequenceEqual(newT);
			}
			return original.Equals(newValue);
		}

		/// <summary>
		/// Compares only nested Dictionary&lt;string, object&gt; structure: counts and keys must
		/// match at every level, while any two non-dictionary values of the same type count as
		/// equal.
		/// </summary>
		private bool ComplexEqualsCheck(object origValue, object newValue)
		{
			if (origValue.GetType() != newValue.GetType())
			{
				return false;
			}

			if (newValue is Dictionary<string, object> newDict)
			{
				Dictionary<string, object> origDict = origValue as Dictionary<string, object>;
				if (newDict.Count != origDict.Count)
				{
					return false;
				}

				foreach (KeyValuePair<string, object> kvp in newDict)
				{
					if (!origDict.ContainsKey(kvp.Key))
					{
						return false;
					}

					if (!ComplexEqualsCheck(kvp.Value, origDict[kvp.Key]))
					{
						return false;
					}
				}
			}
			return true;
		}

		protected void CacheFieldValue(string field, object value)
		{
			// A null value is ignored, so assigning null neither records an original nor marks an
			// edit.
			if (value == null)
			{
				return;
			}
			if (_originalValues.ContainsKey(field))
			{
				if (ValuesAreEqual(_originalValues[field], value))
				{
					if (_newValues.ContainsKey(field))
					{
						_newValues.Remove(field);
					}
				}
				else
				{
					_newValues[field] = value;
				}
			}
			else
			{
				// Example: setting Name to "A" records "A" as the original; setting "B" stores an
				// edit; setting "A" again removes it, and IsEdited turns false.
				_originalValues[field] = value;
			}
		}

		/// <summary>
		/// Base completeness needs a non-blank name and description and at least one tag.
		/// </summary>
		protected virtual bool CheckIfComplete()
		{
			if(!string.IsNullOrWhiteSpace(Name) && 
				!string.IsNullOrWhiteSpace(Description) && 
				Tags.Count>0)
			{
				return true;
			}
			return false;
		}

		public virtual void UndoEdits()
		{
			foreach(KeyValuePair<string,object> modified in _newValues)
			{
				// Only tracked keys that match a public property name are restored; the others are
				// just dropped when the edit list is cleared.
				System.Reflection.PropertyInfo prop = GetType().GetProperty(modified.Key);
				if(prop != null)
				{
					prop.SetValue(this, _originalValues[modified.Key]);
				}
			}
			_newValues.Clear();
		}

		public virtual bool HasConflictComparedToAllPreferences(List<object> lstModels)
		{
			// By default a preference never conflicts with others; subclasses override this to
			// check.
			return false;
		}

		public object GetOriginalValue(string field)
		{
			// Fields that were never cached return null.
			if (_originalValues.ContainsKey(field))
			{
				return _originalValues[field];
			}
			return null;
		}

		public void AcceptEdits()
		{
			System.Reflection.PropertyInfo[] infos = this.GetType().GetProperties();
			foreach(System.Reflection.PropertyInfo info in infos)
			{
				string name = info.Name;
				// Only properties that already have an original are refreshed with their current
				// values, so fields never cached stay untracked.
				if (_originalValues.ContainsKey(name))
				{
					_originalValues[name] = info.GetValue(this);
				}
			}

			_newValues.Clear();
		}
	}
}
