/*
 * Response editor bound to CDoc data that exposes plain and rich text, input and click-here
 * formatting steps, and Send, AddActivity, Enter and Leave events.
 */
using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.View
{
    public interface IRespondEditor : ICDocBindable
    {
        string Text { get; set; }
        string RichText { get; }
        void Clear();

        void SetInputFormat();
        void EnterInputMode();

        void SaveClickHereFormat();
        void SetClickHereFormat();
        event EventHandler Send;
        event EventHandler AddActivity;

        event EventHandler Enter;
        event EventHandler Leave;
    }
}
