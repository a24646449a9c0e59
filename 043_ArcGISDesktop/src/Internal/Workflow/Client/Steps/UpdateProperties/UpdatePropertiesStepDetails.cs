/*
 * Holds one job property being edited: its identifier, label, raw string value, and the domain or
 * lookup choices offered for it. Setting Value validates it against Required and DataType, records
 * HasError and the error text that Error and the indexer return, and runs the callback. The domain
 * and lookup selection setters write through to Value and to a placeholder label. RestValue turns
 * the stored string into the outgoing form, converting dates to UTC and formatting them with
 * ToRfc3339String.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps.UpdateProperties
{
   internal class UpdatePropertiesStepDetails : ViewModelBase, IDataErrorInfo
   {
      public string Identifier { get; private set; }
      private Tuple<string, string> IdentifierParts { get; set; }
      public string DisplayName { get; internal set; }
      public string Alias { get; private set; }
      public bool Required { get; internal set; }
      public bool HasError { get; internal set; }
      public bool Visible { get; private set; }
      public bool Editable { get; private set; }
      public string OriginalValue { get; private set; }
      public Action Callback { get; set; }
      public string UniqueId { get; set; }

      /// <summary>
      /// Shared by all instances; pairs the localized true and false labels with their boolean
      /// values.
      /// </summary>
      private static readonly List<KeyValuePair<string, bool>> booleanOptions = new List<KeyValuePair<string, bool>>()
        {
            new KeyValuePair<string, bool>(Resources.True, true),
            new KeyValuePair<string, bool>(Resources.False, false)
        };

      public List<KeyValuePair<string, bool>> BooleanOptions
      {
         get
         {
            return booleanOptions;
         }
      }

      public List<KeyValuePair<string, string>> DomainValues { get; internal set; }

      private KeyValuePair<string, string> selectedDomainValue;
      public KeyValuePair<string, string> SelectedDomainValue
      {
         get { return selectedDomainValue; }
         set
         {
            SetProperty(ref selectedDomainValue, value, () => SelectedDomainValue);
            // The pair's value is stored as the property value and its key is shown as the
            // placeholder text.
            Value = value.Value;
            PlaceholderDomainText = value.Key;
         }
      }

      private string placeholderDomainText;
      public string PlaceholderDomainText
      {
         get { return placeholderDomainText; }
         set
         {
            SetProperty(ref placeholderDomainText, value, () => PlaceholderDomainText);
         }
      }

      public List<LookUpTableEntry> LookUpTable { get; internal set; }

      private LookUpTableEntry selectedLookUpTableEntry;
      public LookUpTableEntry SelectedLookUpTableEntry
      {
         get { return selectedLookUpTableEntry; }
         set
         {
            SetProperty(ref selectedLookUpTableEntry, value, () => SelectedLookUpTableEntry);
            // The entry's value becomes Value as text and its name becomes the placeholder; the
            // priority and status branches of the content view model rely on this to fill Value.
            Value = value.Value.ToString();
            PlaceholderLookUpTableText = value.LookUpName;
         }
      }

      private string placeholderLookUpTableText;
      public string PlaceholderLookUpTableText
      {
         get { return placeholderLookUpTableText; }
         set { SetProperty(ref placeholderLookUpTableText, value, () => PlaceholderLookUpTableText); }
      }

      private string item;
      public string Value
      {
         get
         {
            return item;
         }
         set
         {
            // The empty check lets a repeated null or empty assignment run validation and the
            // callback again, which a plain inequality test would skip.
            if (item != value || string.IsNullOrEmpty(item))
            {
               SetProperty(ref item, value, () => Value);
               HasError = !IsValueValid(value);
               Callback?.Invoke();
            }
         }
      }
      public string RestValue
      {
         get
         {
            if (DataType == DataType.DateTime && !string.IsNullOrEmpty(item))
            {
               var dt = DateTime.Parse(item);
               // A time with no zone is taken as local before conversion, and one already in UTC
               // is used as it is.
               if (dt.Kind == DateTimeKind.Unspecified)
               {
                  dt = DateTime.SpecifyKind(dt, DateTimeKind.Local).ToUniversalTime();
               }
               else if (dt.Kind == DateTimeKind.Local)
               {
                  dt = dt.ToUniversalTime();
               }
               return dt.ToRfc3339String();
            }
            else if (DataType == DataType.Integer || DataType == DataType.Double)
            {
               // An empty number is sent as null rather than as an empty string.
               if(string.IsNullOrEmpty(Value))
               {
                  return null;
               }
            }
            return item;
         }
      }
      public DataType DataType { get; set; }
      public DomainType? DomainType { get; set; }
      private string validateError;
      public int Order { get; set; }

      internal UpdatePropertiesStepDetails(string identifier, string alias, bool required, string value, DataType dataType, DomainType? domainType, int order, string uniqueId = null, bool editable = true, bool visible = true, Action callback = null)
      {
         Identifier = identifier;
         Alias = alias;
         Required = required;
         DataType = dataType;
         // DataType and Required are assigned before Value so the first validation uses them, and
         // Callback is assigned last, so it does not run during construction.
         Value = value;
         DomainType = domainType;
         Order = order;
         UniqueId = uniqueId;
         OriginalValue = value;
         Editable = editable;
         Visible = visible;
         Callback = callback;
      }

      internal Tuple<string, string> GetIdentifierParts()
      {
         // The split is computed once and cached, and because only the constructor sets
         // Identifier, the cached result stays current.
         if (IdentifierParts != null) { return IdentifierParts; }

         if (Identifier == null) { IdentifierParts = new Tuple<string, string>(null, null); }
         else
         {
            var propertyName = Identifier;
            string table = null;

            // Everything before the last dot is the table and the last segment is the property:
            // "jobs.priority_rank" gives ("jobs", "priority_rank"), "a.b.c" gives ("a.b", "c"),
            // and a name without a dot gives (null, name).
            var split = Identifier.Split('.');
            if (split.Length >= 2)
            {
               var tableParts = split.Take(split.Length - 1).ToArray();
               table = string.Join(".", tableParts);
               propertyName = split[split.Length - 1];
            }

            IdentifierParts = new Tuple<string, string>(table, propertyName);
         }

         return IdentifierParts;
      }

      protected virtual bool IsValueValid(string value)
      {
         // An empty optional value is valid and clears the error, while an empty required value
         // fails before any conversion is tried.
         if (!Required && string.IsNullOrEmpty(value))
         {
            validateError = null;
            return true;
         }
         if (Required && string.IsNullOrEmpty(value))
         {
            validateError = Resources.ErrorInputRequired;
            return false;
         }
         try
         {
            // A value is valid when its string converts to DataType; any exception is reported as
            // a message naming the expected type.
            DataTypeConverter.StringToObject(value, DataType);
            validateError = null;
         }
         catch (Exception)
         {
            var errorMsg = string.Format(Resources.ErrorInputData, Enum.GetName(typeof(ArcGIS.Desktop.Workflow.Client.Models.DataType), DataType));
            validateError = errorMsg;
            return false;
         }
         return true;
      }

      public string Error
      {
         get { return validateError; }
      }

      /// <summary>
      /// Every property name gets the same message.
      /// </summary>
      public string this[string propertyName]
      {
         get { return validateError; }
      }
   }
}
