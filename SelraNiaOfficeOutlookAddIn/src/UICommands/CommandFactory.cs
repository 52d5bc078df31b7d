/*
 * Maps a ribbon command type to a new command object bound to the given command manager and
 * explorer. The first overload builds the plain commands. The three creation commands also need a
 * type ID, type name and save flag, so they come from the second overload, which returns the
 * CreateCommand base type. Each call builds a new instance, so no command state is shared between
 * calls.
 */
using System;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using SelraNia.Common.Types;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class CommandFactory
    {
        /// <summary>
        /// Returns null for SelectItemType, SelectDocType and UseFilters, so callers must check the
        /// result before calling Execute. Any other value not listed here throws
        /// NotSupportedException, including the three creation types.
        /// </summary>
        public static Command CreateCommand(CmdType cmdType, CommandManager cm, OutlookExplorer exp)
        {
            Command cmd = null;
            switch (cmdType)
            {
                case CmdType.Refresh:
                    cmd = new RefreshCommand(cm, exp);
                    break;
                case CmdType.Delete:
                    cmd = new DeleteCommand(cm, exp);
                    break;
                case CmdType.Complete:
                    cmd = new CompleteCommand(cm, exp);
                    break;
                case CmdType.Archive:
                    cmd = new ArchiveCommand(cm, exp);
                    break;
                case CmdType.Decline:
                    cmd = new DeclineCommand(cm, exp);
                    break;
                case CmdType.Reopen:
                    cmd = new ReopenCommand(cm, exp);
                    break;
                case CmdType.Cancel:
                    cmd = new CancelCommand(cm, exp);
                    break;
                case CmdType.Freeze:
                    cmd = new FreezeCommand(cm, exp);
                    break;
                case CmdType.Forward:
                    cmd = new ForwardCommand(cm, exp);
                    break;
                case CmdType.Print:
                    cmd = new PrintCommand(cm, exp);
                    break;
                case CmdType.Duplicate:
                    cmd = new DuplicateCommand(cm, exp);
                    break;
                case CmdType.Label:
                    cmd = new LabelCommand(cm, exp);
                    break;
                case CmdType.Accept:
                    cmd = new AcceptCommand(cm, exp);
                    break;
                case CmdType.Respond:
                    cmd = new RespondCommand(cm, exp);
                    break;
                case CmdType.OpenReportWindow:
                    cmd = new OpenReportWindowCommand(cm, exp);
                    break;
                case CmdType.OpenSearchWindow:
                    cmd = new OpenSearchWindowCommand(cm, exp);
                    break;
                case CmdType.OpenMyViewsWindow:
                    cmd = new OpenMyViewsWindowCommand(cm, exp);
                    break;
                case CmdType.OpenTypeWindow:
                    cmd = new OpenTypeWindowCommand(cm, exp);
                    break;
                case CmdType.OpenSettingsWindow:
                    cmd = new OpenSettingsWindowCommand(cm, exp);
                    break;
                case CmdType.OpenRecurrentTasksWindow:
                    cmd = new OpenRecurrentTasksWindowCommand(cm, exp);
                    break;
                case CmdType.Help:
                    cmd = new HelpCommand(cm, exp);
                    break;
                case CmdType.About:
                    cmd = new AboutCommand(cm, exp);
                    break;
                case CmdType.ServerSync:
                    cmd = new ServerSyncCommand(cm, exp);
                    break;
                case CmdType.RefreshSchedules:
                    cmd = new RefreshSchedulesCommand(cm, exp);
                    break;
                case CmdType.LaunchDebugger:
                    cmd = new LaunchDebuggerCommand(cm, exp);
                    break;
                case CmdType.DebugMailItem:
                    cmd = new DebugMailItemCommand(cm, exp);
                    break;
                // These three types have no command object, so they leave the switch with cmd
                // still null.
                case CmdType.SelectItemType:
                case CmdType.SelectDocType:
                case CmdType.UseFilters:
                    break;
                default:
                    // For example, CmdType.CreateNewItem reaches this default and throws, because
                    // only the overload below handles it.
                    throw new NotSupportedException(String.Format("CmdType '{0}' is not supported.", cmdType));
            }
            return cmd;
        }

        /// <summary>
        /// Overload for the creation commands: the type ID, type name and save flag go unchanged to
        /// the chosen subclass's constructor. Every other type throws, Refresh included, so plain
        /// commands must use the first overload.
        /// </summary>
        public static CreateCommand CreateCommand(CmdType cmdType, CommandManager cm, OutlookExplorer exp, long typeId, string typeName,
            bool saveSelectedType)
        {
            // No null initializer is needed, because every path through the switch either assigns
            // cmd or throws.
            CreateCommand cmd;
            switch (cmdType)
            {
                case CmdType.CreateNewItem:
                    cmd = new CreateNewItemCommand(cm, exp, typeId, typeName, saveSelectedType);
                    break;
                case CmdType.CreateNewDoc:
                    cmd = new CreateNewDocCommand(cm, exp, typeId, typeName, saveSelectedType);
                    break;
                case CmdType.CreateNewDecision:
                    cmd = new CreateNewDecisionCommand(cm, exp, typeId, typeName, saveSelectedType);
                    break;
                default:
                    throw new NotSupportedException(String.Format("CmdType '{0}' is not supported.", cmdType));
            }
            return cmd;
        }
    }
}
