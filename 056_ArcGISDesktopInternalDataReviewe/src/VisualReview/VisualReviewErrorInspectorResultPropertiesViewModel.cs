/*
 * A view model for the result properties form: it offers error types sorted by name, severities 1
 * to 5, and a description with a length limit. Choosing an error type drives the rest: the setter
 * finds the matching entry in the list given to the constructor, falls back to the first entry
 * when no name matches, then sets the read-only flag, the description text, the length limit and
 * ErrorTypeValue, in that order. Description2 reads ErrorTypeValue to build the final text, so it
 * depends on that last step.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    internal class VisualReviewErrorInspectorResultPropertiesViewModel : PropertyChangedBase
    {
        private int _errorTypeValue;
        private IReadOnlyCollection<string> _errorTypes;
        /// <summary>
        /// The severity choices offered to the view; SelectedSeverity starts at 3.
        /// </summary>
        private IReadOnlyCollection<int> _severity = new[] { 1, 2, 3, 4, 5 };

        private string _selectedErrorType;
        private string _description;
        private bool _descriptionReadOnly;
        private int _selectedSeverity = 3;
        private int _descriptionLength = 255;
        /// <summary>
        /// Each entry gives the value stored in ErrorTypeValue, the name listed and matched by
        /// SelectedErrorType, and whether the description is locked.
        /// </summary>
        private readonly List<(int index, string name, bool readOnly)> _errors;
        public VisualReviewErrorInspectorResultPropertiesViewModel(List<(int index, string name, bool readOnly)> errors, string defaultError)
        {
            _errors = errors;
            // The names are sorted for display, but the lookups below search _errors in its given
            // order.
            _errorTypes = new List<string>(errors.Select(x => x.name).Order());
            SelectedErrorType = defaultError;
        }

        public IReadOnlyCollection<string> ErrorTypes
        {
            get => _errorTypes;
            set => SetProperty(ref _errorTypes, value);
        }

        public string SelectedErrorType
        {
            get => _selectedErrorType;
            set
            {
                if (!SetProperty(ref _selectedErrorType, value))
                {
                    return;
                }

                // An unknown name yields the default tuple, whose null name triggers the fallback;
                // with an empty list, _errors[0] throws.
                var (index, name, readOnly) = _errors.FirstOrDefault(x => x.name == value);
                if (name == null)
                {
                    (index, name, readOnly) = _errors[0];
                    // The field is set directly so the fallback does not run this setter again.
                    _selectedErrorType = name;
                    NotifyPropertyChanged(nameof(SelectedErrorType));
                }

                DescriptionReadOnly = readOnly;
                // A locked type uses its own name as the fixed description; any other type starts
                // with an empty one.
                Description = readOnly ? name : "";
                // For index 2, Description2 prefixes the type name and a space. With a
                // 20-character name the box allows 234 characters, so the combined text is 255 at
                // most.
                if (index == 2)
                {
                    DescriptionLength = 255 - SelectedErrorType.Length - 1;
                }
                else
                {
                    DescriptionLength = 255;
                }

                NotifyPropertyChanged(nameof(DescriptionLength));
                ErrorTypeValue = index;
            }
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public bool DescriptionReadOnly
        {
            get => _descriptionReadOnly;
            set => SetProperty(ref _descriptionReadOnly, value);
        }

        public IReadOnlyCollection<int> Severity
        {
            get => _severity;
            set => SetProperty(ref _severity, value);
        }

        public int SelectedSeverity
        {
            get => _selectedSeverity;
            set => SetProperty(ref _selectedSeverity, value);
        }

        public int ErrorTypeValue
        {
            get => _errorTypeValue;
            set => SetProperty(ref _errorTypeValue, value);
        }

        public string Description2
        {
            get
            {
                // This is computed on each read; for example, with index 2, type "Gap" and
                // description "near bridge", it returns "Gap near bridge".
                return ErrorTypeValue == 2 ? SelectedErrorType + " " + Description : Description;
            }
        }

        public int DescriptionLength
        {
            get => _descriptionLength;
            set => SetProperty(ref _descriptionLength, value);
        }
    }
}
