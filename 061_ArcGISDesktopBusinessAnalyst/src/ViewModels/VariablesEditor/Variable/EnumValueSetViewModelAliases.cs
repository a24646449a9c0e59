/*
 * Picks an enum-typed field property, shown as strings. With an alias dictionary, the shown
 * strings are its keys and the stored values are its enum values. Without one, the shown strings
 * are enum names converted by ToString and Enum.Parse. SDCXTools.DefaultEnumValueSet is the value
 * meaning the fields differ.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable
{
    internal class EnumValueSetViewModelAliases<TEnum> : ValueSetViewModelBase<string, TEnum> where TEnum : struct
    {
        /// <summary>
        /// Holds the same dictionary reference as the base class, which keeps its own copy private.
        /// </summary>
        private Dictionary<string, TEnum> _aliases;

        public EnumValueSetViewModelAliases(
            CIMStatisticalDataCollectionField[] sourceFields,
            Expression<Func<CIMStatisticalDataCollectionField, TEnum>> valueProperty,
            string title,
            string[] sourceValues = null,
            Dictionary<string, TEnum> aliases = null) : base(
            sourceFields,
            valueProperty,
            sourceValues,
            title,
            SDCXTools.DefaultEnumValueSet,
            aliases)
        {
            _aliases = aliases;
        }

        protected override string PropertyValueToValue(TEnum field) 
        { 
            if (_aliases != null)
            {
                // Reverse lookup: the first alias whose enum value matches, or a null key when
                // none does.
                return _aliases.FirstOrDefault(k => k.Value.Equals(field)).Key;
            }
            return field.ToString();
        }

        protected override TEnum ValueToPropertyValue(string field)
        { 
            TEnum value;
            if (_aliases == null)
            {
                // Enum.Parse throws when the text is not a name of TEnum.
                return (TEnum)Enum.Parse(typeof(TEnum), field);
            }
            // Alias keys are tried first, then enum names. For example, with aliases {"Total": X},
            // both "Total" and "X" give X. First throws when neither matches.
            if (!_aliases.TryGetValue(field, out value))
            {
                return _aliases.First(k => k.Value.ToString().Equals(field)).Value;
            }
            return value;
        }

        /// <summary>
        /// Needs an alias dictionary, and returns null when the value has no alias.
        /// </summary>
        public string GetAlias(TEnum field)
        { 
            return _aliases.FirstOrDefault(k => k.Value.Equals(field)).Key;
        }

        /// <summary>
        /// Sets the selection to the shown form of an enum value: its name without aliases,
        /// otherwise its alias key.
        /// </summary>
        public void SetValue(TEnum tr)
        {
            SelectedValue = _aliases == null
                ? tr.ToString()
                : _aliases.FirstOrDefault(k => k.Value.Equals(tr)).Key;
        }
    }
}
