/*
 * Holds one rule that pairs an annotation class name with a target abbreviation field, as a
 * bindable view model with a Valid flag telling whether both are filled in. Valid is worked out
 * only in the constructor and in ClearRule, so setting either name later leaves Valid unchanged
 * until one of those runs.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
    class AbbreviateRulePair : ViewModelBase
    {
        private bool _Valid;
        private string _AnnoClassName;
        private String _TargetAbbrevField;
        public AbbreviateRulePair(String sAnnoClassName, string sTargetAbbrevField)
        {
            AnnoClassName = sAnnoClassName;
            TargetAbbrevField = sTargetAbbrevField;
            Valid = isRuleValid();
        }

        ~AbbreviateRulePair()
        { }

        public bool Valid
        {
            get
            {
                return _Valid;
            }
            set
            {
                // SetProperty stores the value and raises change notification for bindings when
                // the value differs.
                SetProperty(ref _Valid, value, nameof(Valid));
            }
        }

        public string AnnoClassName
        {
            get { return _AnnoClassName; }
            set
            {
                SetProperty(ref _AnnoClassName, value, nameof(AnnoClassName));
            }
        }
        public String TargetAbbrevField
        {
            get { return _TargetAbbrevField; }
            set
            {
                SetProperty(ref _TargetAbbrevField, value, nameof(TargetAbbrevField));
            }
        }

        public event EventHandler<String> RuleUpdate;
        private void RuleUpdated(String e)
        {
            EventHandler<String> handler = RuleUpdate;

            // Event will be null if there are no subscribers
            if (handler != null)
            {
                // Use the () operator to raise the event.
                handler(this, e);
            }
        }


        public void ClearRule()
        {
            // Emptying both names makes the following isRuleValid return false, so a cleared rule
            // is always invalid.
            AnnoClassName = string.Empty;
            TargetAbbrevField = string.Empty;
            Valid = isRuleValid();
        }
        public bool isRuleValid()
        {
            // Null and empty both count as missing, but names made only of whitespace still pass.
            return (!string.IsNullOrEmpty(AnnoClassName) && (!string.IsNullOrEmpty(TargetAbbrevField)));
        }
    }


}
