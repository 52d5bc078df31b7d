namespace SelraNia.Common.SoapExtension
{
    
    // Enum for the status of the progress until now.
    public enum ProgressStatus
    {
        /// <summary>
        /// Implicit values follow: Sending is 1 and Recieving is 2; reordering changes them.
        /// </summary>
        Waiting = 0,
        Sending,
        Recieving,
    };
}
