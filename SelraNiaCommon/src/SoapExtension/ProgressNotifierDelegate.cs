namespace SelraNia.Common.SoapExtension
{
    using System;

    // The delegate that can be used to handle progress notifications received
    // from the server.
    public delegate void ProgressNotifierDelegate(Object sender, ProgressNotifierEventArgs progressArgs);
}
