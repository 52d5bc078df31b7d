namespace SelraNia.Client.Web.Availability
{
  using System;
  using System.Threading;

  /// <summary>
  /// Card reader events on a background thread; the reader access itself is in the derived class
  /// </summary>
  public abstract class CardBase : ICard
  {
    /// <summary>
    /// Time to wait for a reader status change, in milliseconds
    /// </summary>
    protected const uint WAIT_TIME = 1000;

    /// <summary>
    /// Keeps the card detection loop running while true
    /// </summary>
    protected volatile bool m_bRunCardDetection;

    /// <summary>
    /// The card detection thread
    /// </summary>
    private Thread m_thread;

    /// <summary>
    /// Occurs when a card is inserted in the reader.
    /// </summary>
    public event CardInsertedEventHandler OnCardInserted;

    /// <summary>
    /// Occurs when a card is removed from the reader.
    /// </summary>
    public event CardRemovedEventHandler OnCardRemoved;

    /// <summary>
    /// Indicates whether card is present in the reader.
    /// </summary>
    /// <param name="reader">Card reader to be checked.</param>
    /// <returns><c>true</c> if the card is in the reader.</returns>
    public abstract bool IsCardIn(object reader);

    /// <summary>
    /// Watches the reader until <see cref="m_bRunCardDetection"/> turns false.
    /// </summary>
    /// <param name="reader">The reader being viewed.</param>
    protected abstract void RunCardDetection(object reader);

    /// <summary>
    /// Starts card events listener on the specified reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    public void StartCardEvents(string reader)
    {
      if (this.m_thread != null && this.m_thread.IsAlive)
      {
        return;
      }

      this.m_bRunCardDetection = true;
      this.m_thread = new Thread(this.DetectCard);
      this.m_thread.IsBackground = true;
      this.m_thread.Start(reader);
    }

    /// <summary>
    /// Stops listening to card events.
    /// </summary>
    public void StopCardEvents()
    {
      this.m_bRunCardDetection = false;
    }

    /// <summary>
    /// Raises the CardInserted event.
    /// </summary>
    /// <param name="reader">The reader.</param>
    protected void CardInserted(string reader)
    {
      if (this.OnCardInserted != null)
      {
        this.OnCardInserted(reader);
      }
    }

    /// <summary>
    /// Raises the CardRemoved event.
    /// </summary>
    /// <param name="reader">The reader.</param>
    protected void CardRemoved(string reader)
    {
      if (this.OnCardRemoved != null)
      {
        this.OnCardRemoved(reader);
      }
    }

    /// <summary>
    /// Thread body; a reader that cannot be used (no PC/SC) ends the detection.
    /// </summary>
    /// <param name="reader">The reader.</param>
    private void DetectCard(object reader)
    {
      try
      {
        this.RunCardDetection(reader);
      }
      catch (Exception ex)
      {
        this.m_bRunCardDetection = false;
        SelraNia.Common.Logging.Log.ClientLog.Error("Card detection stopped.", ex);
      }
    }
  }
}
