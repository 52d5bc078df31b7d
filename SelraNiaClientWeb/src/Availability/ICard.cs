namespace SelraNia.Client.Web.Availability
{
    using System;

    /// <summary>
    /// A delegate defining the method for handling a CardInserted event.
    /// The handler would be in charge of validating that it was in fact
    /// its card being inserted and not somone elses.
    /// </summary>
    /// <param name="reader">
    /// Card reader that changed states.
    /// </param>
    public delegate void CardInsertedEventHandler(string reader);

    /// <summary>
    /// The definition of a CardRemoved event handler. Handles 
    /// the removal of cards from the reader.
    /// </summary>
    public delegate void CardRemovedEventHandler(string reader);

    /// <summary>
    /// Interface definition for detecting changes in the state of a card in a reader.
    /// </summary>
    public interface ICard
    {
        /// <summary>
        /// Starts card events listener on the specified reader.
        /// </summary>
        void StartCardEvents(string reader);

        /// <summary>
        /// Stops listening to card events.
        /// </summary>
        void StopCardEvents();

        /// <summary>
        /// Indicates whether card is present in any reader.
        /// </summary>
        /// <param name="reader">Card reader to be checked.</param>
        /// <returns bool="true"> if the card is in the specified reader.</returns>
        bool IsCardIn(Object reader);

        /// <summary>
        /// Callback/event handler that will be called when a card is removed from a reader.
        /// </summary>
        event CardRemovedEventHandler OnCardRemoved;
    }
}
