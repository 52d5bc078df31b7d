namespace SelraNia.Common.ExitPoints
{
    /// <summary>
    /// Transfers conditions under which exit point module is accessed.
    /// Exit point implementer should create GUI that allows Wfm administrator to set these conditions.
    /// </summary>
    /// <remarks>
    /// The <see cref="ExitPointContext"/> class is designed to be inherited and enhanced.
    /// If you add public members to the derived class than exit point modules that are aware of these enhancements,
    /// but work with base <see cref="ExitPointContext"/> class will be able to make additional decisions based
    /// on that information.
    /// </remarks>
    public class ExitPointContext
    {

        /// <summary>
        /// ExitPointAccount is a struct, so the context keeps its own copy. Changes the caller
        /// makes later to its own value do not reach this copy.
        /// </summary>
        private readonly ExitPointAccount _account;
        /// <summary>
        /// Specifies information for the account that is current subject to operation.
        /// </summary>
        public ExitPointAccount Account { get { return _account; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExitPointContext"/> class.
        /// </summary>
        /// <param name="account">Specifies information for the account that is current subject to operation.</param>
        public ExitPointContext(ExitPointAccount account)
        {
            _account = account;
        }

    }
}
