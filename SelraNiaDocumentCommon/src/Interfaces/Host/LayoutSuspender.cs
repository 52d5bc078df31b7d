/*
 * Scopes a host layout suspension: construction suspends and Dispose resumes, so a using block
 * keeps the calls balanced.
 */
using System;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public class LayoutSuspender : IDisposable
  {
    private readonly IHostExtender _hostExtender;

    public LayoutSuspender(IHostExtender hostExtender)
    {
      if (hostExtender == null)
        throw new ArgumentNullException("hostExtender");

      _hostExtender = hostExtender;
      _hostExtender.SuspendLayout();
    }

    #region IDisposable Members

    public void Dispose()
    {
      // Each call lowers the host's suspension count once, so dispose each instance only once.
      _hostExtender.ResumeLayout();
    }

    #endregion
  }
}
