/*
 * Backs a prompt that asks for an integer to increment up to when a value already exists. The
 * constructor builds the message from that value and the increment, the IncrementUpTo setter
 * throws on text that is not an Int32, and IsOkBtnEnabled repeats the same parse test.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels;

[SuppressMessage("Major Code Smell", "S101", Justification = "Changing class name breaks binding contracts")]
internal class IncrementNumberUpToViewModel : ViewModelBase
{
    private string _incrementUpTo;
    private string _messageText = Resources.LabelInsertNumber;
    /// <summary>
    /// Replaces the default insert-number label, so the message shows the existing value and the
    /// increment passed in.
    /// </summary>
    public IncrementNumberUpToViewModel(string StringValue, int IncrementByNumber)
    {
        _messageText = string.Format(Resources.NumberAlreadyExistsMsg, StringValue, IncrementByNumber);
    }

    public string MessageText
    {
        get
        {
            return _messageText;
        }
        set
        {
            _messageText = value;
        }
    }

    public string IncrementUpTo
    {
        get
        {
            return _incrementUpTo;
        }
        set
        {            
            _incrementUpTo = value;

            // Raised before validation, so the OK button state refreshes even when the throw below
            // skips the IncrementUpTo notification.
            NotifyPropertyChanged("IsOkBtnEnabled");

            if (!String.IsNullOrEmpty(_incrementUpTo))
            {
                if (!Int32.TryParse(_incrementUpTo, out _))
                {
                    throw new Exception(Resources.AEInvalidInput);
                }
            }

            NotifyPropertyChanged("IncrementUpTo");
        }
    }

    public bool IsOkBtnEnabled
    {
        get
        {
            // Empty text is accepted. Otherwise the text must fit an Int32, so "12" enables OK
            // while "1.5" or "3000000000" do not.
            return String.IsNullOrEmpty(IncrementUpTo) || Int32.TryParse(IncrementUpTo, out _);
        }
    }
}
