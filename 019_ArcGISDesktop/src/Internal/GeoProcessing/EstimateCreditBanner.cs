/*
 * Shows a tool's credit-cost estimate, and when it can the user's available portal credits, and
 * decides whether the tool may run. The numeric Update sets the estimate and then starts an
 * unawaited credits check; the string Update switches to an error state. Infinity is a sentinel:
 * negative infinity means the estimate is unavailable and positive infinity means the user's
 * credits are unknown and must be queried. Reset restores the initial texts and bumps a counter so
 * that a credits query still pending from before the reset is ignored.
 */
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Reflection;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    internal sealed class EstimateCreditBanner : bannerBase
    {
        #region Fields
        public const string id = "estimateCreditBanner";
        private ICommand _onClick;

        private string _totalAvailableCreditsText;
        private bool _user_has_credits_budget;

        private bool _canRun;

        private string _creditInfoText = GpResources.toolDialog_ConsumeCreditInfo;


        private string _message = GpResources.EstimateCreditBanner_HyperLink_Prefix;
        private string _command_text = GpResources.EstimateCreditBanner_HyperLink;

        private double _estimateValue = double.NegativeInfinity; //unavailable
        private double _userCreditsValue = double.PositiveInfinity; //unknown

        /// <summary>
        /// Incremented only by Reset and compared after the portal query to detect a reset made
        /// while the query was pending.
        /// </summary>
        private int _resetCount;

        #endregion Fields
        public EstimateCreditBanner()
            : base(id, MessageType.Info)
        {
            _isCloseVisible = false;
        }

        /// <summary>
        /// An infinite estimate (either sign) shows the waiting state and skips the credits check.
        /// A finite estimate of 0 or more gives an Info result, and a finite negative one gives a
        /// Warning saying the estimate is unavailable. Both finite cases start update_user_credits
        /// without awaiting it.
        /// </summary>
        public void Update(double estimate = double.NegativeInfinity, double available = double.PositiveInfinity, bool show_available = true)
        {
            _estimateValue = estimate;
            _userCreditsValue = available;

            if (double.IsInfinity(_estimateValue))
            {
                EstimatedText = GpResources.EstimateCreditBanner_Wait;
                if (!string.IsNullOrEmpty(TotalAvailableCreditsText))
                {
                    // Existing available-credits text is replaced by a single line break rather
                    // than emptied; text that is already empty is left as it is.
                    TotalAvailableCreditsText = "\n";
                }
                CommandText = "...";
                return;
            }

            if (_estimateValue >= 0)
            {
                MessageType = MessageType.Info;
                EstimatedText = string.Format(GpResources.EstimateCreditBanner_Result, _estimateValue);
                CommandText = string.Empty;
                update_user_credits(show_available);
            }
            else
            {
                MessageType = MessageType.Warning;
                EstimatedText = GpResources.toolDialog_EstimateCreditsUnavailable;
                CommandText = string.Empty;
                update_user_credits(show_available);
            }
        }

        public void Update(string error_msg)
        {
            MessageType = MessageType.Error;
            EstimatedText = error_msg;
            CommandText = string.Empty;
            _canRun = false;
            _estimateValue = double.NegativeInfinity;
        }

        /// <summary>
        /// Allows running first and then clears _canRun only for the cases below. The portal is
        /// queried only when the credits are unknown. The query's can_display_credits then replaces
        /// the caller's showUserCreditsValue.
        /// </summary>
        private async void update_user_credits(bool showUserCreditsValue)
        {
            _canRun = true;

            if (double.IsPositiveInfinity(_userCreditsValue))
            {
                int resetCount = _resetCount;
                PortalCreditUtil.credits_info info = await PortalCreditUtil.QueryCredits();
                // Example: the count 3 is captured, Reset runs during the await and makes it 4, so
                // the result is dropped and no banner state changes.
                if (resetCount != _resetCount)
                    return;

                _userCreditsValue = info.user_credits;
                showUserCreditsValue = info.can_display_credits;
                _user_has_credits_budget = info.is_user_has_credits_budget;

                // Any subscription state other than "active" goes through Update(string), which
                // shows an error and sets _canRun to false.
                if (info.subscription_state != "active")
                {
                    Update(GpResources.EstimateCreditBanner_org_state_restricted);
                    return;
                }
            }

            // If the credits are still infinite after the query, nothing about credits is shown
            // and _canRun stays true.
            if (double.IsInfinity(_userCreditsValue) == false)
            {
                if (showUserCreditsValue)
                {
                    TotalAvailableCreditsText = "\n" + string.Format(GpResources.EstimateCreditBanner_Available, _userCreditsValue);
                }

                // Example: an estimate of 12 against 10 credits puts the not-enough-credits text
                // before the estimate. With a credits budget the run is blocked and the banner is
                // an Error. Without one it stays runnable and is shown as a Warning, though
                // Severity is set to Error in both cases.
                if (!double.IsInfinity(_estimateValue) && (_estimateValue > _userCreditsValue))
                {
                    if(_user_has_credits_budget)
                    {
                        _canRun = false;                        
                    }

                    EstimatedText = GpResources.EstimateCreditBanner_NotCredit + "\n" + EstimatedText;
                    Severity = Severity.Error;
                    MessageType = _canRun ? MessageType.Warning : MessageType.Error;
                }
            }
        }

        public bool CanRun => _canRun;
        /// <summary>
        /// Empty while running is allowed. When blocked, an estimate of 0 or more gives the
        /// not-enough-credits text and anything else gives the generic no-run text. After
        /// Update(string) the estimate is negative infinity, so the no-run text is chosen.
        /// </summary>
        public string NoRunMwessage  => (_canRun== false) ?
                (_estimateValue >= 0) ? GpResources.EstimateCreditBanner_NotCredit : GpResources.EstimateCreditBanner_NoRun
                    : string.Empty;

        public string CreditInfoText
        {
            get => _creditInfoText;
            internal set => SetProperty(ref _creditInfoText, value);
        }

        public string EstimatedText
        {
            get => _message;
            internal set => SetProperty(ref _message, value);
        }

        public string CommandText
        {
            get => _command_text;
            internal set => SetProperty(ref _command_text, value);
        }
        #region Public Properties
        public string TotalAvailableCreditsText
        {
            get => _totalAvailableCreditsText;
            private set => SetProperty(ref _totalAvailableCreditsText, value);
        }
        public ICommand OnClick
        {
            get => _onClick;
            internal set => SetProperty(ref _onClick, value);
        }

        public MethodInfo fnVisible { get; set; }


        #endregion Public Properties

        /// <summary>
        /// Also clears _canRun, so the tool cannot run until a later Update with a finite estimate.
        /// </summary>
        public void Reset()
        {

            CreditInfoText = GpResources.toolDialog_ConsumeCreditInfo;
            MessageType = MessageType.Info;
            EstimatedText = GpResources.EstimateCreditBanner_HyperLink_Prefix;
            CommandText = GpResources.EstimateCreditBanner_HyperLink;
            TotalAvailableCreditsText = string.Empty;


            _canRun = false;
            _estimateValue = double.NegativeInfinity; //unavailable
            _userCreditsValue = double.PositiveInfinity; //unknown
            _user_has_credits_budget = false;
            _resetCount++;
        }


    }



}
