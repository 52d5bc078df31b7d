/*
 * Declares what the add-in needs from its host application: a document-change event, UI, command
 * bar and window state, creating or fetching document extenders, loading templates from a folder,
 * and suspending layout. Layout suspension works either by calling SuspendLayout and ResumeLayout
 * by hand or through the disposable that SuspendedLayout returns.
 */
using System;
using System.Collections.Generic;
using SelraNia.Document.Common.Interfaces.Host;
using System.Reflection;
using Microsoft.Office.Core;
using SelraNia.Document.Common.Enums;
using SelraNia.Document.Common.EventArgs;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Document.Common.Interfaces.Host
{
  /// <summary>
  /// Host application contract: UI, document extenders, templates and counted layout suspension.
  /// </summary>
  public interface IHostExtender
  {
    event System.EventHandler<DocumentEventArgs> DocumentChange;

    IUIExtension UIExtension { get; }
    ICommandBar CommandBar { get; }
    IBuiltInControlManager BuiltInControlManager { get; }
    object ApplicationCommandBars { get; }
    IReflect ReflectionInvoker { get; }
    Language InterfaceLanguage { get; }

    int WindowHeight { get; }
    int WindowWidth { get; }

    /// <summary>
    /// Has no setter, so the suspension state changes only through the layout methods below.
    /// </summary>
    bool IsLayoutSuspended { get; }

    bool PrintHiddenText { get; set; }

    object ProgressDialog { get; set; }

    SelraNia.Office.Common.WordCapabilities WordCapabilities { get; }

    void CreateUIExtensionObjects(String commandBarLabel);
    Dictionary<String, String> GetArguments();
    IDocumentExtender CreateDocumentExtender();
    /// <summary>
    /// This overload builds the extender from the template at templatePath.
    /// </summary>
    IDocumentExtender CreateDocumentExtender(String templatePath);
    IDocumentExtender GetDocumentExtenderOfCurrentDocument();
    void PrepareForSelraNia();
    void ReleaseSelraNiaResources();
    /// <summary>
    /// Every SuspendLayout needs a matching ResumeLayout; SuspendedLayout pairs them for you.
    /// </summary>
    void SuspendLayout();
    void ResumeLayout();
    /// <summary>
    /// Disposing the returned object ends the suspension, so don't also call ResumeLayout for it.
    /// </summary>
    IDisposable SuspendedLayout();
    /// <summary>
    /// The flag tells whether directoryPath holds header templates.
    /// </summary>
    List<IEditAreaTemplate> GetTemplates(String directoryPath, bool isHeaderTEmplateFolder);
    String GetDefaultExtension();
    void Open(String filePath);
    void MarkNormalTemplateSaved();
    void ChangeDocument();
    Version GetApplicationVersion();

    void ActivateRibbonTab();
  }
}
