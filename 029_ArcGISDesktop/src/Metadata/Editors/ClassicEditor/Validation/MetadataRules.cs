using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Xml;
using System.Xml.XPath;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using System.Globalization;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
    /// <summary>
    /// Classic Metadata Editor For Metadata Editor Bindings
    /// </summary>
    public class MetadataRealRules : MetadataRuleBase, MetadataRuleSet
    {
        /// <summary>
        /// Retrieves Rules
        /// </summary>
        /// <returns> MetadataRuleSet </returns>
        public MetadataRuleSet GetRules()
        {
            // The rule object is its own rule set, so callers get this same instance back.
            return this;
        }

        /// <summary>
        /// Run Rules
        /// </summary>
        /// <param name="sender"> element the rule is applied to. </param>
        /// <param name="args"> Event of type <see cref="RoutedEventArgs"/> containing event data. </param>
        public void RunRules(object sender, RoutedEventArgs args)
        {
            if (!(sender is FrameworkElement))
                return;

            FrameworkElement senderElement = sender as FrameworkElement;

            DependencyProperty dp = null;
            if (senderElement is TextBox)
            {
                dp = TextBox.TextProperty;
            }
            else if (senderElement is ComboBox)
            {
                dp = Selector.SelectedValueProperty;
            }
            else
            {
                // Element types other than TextBox and ComboBox throw instead of being skipped
                // silently.
                throw new MetadataException("Validation not handled for type: " + senderElement.GetType()?.ToString());
            }

            if (dp == null)
            {
                return;
            }

            // This must be read before any SetValue below, or the cleared-issue check at the end
            // would compare the new flag with itself.
            bool oldIssue = (bool)senderElement.GetValue(MetadataRules.HasIssueProperty);

            // The value is cast to string, so a ComboBox whose SelectedValue is not a string or
            // null throws here.
            string text = (string)senderElement.GetValue(dp);
            // A null or empty value is not an issue, so the flag is cleared.
            if (text != null && 0 < text.Length)
            {
                double tempDouble = 0.0;
                // NumberStyles.Float allows surrounding white space, a leading sign, a decimal
                // point and an exponent, but no group separators. For example, "1.5e3" parses to
                // 1500, but "1,000" fails and flags the field.
                if (!double.TryParse(text, NumberStyles.Float, enCulture, out tempDouble))
                {
                    senderElement.SetValue(MetadataRules.HasIssueProperty, true);
                    MetadataValidationIssue vi = MetadataRules.CreateIssue(this, senderElement);
                    // CreateIssue may return null. The field then stays flagged, but no issue
                    // event is raised.
                    if (vi != null)
                    {
                        RoutedEventArgs args2 = new RoutedEventArgs(MetadataRules.MetadataIssueEvent, vi);
                        senderElement.RaiseEvent(args2);
                    }
                }
                else
                {
                    bool raiseIssue = false;
                    // Both bounds are inclusive and each is optional. For example, with Min 0 and
                    // Max 90, 90 passes but 90.5 and -0.1 are flagged. With neither bound set, any
                    // parsable number passes.
                    if ((Min.HasValue && tempDouble < Min.Value) || Max.HasValue && Max.Value < tempDouble)
                        raiseIssue = true;

                    if (raiseIssue)
                    {
                        senderElement.SetValue(MetadataRules.HasIssueProperty, true);
                        MetadataValidationIssue vi = MetadataRules.CreateIssue(this, senderElement);
                        if (vi != null)
                        {
                            RoutedEventArgs args2 = new RoutedEventArgs(MetadataRules.MetadataIssueEvent, vi);
                            senderElement.RaiseEvent(args2);
                        }
                    }
                    else
                    {
                        senderElement.SetValue(MetadataRules.HasIssueProperty, false);
                    }
                }
            }
            else
            {
                senderElement.SetValue(MetadataRules.HasIssueProperty, false);
            }

            // The old flag was read before this run changed it, so this fires only when the field
            // goes from flagged to clear. A field that stays flagged or stays clear raises
            // nothing. The check-rules event lets other rules run again once this value becomes
            // valid.
            if (oldIssue && !(bool)senderElement.GetValue(MetadataRules.HasIssueProperty))
            {
                RoutedEventArgs args3 = new RoutedEventArgs(MetadataRules.MetadataCheckRulesEvent);
                senderElement.RaiseEvent(args3);
            }
        }
    }

    /// <summary>
    /// Classic Metadata Editor For Metadata Editor Bindings
    /// </summary>
    public class MetadataCheckRules : MetadataRuleBase, MetadataRuleSet
    {
        /// <summary>
        /// Retrieves Rules
        /// </summary>
        /// <returns> MetadataRuleSet </returns>
        public MetadataRuleSet GetRules()
        {
            return this;
        }

        /// <summary>
        /// Run Rules
        /// </summary>
        /// <param name="sender"> element the rule is applied to. </param>
        /// <param name="args"> Event of type <see cref="RoutedEventArgs"/> containing event data. </param>
        public void RunRules(object sender, RoutedEventArgs args)
        {
            if (!(sender is FrameworkElement))
                return;

            FrameworkElement senderElement = sender as FrameworkElement;

            // This raises the check-rules event every time, without looking at the element's value
            // or issue flag.
            RoutedEventArgs args2 = new RoutedEventArgs(MetadataRules.MetadataCheckRulesEvent);
            senderElement.RaiseEvent(args2);
        }
    }

    /// <summary>
    /// Classic metadata anchor class
    /// </summary>
    public class MetadataAnchor
    {
        private string _anchorName;
        private string _xpath;
        private string _expandedName;
        private DependencyObject _source;

        /// <summary>
        /// Gets the anchor name for the validation anchor
        /// </summary>
        public string Anchor
        {
            get { return _anchorName; }
        }

        /// <summary>
        /// Gets the xpath for the validation anchor
        /// </summary>
        public string XPath
        {
            get { return _xpath; }
        }

        /// <summary>
        /// Gets the computed locale (if available) for the validation anchor
        /// </summary>
        public string ExpandedAnchor
        {
            get { return _expandedName; }
        }

        /// <summary>
        /// Gets the source dependency object for the anchor
        /// </summary>
        public DependencyObject Source
        {
            get { return _source; }
        }

        /// <summary>
        /// Classic metadata anchor class
        /// </summary>
        /// <param name="anchorName"> anchor name </param>
        /// <param name="xpath"> xpath </param>
        public MetadataAnchor(string anchorName, string xpath)
        {
            _anchorName = anchorName;
            _xpath = xpath;
        }

        /// <summary>
        /// Classic metadata anchor class
        /// </summary>
        /// <param name="anchorName"> anchor name </param>
        /// <param name="xpath"> xpath </param>
        /// <param name="dp"> Dependency odject <seealso cref="DependencyObject"/> </param>
        public MetadataAnchor(string anchorName, string xpath, DependencyObject dp)
        {
            _anchorName = anchorName;
            _xpath = xpath;
            // Expand reads _xpath, so _anchorName and _xpath must be assigned before this call.
            _expandedName = Expand(dp);
            _source = dp;
        }

        private string Expand(DependencyObject dp)
        {
            string retValue = null;

            // A null or empty xpath leaves the expanded name null.
            if (_xpath != null && 0 < _xpath.Length)
            {
                var xmlDatacontext = Utils.GetXmlDataContext(Utils.GetDataContext(dp));
                if (xmlDatacontext == null)
                    return null;

                // Only the first node of the data context is examined, because every path inside
                // the loop returns. An empty data context yields null.
                foreach (XmlNode documentElement in xmlDatacontext)
                {
                    try
                    {
                        // If the xpath does not match, or evaluating it throws, there is no
                        // expanded name and the result is null.
                        XmlNode node = documentElement.SelectSingleNode(_xpath);
                        if (node == null)
                            return null;

                        return Utils.GenerateLabel(_anchorName, node);
                    }
                    catch (Exception)
                    {
                        return retValue;
                    }
                }
            }

            return retValue;
        }
    }

    /// <summary>
    /// Classic Metadata issue info
    /// </summary>
    public class MetadataIssueInfo
    {
        /// <summary>
        /// Gets or sets Message
        /// </summary>
        public String Message { get; set; }

        /// <summary>
        /// Gets or sets IssueType
        /// </summary>
        public String IssueType { get; set; }

        /// <summary>
        /// Gets or sets Name
        /// </summary>
        public String Name { get; set; }
    }

    /// <summary>
    /// Classic Validation Issue info
    /// </summary>
    public class MetadataValidationIssue
    {
        private string _message;

        /// <summary>
        /// Classic metadata validation issue constructor
        /// </summary>
        /// <param name="isError"> indicates if the issue is an error </param>
        /// <param name="message"> issue message</param>
        public MetadataValidationIssue(bool isError, string message)
        {
            IsError = isError;
            _message = message;
        }

        /// <summary>
        /// Gets or sets a value indicating whether an issue is an error
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// Gets or sets anchor name
        /// </summary>
        public string AnchorName { get; set; }

        /// <summary>
        /// Gets or sets the validation message
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                _message = value;
            }
        }

        /// <summary>
        /// Gets or sets the tagname for the validation issue
        /// </summary>
        public string TagName { get; set; }

        /// <summary>
        /// Gets or sets the page class for validation
        /// </summary>
        public string PageClass { get; set; }

        /// <summary>
        /// Gets or sets the page name for validation
        /// </summary>
        public string PageName { get; set; }

        /// <summary>
        /// Gets or sets if the validation is a child error
        /// </summary>
        public bool IsChildError { get; set; }

        /// <summary>
        /// Gets or sets if the validation message is suppressed
        /// </summary>
        public bool IsSupressMessage { get; set; }

        /// <summary>
        /// Gets or sets the issue type
        /// </summary>
        public string IssueType { get; set; }

        /// <summary>
        /// Gets or sets the issue name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets an object hash
        /// </summary>
        /// <returns>an int hash of the object, based off the AnchorName</returns>
        public override int GetHashCode()
        {
            // Issues with the same anchor name share a hash code. Without an anchor name, the hash
            // falls back to the object's default hash.
            if (AnchorName != null)
            {
                return AnchorName.GetHashCode();
            }

            return base.GetHashCode();
        }

        /// <summary>
        /// Classic Validation Issue
        /// </summary>
        /// <param name="isError"> is error flag </param>
        /// <param name="tagName"> Tag Name</param>
        /// <param name="issueType"> IssueType </param>
        /// <param name="anchorName"> Anchor Name </param>
        /// <param name="message"> Issue Message </param>
        /// <param name="issueName"> Issue Name </param>
        public MetadataValidationIssue(bool isError, string tagName, string issueType, string anchorName, string message, string issueName)
        {
            IsError = isError;
            TagName = tagName;
            IssueType = issueType;
            AnchorName = anchorName;
            _message = message;
            Name = issueName;
        }
    }
}
