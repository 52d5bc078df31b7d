/*
 * Shared base for the host adapter. Subclasses supply the host-specific window, template, document
 * and UI members, while this class sets the Aspose.Words license, caches version-based Word
 * capabilities, maps Office language IDs, raises DocumentChange and parses key=value command-line
 * arguments. Layout suspension is reference counted: SuspendLayout raises a counter and turns
 * screen updating off, ResumeLayout turns it back on only when the count returns to zero, and
 * SuspendedLayout wraps the pair in a disposable.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using System.Reflection;
using SelraNia.Document.Common.Enums;
using SelraNia.Document.Common.EventArgs;
using SelraNia.Client.Common;
using SelraNia.Document.Common.Interfaces.Host;
using Aspose.Words;
using SelraNia.Common.ThirdPartyLicenses;
using SelraNia.Common.Logging;
using SelraNia.Office.Common;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Document.Common.Interfaces.Host
{
  #region BaseHostExtender

  public abstract class BaseHostExtender : IHostExtender
  {
    protected IDocumentExtender _activeDocument;
    /// <summary>
    /// Nesting depth of SuspendLayout calls; screen updating is restored only when it drops back to
    /// zero.
    /// </summary>
    protected int m_layoutSuspendCount = 0;
    protected object m_progressDialog = null;
    /// <summary>
    /// Cached capabilities, null until WordCapabilities is first read.
    /// </summary>
    protected WordCapabilities _wordCap = null;

    #region IHostExtender

    public abstract IUIExtension UIExtension { get; }
    public abstract ICommandBar CommandBar { get; }
    public virtual IBuiltInControlManager BuiltInControlManager { get { return null; } }

    public abstract object ApplicationCommandBars { get; }
    public abstract IReflect ReflectionInvoker { get; }
    public abstract Language InterfaceLanguage { get; }

    public abstract int WindowHeight { get; }
    public abstract int WindowWidth { get; }

    public abstract bool PrintHiddenText { get; set; }
    protected abstract bool ScreenUpdating { get; set; }

    public abstract void CreateUIExtensionObjects(String commandBarLabel);
    public abstract List<IEditAreaTemplate> GetTemplates(String directoryPath, bool isHeaderTEmplateFolder);

    public abstract IDocumentExtender CreateDocumentExtender();
    public abstract IDocumentExtender CreateDocumentExtender(String templatePath);
    public abstract IDocumentExtender GetDocumentExtenderOfCurrentDocument();
    public abstract void PrepareForSelraNia();
    public abstract void ReleaseSelraNiaResources();

    public SelraNia.Office.Common.WordCapabilities WordCapabilities
    {
      get
      {
        // Built once from the host version on first access and then reused, so
        // GetApplicationVersion must already work by the time this is read.
        if (_wordCap == null)
        {
          Version ver = GetApplicationVersion();
          _wordCap = new SelraNia.Office.Common.WordCapabilities(ver);
        }

        return _wordCap;
      }
    }

    public event System.EventHandler<DocumentEventArgs> DocumentChange;

    protected BaseHostExtender()
    {
      // The license is set in the base constructor, so it is in place before any subclass
      // constructor body runs.
      Aspose.Words.License license = new License();
      license.SetLicense(SelraNia.Common.ThirdPartyLicenses.ThirdPartyLicenses.AsposeWordsLicense);
    }

    protected Language GetLanguage(MsoLanguageID langId)
    {
      // Every German regional variant maps to German and Hebrew maps to Hebrew. All other IDs,
      // English variants and unlisted languages alike, fall back to English.
      switch (langId)
      {
        case MsoLanguageID.msoLanguageIDGerman:
        case MsoLanguageID.msoLanguageIDGermanAustria:
        case MsoLanguageID.msoLanguageIDGermanLichtenstein:
        case MsoLanguageID.msoLanguageIDGermanLuxembourg:
        case MsoLanguageID.msoLanguageIDGermanSwiss:
          return Language.German;
        case MsoLanguageID.msoLanguageIDEnglishAUS:
        case MsoLanguageID.msoLanguageIDEnglishBelize:
        case MsoLanguageID.msoLanguageIDEnglishCanadian:
        case MsoLanguageID.msoLanguageIDEnglishCaribbean:
        case MsoLanguageID.msoLanguageIDEnglishIreland:
        case MsoLanguageID.msoLanguageIDEnglishJamaica:
        case MsoLanguageID.msoLanguageIDEnglishNewZealand:
        case MsoLanguageID.msoLanguageIDEnglishPhilippines:
        case MsoLanguageID.msoLanguageIDEnglishSouthAfrica:
        case MsoLanguageID.msoLanguageIDEnglishTrinidad:
        case MsoLanguageID.msoLanguageIDEnglishUK:
        case MsoLanguageID.msoLanguageIDEnglishUS:
        case MsoLanguageID.msoLanguageIDEnglishZimbabwe:
          return Language.English;
        case MsoLanguageID.msoLanguageIDHebrew:
          return Language.Hebrew;
        default:
          return Language.English;
      }
    }

    protected void RaiseDocumentChange(IDocumentExtender document)
    {
      // Raise event
      if (DocumentChange != null)
      {
        DocumentChange(this, new DocumentEventArgs(document));
      }
    }

    public Dictionary<String, String> GetArguments()
    {
      Dictionary<String, String> dic = new Dictionary<string, string>();

      // Each argument is split on '=' and only entries with exactly one '=' are kept. For example,
      // "mode=edit" adds mode→edit, while "a=b=c" or a bare program path is skipped. A repeated
      // key makes Dictionary.Add throw.
      foreach (String entry in Environment.GetCommandLineArgs())
      {
        String[] keyValue = entry.Split(new char[] { '=' });
        if (keyValue.Length == 2) dic.Add(keyValue[0], keyValue[1]);
      }

      return dic;
    }

    public IDisposable SuspendedLayout()
    {
      // Meant for a using block: the LayoutSuspender suspends on creation and resumes on Dispose.
      return new LayoutSuspender(this);
    }

    public virtual void SuspendLayout()
    {
      // Every call turns updating off, even when already suspended, so each nested suspension
      // needs a matching ResumeLayout.
      m_layoutSuspendCount++;
      ScreenUpdating = false;
    }
    
    public void ResumeLayout()
    {
      // Extra resumes at a count of zero are ignored, and only the outermost resume turns updating
      // back on. For example, after two suspends, updating returns only on the second resume.
      if (m_layoutSuspendCount > 0)
      {
        m_layoutSuspendCount--;
        if (m_layoutSuspendCount == 0)
        {
          // resume layout
          ScreenUpdating = true;
          Log.ClientLog.Debug("Layout was resumed");
        }
      }
    }

    public bool IsLayoutSuspended
    {
      get
      {
        // Derived from the ScreenUpdating flag, not from the suspension counter.
        return !ScreenUpdating;
      }
    }

    public abstract void Open(String filePath);

    public abstract void MarkNormalTemplateSaved();

    public abstract void ChangeDocument();

    protected void WordApplication_DocumentChange()
    {
      // Forwards to the abstract ChangeDocument, so each subclass decides how to react.
      ChangeDocument();
    }

    #endregion
    #region IHostExtender Members

    public abstract Version GetApplicationVersion();

    #endregion

    #region IHostExtender Members


    public object ProgressDialog
    {
      get
      {
        return m_progressDialog;
      }
      set
      {
        m_progressDialog = value;
      }
    }

    #endregion

    #region IHostExtender Members

    public abstract void ActivateRibbonTab();

    #endregion

    #region IHostExtender Members


    public abstract string GetDefaultExtension();

    #endregion
  }

  #endregion
}
