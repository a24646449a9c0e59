/*
 * Wraps one analyzer result, or a synthetic group header built from one, as a bindable tree node
 * for a sharing analysis list, exposing localized text, icons and selection/expansion state
 * through PropertyChangedBase notifications. Group headers hold their members in Children, which
 * AddChildResult keeps ordered by the custom < operator on result type, severity and code ID.
 * ContainStrings supports text filtering over the displayed columns. RunDefaultSolution picks a
 * solution object from the result's solution identifiers, runs it, and on success tells
 * SharingModule.SharingService that the result needs re-analysis.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Node for one analyzer result or a group header; IsGroup decides which, and group nodes carry
    /// no real result index.
    /// </summary>
    internal class AnalyzeResultItems : PropertyChangedBase
    {
        #region private variables

        /// <summary>
        /// Holds the result as passed in for ordinary items; for group headers only the fields
        /// copied in the constructor are filled.
        /// </summary>
        private AnalyzeResult        _resultItem;
        /// <summary>
        /// Created lazily by the Children getter, so it is never null when read through that
        /// property.
        /// </summary>
        private ObservableCollection<AnalyzeResultItems> _children;
        private bool                 _isGroup;
        private bool                 _isVisible;
        private bool                 _isExpanded;
        private bool                 _isSelected;
        /// <summary>
        /// Localized status text derived from resultStatus; kept separately so it can raise change
        /// notifications, and RunDefaultSolution compares it against the ReAnalyze resource text.
        /// </summary>
        private string               _status;
        /// <summary>
        /// When either operand of a comparison has this set, ordering within a type uses code ID
        /// only and ignores severity.
        /// </summary>
        private bool                 _performanceAnalyzer;

        #endregion

        #region constructor

        /// <summary>
        /// Maps the status to display text first for both kinds of node; for a group, the header
        /// takes the code, severity, status and type of the sample result, shows its group
        /// description as its own description and gets index -1 with an empty name and map.
        /// </summary>
        public AnalyzeResultItems(AnalyzeResult result, bool performanceAnalyzer, bool group = false)
        {
            _performanceAnalyzer = performanceAnalyzer;
            _isVisible = true;
            _isExpanded = false;
            _isSelected = false;
            IsInsideGroup = false;
            // Anything other than Unresolved or ResolvedInTarget falls through to the ReAnalyze
            // text.
            if (result.resultStatus == enumAnalyzerResultStatus.analyzerResultStatusUnresolved)
            {
                _status = Properties.Resources.Unresolved;
            }
            else if(result.resultStatus == enumAnalyzerResultStatus.analyzerResultStatusResolvedInTarget)
            {
                _status = Properties.Resources.Resolved;
            }
            else
            {
                _status = Properties.Resources.ReAnalyze;
            }

            _isGroup = group;

            // not an actual analyzer result so short circuit out
            if (_isGroup == false)
            {
                _resultItem = result;
                return;
            }

            // Index -1 marks the header as not corresponding to any analyzer result in the
            // service.
            _resultItem.nIndex = -1;
            _resultItem.nCodeID = result.nCodeID;
            _resultItem.resultSeverity = result.resultSeverity;
            _resultItem.resultStatus = result.resultStatus;
            _resultItem.resultType = result.resultType;
            _resultItem.strDescription = result.strGroupDescription;
            _resultItem.strGroupDescription = result.strGroupDescription;
            _resultItem.strName = "";
            _resultItem.strMap = "";        
        }

        #endregion

        #region public functions

        /// <summary>
        /// Inserts before the first existing child that the new item sorts below, so Children stays
        /// ordered as long as every member is added here. Example, same type and severity, not
        /// performance: children with codes 10 and 30, new code 20, gives 20&lt;10 false and
        /// 20&lt;30 true, so it lands at position 1.
        /// </summary>
        public void AddChildResult(AnalyzeResult result, bool performanceAnalyzer)
        {
            AnalyzeResultItems child = new AnalyzeResultItems(result, performanceAnalyzer);
            bool inserted = false;
            for (int intLoop = 0; intLoop < Children.Count; intLoop++)
            {
                if (child < Children[intLoop])
                {
                    Children.Insert(intLoop, child);
                    Children[intLoop].IsInsideGroup = true;
                    inserted = true;
                    break;
                }
            }
            // Nothing compared lower, including the empty-list case, so the item goes at the end.
            if (!inserted)
            {
                Children.Add(new AnalyzeResultItems(result, performanceAnalyzer));
                Children[Children.Count - 1].IsInsideGroup = true;
            }
        }

        /// <summary>
        /// Case-insensitive match against severity, status and description text, and against the
        /// code ID padded to five digits (24 becomes "00024", so "0002" matches); searchText must
        /// not be null because ToLower is called on it.
        /// </summary>
        public bool ContainStrings(String searchText)
        {
            string strSearchText = searchText.ToLower();
            if ((this.Severity.ToLower().Contains(strSearchText)) ||
                (this.Status.ToLower().Contains(strSearchText)) ||
                (this.CodeID.ToString("D5").Contains(strSearchText)) ||
                (this.Description.ToLower().Contains(strSearchText))
                )
            {
                return true;
            }

            return false;
        }

        #endregion

        #region operator overloads

        /// <summary>
        /// Orders first by result type, with Error placed ahead and Message behind. When the types
        /// are equal or neither is Error or Message, it compares by code ID in performance mode,
        /// otherwise by severity then code ID. Equal keys and any case not decided above return
        /// false.
        /// </summary>
        public static bool operator <(AnalyzeResultItems resultLeft, AnalyzeResultItems resultRight)
        {
            // The lower-type shortcut only applies when the left side is an Error or the right
            // side is a Message.
            if (resultLeft.ResultItem.resultType < resultRight.ResultItem.resultType)
            {
                if ((resultLeft.ResultItem.resultType == enumAnalyzerResultType.analyzerResultTypeError) ||
                    (resultRight.ResultItem.resultType == enumAnalyzerResultType.analyzerResultTypeMessage))
                {
                    return true;
                }
            }
            // Types that differ where one is Error or Message, and the shortcut above did not
            // fire, fall to the final false.
            if ((resultLeft.ResultItem.resultType == resultRight.ResultItem.resultType) ||
                ((resultLeft.ResultItem.resultType != enumAnalyzerResultType.analyzerResultTypeError) &&
                (resultLeft.ResultItem.resultType != enumAnalyzerResultType.analyzerResultTypeMessage) &&
                (resultRight.ResultItem.resultType != enumAnalyzerResultType.analyzerResultTypeError) &&
                (resultRight.ResultItem.resultType != enumAnalyzerResultType.analyzerResultTypeMessage)))
            {
                // Performance results are ordered purely by code ID; a higher code ID falls
                // through to false.
                if (resultLeft._performanceAnalyzer || resultRight._performanceAnalyzer)
                {
                    if (resultLeft.CodeID < resultRight.CodeID)
                    {
                        return true;
                    }
                    else if (resultLeft.CodeID == resultRight.CodeID)
                    {
                        return false;
                    }
                }
                else
                {
                    // Severity is compared by its enum value, then code ID breaks ties.
                    if (resultLeft.ResultItem.resultSeverity < resultRight.ResultItem.resultSeverity)
                    {
                        return true;
                    }
                    else if (resultLeft.ResultItem.resultSeverity == resultRight.ResultItem.resultSeverity)
                    {
                        if (resultLeft.CodeID < resultRight.CodeID)
                        {
                            return true;
                        }
                        else if (resultLeft.CodeID == resultRight.CodeID)
                        {
                            return false;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors operator &lt; with the same type rules, but when the code IDs are equal it
        /// breaks the tie by an ordinal-culture String.Compare of the descriptions instead of
        /// returning false.
        /// </summary>
        public static bool operator >(AnalyzeResultItems resultLeft, AnalyzeResultItems resultRight)
        {
            if (resultLeft.ResultItem.resultType > resultRight.ResultItem.resultType)
            {
                if ((resultRight.ResultItem.resultType == enumAnalyzerResultType.analyzerResultTypeError) ||
                    (resultLeft.ResultItem.resultType == enumAnalyzerResultType.analyzerResultTypeMessage))
                {
                    return true;
                }
            }
            if ((resultLeft.ResultItem.resultType == resultRight.ResultItem.resultType) ||
                ((resultLeft.ResultItem.resultType != enumAnalyzerResultType.analyzerResultTypeError) &&
                (resultLeft.ResultItem.resultType != enumAnalyzerResultType.analyzerResultTypeMessage) &&
                (resultRight.ResultItem.resultType != enumAnalyzerResultType.analyzerResultTypeError) &&
                (resultRight.ResultItem.resultType != enumAnalyzerResultType.analyzerResultTypeMessage)))
            {
                if (resultLeft._performanceAnalyzer || resultRight._performanceAnalyzer)
                {
                    if (resultLeft.CodeID > resultRight.CodeID)
                    {
                        return true;
                    }
                    else if (resultLeft.CodeID == resultRight.CodeID)
                    {
                        if (String.Compare(resultLeft.Description, resultRight.Description) > 0)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (resultLeft.ResultItem.resultSeverity > resultRight.ResultItem.resultSeverity)
                    {
                        return true;
                    }
                    else if (resultLeft.ResultItem.resultSeverity == resultRight.ResultItem.resultSeverity)
                    {
                        if (resultLeft.CodeID > resultRight.CodeID)
                        {
                            return true;
                        }
                        else if (resultLeft.CodeID == resultRight.CodeID)
                        {
                            if (String.Compare(resultLeft.Description, resultRight.Description) > 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion
        
        #region public properties
        
        public AnalyzeResult ResultItem
        {
            get 
            { 
                return _resultItem; 
            }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value, () => IsVisible);
        }

        public bool IsGroup
        {
            get => _isGroup;
        }

        public bool IsExpandedGroup
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value, () => IsExpandedGroup);
        }

        /// <summary>
        /// Set to true by AddChildResult on each child it adds; it is not raised as a property
        /// change.
        /// </summary>
        public bool IsInsideGroup { get; set;}

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value, () => IsSelected);
        }
        
        /// <summary>
        /// Does the result have a solution to resolve it which is not an analyzer solution
        /// </summary>
        public bool HasSolution
        {
            get
            {
                // No solution list counts as no solution.
                if (_resultItem.solutionIndexes == null)
                    return false;

                if ((_resultItem.solutionIndexes.Count() > 0))
                    return true;
                else
                    return false;
            }            
        }
        
        public bool IsChecked
        {
            get
            {
                // Any status other than Unresolved, including ReAnalyze, counts as checked.
                return _resultItem.resultStatus != enumAnalyzerResultStatus.analyzerResultStatusUnresolved ? true : false; 
            }
        }

        public int CodeID
        {
            get
            { 
                return _resultItem.nCodeID; 
            }
        }

        public int Index
        {
            get
            { 
                return _resultItem.nIndex; 
            }
        }

        public ObservableCollection<AnalyzeResultItems> Children
        {
            get
            {
                // Lazy creation means group and leaf items alike can be enumerated without a null
                // check.
                if (_children == null)
                {
                    _children = new ObservableCollection<AnalyzeResultItems>();
                }
                return _children;
            }
            set
            {
              _children = value;
            }
        }

        public ImageSource ResultTypeImagePath
        {
            get
            {
                // A checked result shows the check mark whatever its type; only unchecked results
                // show an error, information or warning icon.
                if (IsChecked == true)
                {
                    return SharingUtilities.GetImage("GenericCheckMark16");
                }
                if (_resultItem.resultType == enumAnalyzerResultType.analyzerResultTypeError)
                {
                    return SharingUtilities.GetImage("GenericError16");
                }
                else if (_resultItem.resultType == enumAnalyzerResultType.analyzerResultTypeMessage)
                {
                    return SharingUtilities.GetImage("GenericInformation16");
                }
                else
                {
                    return SharingUtilities.GetImage("GenericWarning16");
                }
            }
        }

        public string ResultType
        {
            get
            {
                if (_resultItem.resultType == enumAnalyzerResultType.analyzerResultTypeError)
                {
                    return ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.Errors;
                }
                else if (_resultItem.resultType == enumAnalyzerResultType.analyzerResultTypeMessage)
                {
                    return ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.Messages;
                }
                else
                {
                    return ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.Warnings;
                }
            }
        }

        public string Severity
        {
            get
            {
                if (_resultItem.resultSeverity == enumAnalyzerResultSeverity.analyzerResultSeverityHigh)
                {
                    return Properties.Resources.SeverityHigh;
                }
                else if(_resultItem.resultSeverity == enumAnalyzerResultSeverity.analyzerResultSeverityMedium)
                {
                    return Properties.Resources.SeverityMedium;
                }
                else
                {
                    return Properties.Resources.SeverityLow;
                }
            }
        }

        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                SetProperty(ref _status, value, () => Status);
            }
        }
        
        /// <summary>
        /// Setting the status rewrites the status text with the same mapping as the constructor.
        /// </summary>
        public enumAnalyzerResultStatus ResultStatus
        {
            get { return _resultItem.resultStatus; }
            set
            {
                _resultItem.resultStatus = value;
                if (_resultItem.resultStatus == enumAnalyzerResultStatus.analyzerResultStatusUnresolved)
                {
                    Status = Properties.Resources.Unresolved;
                }
                else if(_resultItem.resultStatus == enumAnalyzerResultStatus.analyzerResultStatusResolvedInTarget)
                {
                    Status = Properties.Resources.Resolved;
                }
                else
                {
                    Status = Properties.Resources.ReAnalyze;
                }
                // The icon depends on IsChecked, which depends on the status, so bindings to the
                // image are refreshed by name here.
                NotifyPropertyChanged("ResultTypeImagePath");
            }
        }

        public string Description
        {
            get
            { 
                return _resultItem.strDescription;
            }
            set
            {
                // Writes straight into the wrapped result's description field and notifies
                // Description.
                SetProperty(ref _resultItem.strDescription, value, () => Description);
            }
        }

        public string GroupDescription
        {
            get { return _resultItem.strGroupDescription; }
        }

        public string StrName
        {
            get
            { 
                return _resultItem.strName;
            }
        }

        /// <summary>
        /// Group headers show no object type; unrecognized object types show the Unknown text.
        /// </summary>
        public string StrType
        {
            get
            {
                if (_isGroup == true)
                {
                    return "";
                }
                else if (_resultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeMap)
                {
                    return Properties.Resources.Map;
                }
                else if (_resultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeLayer)
                {
                    return Properties.Resources.Layer;
                }
                else if (_resultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeStandaloneTable)
                {
                    return Properties.Resources.StandaloneTable;
                }
                else if (_resultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeDataset)
                {
                    return Properties.Resources.Dataset;
                }
                else if (_resultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeWorkspace)
                {
                    return Properties.Resources.Workspace;
                }
                else if (_resultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeToolbox)
                {
                    return Properties.Resources.Toolbox;
                }
                else if (_resultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeLocator)
                {
                    return Properties.Resources.Locator;
                }
                else if (_resultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeTool)
                {
                    return Properties.Resources.Tool;
                }
                else
                {
                    return Properties.Resources.UnKnown;
                }
            }
        }

        public string StrMap
        {
            get
            {
                return _resultItem.strMap;
            }
        }

       /// <summary>
       /// Asks the framework for the menu registered under this ID on every read rather than
       /// caching it.
       /// </summary>
       public System.Windows.Controls.ContextMenu ItemContextMenu 
        {
            get
              {
                return FrameworkApplication.CreateContextMenu("esri_sharing_analyzerContextMenu");
              }
        }
        #endregion

        #region Solution Execution

        /// <summary>
        /// This run the sharing solution. If the analyzer index is unknown or points to a help file (an analyzer solution - pro knows %DOCUMENTATION%), then the Help Solution is run
        /// </summary>        
        public async Task RunDefaultSolution()
        {
            // Group headers have no result of their own to act on.
            if (IsGroup)
            {
                return;
            }

            // check to see if we should run the help solution
            SolutionBase solution;
            // Falls back when there is no solution list, the item already awaits re-analysis, or
            // the default index is outside the list; the order matters, since the range check
            // reads solutionIndexes only after HasSolution has ruled out null.
            if ((HasSolution == false) || (Status == Properties.Resources.ReAnalyze) ||
                (ResultItem.nDefaultSolution < 0) ||
                (ResultItem.nDefaultSolution >= ResultItem.solutionIndexes.Count()))
            {
                // A default of -2 selects the item in the table of contents instead of opening
                // help.
                if (ResultItem.nDefaultSolution == -2)
                {
                    solution = new SelectInTOCSolution(this);
                }
                else
                {
                    solution = new LaunchHelpSolution(this);
                }
            }
            else
            {
                // When the first identifier is the elevation-layer one, the default index is
                // shifted by one. Example: identifiers
                // ["esriAnalyzerSolutionSelectElevationLayer", "X"] with default 0 picks "X".
                if (ResultItem.solutionIndexes[0] == "esriAnalyzerSolutionSelectElevationLayer")
                {
                    solution = AnalyzerSolutions.GetSolutionFromIndex(ResultItem.solutionIndexes[ResultItem.nDefaultSolution + 1], this);
                }
                else
                {
                    solution = AnalyzerSolutions.GetSolutionFromIndex(ResultItem.solutionIndexes[ResultItem.nDefaultSolution], this);
                }
            }

            // GetSolutionFromIndex may yield null, in which case nothing runs and no status is
            // changed.
            if (solution != null)
            {
                if (await solution.RunSolution())
                {
                    try
                    {
                        // Only a solution reporting success marks the result in the service as
                        // needing re-analysis, keyed by this item's index.
                        SharingModule.SharingService.UpdateReAnalyzerStatus(Index, enumAnalyzerResultStatus.analyzerResultStatusReAnalyze);
                    }
                    catch (System.Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex);
                        // The original exception is written to the trace only and is not attached
                        // to the one thrown.
                        throw new System.Exception("RunDefaultSolution() - Failed to update the Analyzer Status");
                    }
                }
            }
        }
        #endregion
    }
}
