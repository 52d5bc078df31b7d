namespace SelraNia.Common.SoapExtension
{
    /// <summary>
    /// Interface to be implemented by classes supporting notification on progress.
    /// </summary>
    public interface IProgressNotifier
    {
        /// <summary>
        /// Identifies the caller whose progress is reported, so handlers can tell concurrent
        /// requests apart.
        /// </summary>
        string CallerGuid
        {
            get;
            set;
        }

        /// <summary>
        /// Total byte count of the content; progress is measured against it.
        /// </summary>
        long ContentLength
        {
            get;
        }

        /// <summary>
        /// Handler called as progress changes; it may be null when nobody listens.
        /// </summary>
        ProgressNotifierDelegate ProgressHandler
        {
            get;
            set;
        }
    }
}
