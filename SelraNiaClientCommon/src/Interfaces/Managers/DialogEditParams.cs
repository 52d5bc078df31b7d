/*
 * Plain holder of public fields, passed as one object to describe a dialog edit. It applies no
 * defaults or checks, so unset fields keep the CLR defaults: null, false or 0.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using SelraNia.Client.Common.Commands;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Common;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Validation;
using Janus.Windows.UI.CommandBars;
using SelraNia.Shared.Resources;
using System.Windows.Forms;

namespace SelraNia.Client.Common.Interfaces.Managers
{
    public class DialogEditParams
    {
        public Int64 UserID;
        public DocumentItem DocItem;
        public bool Modal;
        public bool IsFirstItem;
        public bool IsLastItem;
        public bool ApprearsInDocument;
        public bool RTL;
        public CultureInfo Culture;
        /// <summary>
        /// Maps each string key to a list of string key/value pairs.
        /// </summary>
        public Dictionary<string, List<KeyValuePair<string, string>>> Formats;
        public ValidationDelegate ValidationDelegate;
        public bool AllowMinimize;
    }
}
