/*
 * Holds one editable regular expression per string field and converts them to and from the single
 * "searchgoal" string. Initialize builds the list, ParseSearchGoal loads stored expressions
 * without marking them modified, and user edits through Expression mark an entry modified and
 * reset its state. ValidateFieldExpressions checks every entry with ReviewerUtils.IsRegexValid. If
 * something had been edited and nothing failed, it notifies the owning
 * RegularExpressionCheckViewModel, which then calls JoinFieldExpressions. HasError stays true
 * while all expressions are empty, any is not valid, or any edit is still unvalidated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class RegularExpressionFieldsViewModel : PropertyChangedBase
    {
        private ICollectionView _fieldsView;
        private ICommand _validateFieldExpressionsCommand;
        private readonly List<FieldExpression> _fieldExpressions = new List<FieldExpression>();
        private RegularExpressionCheckViewModel _baseViewModel;

        public RegularExpressionFieldsViewModel(RegularExpressionCheckViewModel baseViewModel)
        {
            _baseViewModel = baseViewModel;
        }

        public ICollectionView FieldExpressionsView
        {
            // A List raises no collection change events, so Initialize refreshes this view after
            // rebuilding the list.
            get { return _fieldsView ?? (_fieldsView = CollectionViewSource.GetDefaultView(_fieldExpressions)); }
        }

        public ICommand ValidateFieldExpressionsCommand
        {
            get { return _validateFieldExpressionsCommand ?? (_validateFieldExpressionsCommand = new RelayCommand(async () => await ValidateFieldExpressions(), true)); }
        }

        public bool HasError
        {
            get { return AllExpressionsEmpty || HasNotValid || HasModified; }
        }

        public bool HasNotValid
        {
            get { return _fieldExpressions.Any(x => x.State == FieldState.NotValid); }
        }

        public bool HasModified
        {
            get { return _fieldExpressions.Any(x => x.IsModifield); }
        }


        public bool AllExpressionsEmpty
        {
            // All returns true for an empty list, so a layer with no string fields counts as all
            // empty.
            get { return _fieldExpressions.All(x => string.IsNullOrEmpty(x.Expression)); }
        }

        public void Initialize(string[] stringFields)
        {
            // Rebuilding discards any previous expressions; new entries start empty, Undefined and
            // unmodified.
            _fieldExpressions.Clear();
            foreach (var fieldName in stringFields)
            {
                _fieldExpressions.Add(new FieldExpression(this, fieldName));
            }

            FieldExpressionsView.Refresh();
        }

        public void ParseSearchGoal(string searchgoalAsString)
        {
            var fieldExpressions = new Dictionary<string, string>();

            SplitFieldExpression(searchgoalAsString ?? "", fieldExpressions);

            foreach (var fieldName in fieldExpressions.Keys)
            {
                // Field names match case-insensitively; a stored name with no matching string
                // field is ignored.
                var fieldExpression = _fieldExpressions.FirstOrDefault(x1 => string.Compare(x1.FieldName, fieldName, true) == 0);
                fieldExpression?.OnExpressionParsed(fieldExpressions[fieldName]);
            }
        }

        /// <summary>
        /// Each kept entry is written as name, space, expression length, space, expression, with
        /// nothing between entries; entries with an empty validated expression or a NotValid state
        /// are left out. For example NAME with ^a.* and CODE with \d+ give "NAME 4 ^a.*CODE 3 \d+".
        /// </summary>
        public string JoinFieldExpressions()
        {
            var sb = new StringBuilder();
            foreach (var fieldExpression in _fieldExpressions)
            {
                if (false == string.IsNullOrEmpty(fieldExpression.ValidatedExpression) && FieldState.NotValid != fieldExpression.State)
                {
                    sb.Append(fieldExpression.FieldName);
                    sb.Append(' ');
                    sb.Append(fieldExpression.ValidatedExpression.Length.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    sb.Append(' ');
                    sb.Append(fieldExpression.ValidatedExpression);
                }
            }
            return sb.ToString();
        }

        public async Task ValidateFieldExpressions()
        {
            // Captured before the loop because Validated clears IsModifield on every entry.
            bool hasModifield = HasModified;
            foreach (var fieldExpression in _fieldExpressions)
            {
                // An exception from the check counts the same as an invalid pattern.
                try
                {
                    bool isValid = await ReviewerUtils.IsRegexValid(fieldExpression.Expression);
                    if (false == isValid)
                    {
                        fieldExpression.Validated(isValid: false);
                        continue;
                    }

                    fieldExpression.Validated(isValid: true);
                }
                catch
                {
                    fieldExpression.Validated(isValid: false);
                }
            }

            NotifyPropertyChanged(() => AllExpressionsEmpty);
            NotifyPropertyChanged(() => HasNotValid);
            NotifyPropertyChanged(() => HasModified);

            // Only a batch that had an edit, has no invalid entry and is not all empty triggers
            // the write-back.
            if (hasModifield && false == HasNotValid && false == AllExpressionsEmpty)
            {
                _baseViewModel.OnFieldExpressionsValidated();
            }
        }

        public enum FieldState
        {
            Undefined,
            NotValid,
            Valid
        }

        private void SplitFieldExpression(string expressionAsString, Dictionary<string, string> fieldExpressions)
        {
            // Reads the format written by JoinFieldExpressions: the three-way split keeps
            // everything after the second space intact, and the length takes that many characters
            // as the expression. For "NAME 4 ^a.*CODE 3 \d+" the first pass maps NAME to ^a.* and
            // leaves "CODE 3 \d+"; the second maps CODE to \d+ and leaves an empty string, whose
            // split has one part and ends the loop. A non-numeric length also ends it, and a
            // repeated name keeps its last expression.
            var strippedString = expressionAsString.Split(" ".ToCharArray(), 3);
            while (strippedString.Length == 3 && int.TryParse(strippedString[1],
                                                              System.Globalization.NumberStyles.Any,
                                                              System.Globalization.CultureInfo.InvariantCulture,
                                                              out int exprLength))
            {
                fieldExpressions[strippedString[0]] = strippedString[2].Substring(0, exprLength);
                strippedString = strippedString[2].Substring(exprLength).Split(" ".ToCharArray(), 3);
            }
        }

        /// <summary>
        /// Called by an entry after a user edit so listeners re-read the three error-related
        /// properties.
        /// </summary>
        private void OnFieldExpressionChanged()
        {
            NotifyPropertyChanged(() => HasNotValid);
            NotifyPropertyChanged(() => HasModified);
            NotifyPropertyChanged(() => AllExpressionsEmpty);
        }

        /// <summary>
        /// Expression is the text being edited; ValidatedExpression is the text at the last parse
        /// or validation, and it is what JoinFieldExpressions writes.
        /// </summary>
        public class FieldExpression : PropertyChangedBase
        {
            private RegularExpressionFieldsViewModel _baseViewModel;
            private FieldState _state;
            private bool _isModifield;
            private string _validatedExpression;
            private string _expression;

            public FieldExpression(RegularExpressionFieldsViewModel baseViewModel, string fieldName)
            {
                FieldName = fieldName;
                _baseViewModel = baseViewModel;
                _expression = "";
                _validatedExpression = "";
                _state = FieldState.Undefined;
                _isModifield = false;
            }

            public string FieldName { get; }

            public FieldState State
            {
                get { return _state; }
                private set { SetProperty(ref _state, value, () => State); }
            }

            public bool IsModifield
            {
                get { return _isModifield; }
                private set { SetProperty(ref _isModifield, value, () => IsModifield); }
            }

            public string ValidatedExpression
            {
                get { return _validatedExpression; }
            }

            public string Expression
            {
                get { return _expression; }
                set
                {
                    // OnExpressionChanged runs only when SetProperty reports that the value
                    // actually changed.
                    if (SetProperty(ref _expression, value, () => Expression))
                    {
                        OnExpressionChanged();
                    }
                }
            }

            public void OnExpressionParsed(string expression)
            {
                // The fields are set directly, bypassing the Expression setter, so loading stored
                // text is not counted as an edit and raises no change for Expression or State.
                _expression = expression;
                _validatedExpression = expression;
                _state = FieldState.Undefined;
                IsModifield = false;
            }

            public void Validated(bool isValid)
            {
                // The current text becomes the validated text whether or not it is valid;
                // JoinFieldExpressions then filters by State.
                _validatedExpression = _expression;
                IsModifield = false;
                State = isValid ? FieldState.Valid : FieldState.NotValid;
            }

            private void OnExpressionChanged()
            {
                IsModifield = true;
                State = FieldState.Undefined;
                _baseViewModel.OnFieldExpressionChanged();
            }
        }
    }
}
