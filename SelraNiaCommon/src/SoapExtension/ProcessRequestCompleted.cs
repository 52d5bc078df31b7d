namespace SelraNia.Common.SoapExtension
{
    /// <summary>
    /// This is the ProcessRequestCompleted delegate which will be called when the Asynchronous WebRequest will be complete
    /// </summary>
    public delegate void ProcessRequestCompleted(AsyncResult asyncRes);
}
