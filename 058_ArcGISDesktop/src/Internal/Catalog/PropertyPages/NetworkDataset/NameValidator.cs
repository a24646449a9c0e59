/*
 * Checks a proposed item name against WPF validation rules and against other names. ValidateName
 * runs the rules first and the uniqueness check second. It returns the first failing result, or a
 * valid result with no error content.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region NameValidator

    public class NameValidator
    {
        public NameValidator(bool supportsInternalWhiteSpace = true)
        {
            // Rule order matters: white space is checked before invalid characters, so a name that
            // fails both reports the white-space error.
            ValidationRules = new ValidationRule[2]
                {
                    new WhiteSpaceValidationRule(supportsInternalWhiteSpace),
                    new InvalidCharactersValidationRule(),
                };
        }

        public ValidationRule[] ValidationRules { get; protected set; }

        public ValidationResult ValidateName(string candidateName, IEnumerable<string> otherNames, CultureInfo cultureInfo)
        {
            ValidationResult result = null;
            result = ValidateSatisfiesRules(candidateName, cultureInfo);
            if (result.IsValid == false)
            {
                return result;
            }

            result = ValidateUniqueness(candidateName, otherNames, cultureInfo);
            if (result.IsValid == false)
            {
                return result;
            }

            return new ValidationResult(isValid: true, errorContent: null);
        }

        public ValidationResult ValidateSatisfiesRules(string candidateName, CultureInfo cultureInfo)
        {
            // A derived class can set ValidationRules to null, and then every name passes the rule
            // check.
            if (ValidationRules != null)
            {
                foreach (var vr in ValidationRules)
                {
                    var result = vr.Validate(candidateName, cultureInfo);
                    if (result.IsValid == false)
                    {
                        return result;
                    }
                }
            }

            return new ValidationResult(isValid: true, errorContent: null);
        }

        /// <summary>
        /// This method is static, so uniqueness can be tested without any rules. The comparison is
        /// ordinal and ignores case, so "Cost" and "COST" clash, and the error shows both the
        /// candidate and the existing spelling. A null list accepts any name, while a list that
        /// holds the item's own current name reports it as a duplicate.
        /// </summary>
        public static ValidationResult ValidateUniqueness(string candidateName, IEnumerable<string> otherNames, CultureInfo cultureInfo)
        {
            if (otherNames != null)
            {
                foreach (var name in otherNames)
                {
                    if (string.Equals(candidateName, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return new ValidationResult(
                            isValid: false,
                            errorContent: string.Format(TravelAttributesPropertyPageViewRes.DuplicateNamesFormat2Arg, candidateName, name));
                    }
                }
            }

            return new ValidationResult(isValid: true, errorContent: null);
        }
    }

    #endregion NameValidator
}
