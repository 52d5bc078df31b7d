namespace SelraNia.Client.Web.Availability
{
  using System;
  using System.Threading;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Access for native methods of winscard.dll 
  /// </summary>
  public class CardNative : CardBase
  {
    /// <summary>
    /// PC/SC user scope
    /// </summary>
    private const uint SCOPE_USER = 0;

    /// <summary>
    /// Reader state flag: the state has changed
    /// </summary>
    private const uint STATE_CHANGED = 0x0002;

    /// <summary>
    /// Reader state flag: no card in the reader
    /// </summary>
    private const uint STATE_EMPTY = 0x0010;

    /// <summary>
    /// Reader state flag: a card is in the reader
    /// </summary>
    private const uint STATE_PRESENT = 0x0020;

    /// <summary>
    /// Reader state flag: the card ATR matches
    /// </summary>
    private const uint STATE_ATRMATCH = 0x0040;

    /// <summary>
    /// Waits for a change in the status of the given readers
    /// </summary>
    /// <param name="hContext">The context.</param>
    /// <param name="dwTimeout">The timeout.</param>
    /// <param name="rgReaderStates">The reader states.</param>
    /// <param name="cReaders">The number of readers.</param>
    /// <returns>0 on success, an error code otherwise</returns>
    [DllImport("winscard.dll", SetLastError = true)]
    internal static extern int SCardGetStatusChange(IntPtr hContext, uint dwTimeout, [In, Out] SCard_ReaderState[] rgReaderStates, uint cReaders);

    /// <summary>
    /// To acquire the context in order to maintain an application context with PC/SC
    /// </summary>
    /// <param name="dwScope">The dw scope.</param>
    /// <param name="pvReserved1">The pv reserved1.</param>
    /// <param name="pvReserved2">The pv reserved2.</param>
    /// <param name="phContext">The context.</param>
    /// <returns>0 if the PC/SC context was acquired</returns>
    [DllImport("winscard.dll", SetLastError = true)]
    internal static extern int SCardEstablishContext(uint dwScope, IntPtr pvReserved1, IntPtr pvReserved2, IntPtr phContext);

    /// <summary>
    /// To release the context when not needed anymore (close the application...)
    /// </summary>
    /// <param name="hContext">The context.</param>
    /// <returns>0 if the context has been released</returns>
    [DllImport("winscard.dll", SetLastError = true)]
    internal static extern int SCardReleaseContext(IntPtr hContext);

    /// <summary>
    /// Check if card is in a particular reader
    /// </summary>
    /// <param name="reader">The reader being viewed.</param>
    /// <returns>
    ///   <c>true</c>  if the card is found in target reader <br/>
    ///   <c>false</c>  if not
    /// </returns>
    public override bool IsCardIn(object reader)
    {
      IntPtr ptrContext = Marshal.AllocHGlobal(Marshal.SizeOf(IntPtr.Zero));

      // acquire context 
      if (SCardEstablishContext(SCOPE_USER, IntPtr.Zero, IntPtr.Zero, ptrContext) == 0)
      {
        // to stock context in a IntPtr structure which can use by winscard.dll
        IntPtr context = Marshal.ReadIntPtr(ptrContext);

        // releases allocated struct
        Marshal.FreeHGlobal(ptrContext);
        // counts the number of readers in which to detect card presence/absence
        uint readerCount = 1;
        // creates the "reader" variable as reading support for SCardGetStatusChange
        SCard_ReaderState[] reader_arry = new SCard_ReaderState[readerCount];
        reader_arry[0].m_dwCurrentState = 0;
        reader_arry[0].m_szReader = (string)reader;

        // local variables
        uint eventState;
        uint currentState = reader_arry[0].m_dwCurrentState;

        if (SCardGetStatusChange(context, WAIT_TIME, reader_arry, readerCount) == 0)
        {
          eventState = reader_arry[0].m_dwEventState;
          currentState = reader_arry[0].m_dwCurrentState;
          if (((eventState & STATE_PRESENT) == STATE_PRESENT)
              && ((eventState & STATE_PRESENT) != (currentState & STATE_PRESENT)))
          {
            SCardReleaseContext(context);
            return true;
          }
        }

        SCardReleaseContext(context);
      }

      return false;
    }

    /// <summary>
    /// To regularly detect use of token (in a internal Thread context)
    /// </summary>
    /// <param name="reader">The reader being viewed.</param>
    /// <exception cref="System.Exception">PC/SC error</exception>
    protected override void RunCardDetection(object reader)
    {
      bool firstPass = true;
      IntPtr context = IntPtr.Zero;
      IntPtr ptrContext = Marshal.AllocHGlobal(Marshal.SizeOf(context));

      // acquire context 
      if (SCardEstablishContext(SCOPE_USER, IntPtr.Zero, IntPtr.Zero, ptrContext) == 0)
      {
        // to stock context in a IntPtr structure which can use by winscard.dll
        context = Marshal.ReadIntPtr(ptrContext);
        Marshal.FreeHGlobal(ptrContext);

        // counts the number of readers in which to detect card presence/absence
        uint readerCount = 1;
        // creates the "reader" variable as reading support for SCardGetStatusChange
        SCard_ReaderState[] reader_arry = new SCard_ReaderState[readerCount];
        reader_arry[0].m_dwCurrentState = 0;
        reader_arry[0].m_szReader = (string)reader;

        // local variables
        uint eventState;
        uint currentState = reader_arry[0].m_dwCurrentState;

        // main loop
        do
        {
          if (SCardGetStatusChange(context, WAIT_TIME, reader_arry, readerCount) == 0)
          {
            eventState = reader_arry[0].m_dwEventState;
            currentState = reader_arry[0].m_dwCurrentState;
            if (((eventState & STATE_CHANGED) == STATE_CHANGED) && (firstPass == false))
            {
              if ((eventState & STATE_EMPTY) == STATE_EMPTY)
              {
                this.CardRemoved((string)reader);
              }

              if (((eventState & STATE_PRESENT) == STATE_PRESENT)
              && ((eventState & STATE_PRESENT) != (currentState & STATE_PRESENT)))
              {
                CardInserted((string)reader);
              }

              if ((eventState & STATE_ATRMATCH) == STATE_ATRMATCH)
              {
                CardInserted((string)reader);
              }
            }

            reader_arry[0].m_dwCurrentState = eventState;
            firstPass = false;
          }

          Thread.Sleep(1000);
        }
        while (base.m_bRunCardDetection);
      }
      else
      {
        Marshal.FreeHGlobal(ptrContext);
        throw new Exception("PC/SC error");
      }

      SCardReleaseContext(context);
    }
  }
}
