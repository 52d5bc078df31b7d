using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using SelraNia.Client.View.Document;

using SelraNia.Document.Common.Interfaces;
using SelraNia.Document.Logic.AnalyzeRepairCommands;

namespace SelraNia.Document.Logic.Helpers
{
    /// <summary>
    /// Helper class for Analyze and Repair
	/// Analyze and Repair verifies that the document is not corrupt, and 
	/// also checks for other states that may require correction.
    /// </summary>
    public static class AnalyzeAndRepairHelper
    {
        /// <summary>
        /// Runs the Analyze - Repair functionality.
        /// 
        /// If the Analyze functionality shows that the document is corrupt, the appropriate
        /// repair command is triggered where necessary.
		/// 
		/// Otherwise the Analyze and Repair will check for other states that may require 
		/// correction.
        /// </summary>
        /// <param name="document"></param>
        public static void AnalyzeAndRepair(DocumentLogic document)
        {
            // The command list comes from the extender, and the unknown-document check is always
            // appended last, so dialog rows and command indexes line up only while this list is
            // not reordered after the dialog is built.
            List<IAnalyzeRepairCommand> commands = GetCommandList(document);
            
            AnalyzeAndRepairDialog dialog = CreateDialog(commands);
            // Show is modeless, so this method returns while the dialog stays open; the repair
            // step later runs from the Repair button handler below.
            dialog.Show();

            RunAnalyzeOperations(commands, dialog);

            // Any command whose status is not AnalyzedOK, for example one that reported
            // AnalyzedFail, skips the early return and offers a repair.
            if (HasAnalyzeSucceeded(commands))
            {
                dialog.SetAnalyzeFinishedWithSuccess();
                return;
            }
            
            dialog.SetAnalyzeFinishedWithFailure();
            // The handler captures the command list and document, so a repair acts on the analyze
            // results as they stood; clicking Repair twice runs the repair pass again over
            // commands still marked AnalyzedFail.
            dialog.RepairClick += 
                (sender, e) =>
                    {
                        RunRepairOperations(commands, dialog);
                        if (HasRepairSucceeded(commands))
                        {
                            dialog.SetRepairFinishedWithSuccess();
                            // The document is reloaded only when no command reports RepairFail,
                            // so a partial repair leaves the open document as it is.
                            document.ReloadDocument();
                        }
                        else
                        {
                            dialog.SetRepairFinishedWithFailure();
                        }
                    };
        }

        /// <summary>
        /// Executes the commands of the list that have the flag NeedsRepair set to true.
        /// </summary>
        /// <param name="commands">
        /// The commands.
        /// </param>
        /// <param name="dialog">
        /// The dialog.
        /// </param>
        private static void RunRepairOperations(List<IAnalyzeRepairCommand> commands, AnalyzeAndRepairDialog dialog)
        {
            // The index has to advance for every command, skipped ones included, because dialog
            // rows are numbered by position in the full list.
            Int32 commandIndex = 0;
            foreach (IAnalyzeRepairCommand analyzeRepairCommand in commands)
            {
                // Only commands that analyze marked as AnalyzedFail are repaired; the others keep
                // their rows as the analyze pass left them.
                if (analyzeRepairCommand.Status == AnalyzeAndRepairStatus.AnalyzedFail)
                {
                    dialog.SetOperationAsRunning(commandIndex);

                    if (analyzeRepairCommand.Repair())
                    {
                        dialog.SetOperationAsSuccessful(commandIndex);
                    }
                    else
                    {
                        dialog.SetOperationAsFailed(commandIndex);
                    }
                }

                commandIndex++;
            }
        }


        /// <summary>
        /// Returns true if all commands of the analyze and repair commandlist have the AnalyzeSucceeded status. 
        /// </summary>
        /// <param name="commands">
        /// The commands.
        /// </param>
        /// <returns>
        /// The inform about if the analyze was successfull <see cref="bool"/>.
        /// </returns>
        private static Boolean HasAnalyzeSucceeded(List<IAnalyzeRepairCommand> commands)
        {
            Boolean result = true;
            foreach (IAnalyzeRepairCommand analyzeRepairCommand in commands)
            {
                // Every command has to report exactly AnalyzedOK. An empty list counts as
                // success.
                result = 
                    analyzeRepairCommand.Status == AnalyzeAndRepairStatus.AnalyzedOK;

                if (!result)
                {
                    return false;
                }
            }

            return result;
        }


        /// <summary>
        /// Returns true if all commands of the analyze and repair commandlist have the RepairSucceeded status
        /// or didn't need repair. 
        /// </summary>
        /// <param name="commands">
        /// The commands.
        /// </param>
        /// <returns>
        /// The value that tells if all repairs succeeded <see cref="bool"/>.
        /// </returns>
        private static Boolean HasRepairSucceeded(List<IAnalyzeRepairCommand> commands)
        {
            Boolean result = true;
            foreach (IAnalyzeRepairCommand analyzeRepairCommand in commands)
            {
                // Any status except RepairFail passes, so commands that never needed repair do
                // not block success.
                result = analyzeRepairCommand.Status != AnalyzeAndRepairStatus.RepairFail;
                if (!result)
                {
                    return false;
                }
            }

            return result;
        }

        /// <summary>
        /// Executes all analyze commands in the analyze and repair commandlist.
        /// </summary>
        /// <param name="commands">
        /// The commands.
        /// </param>
        /// <param name="dialog">
        /// The dialog.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void RunAnalyzeOperations(List<IAnalyzeRepairCommand> commands, AnalyzeAndRepairDialog dialog)
        {
            Int32 commandIndex = 0;
            foreach (IAnalyzeRepairCommand analyzeRepairCommand in commands)
            {
                dialog.SetOperationAsRunning(commandIndex);
                // Each command runs even after an earlier one fails, so every row gets a final
                // state and every status is set before the success checks.
                if (analyzeRepairCommand.Analyze())
                {
                    dialog.SetOperationAsSuccessful(commandIndex);
                }
                else
                {
                    dialog.SetOperationAsFailed(commandIndex);
                }

                commandIndex++;
            }
        }

        /// <summary>
        /// Creates a new instance of the AnalyzeAndRepairDialog.
        /// </summary>
        /// <param name="commands">
        /// The list of commands.
        /// </param>
        /// <returns>
        /// A new instance of the AnalyzeAndRepairDialog.
        /// </returns>
        private static AnalyzeAndRepairDialog CreateDialog(List<IAnalyzeRepairCommand> commands)
        {
            Dictionary<Int32, String> operationNames = new Dictionary<int, string>();
            for (Int32 i = 0; i < commands.Count; i++)
            {
                // Keys are list positions 0..Count-1, the same indexes the analyze and repair
                // loops pass to the dialog.
                operationNames.Add(i, commands[i].Title);
            }

            AnalyzeAndRepairDialog retValue = new AnalyzeAndRepairDialog();
            retValue.Init(operationNames);

            return retValue;
        }

        /// <summary>
        /// Used to get a list of IAnalyzeRepairCommand to run.
        /// </summary>
        /// <param name="document">current document</param>
        /// <returns>A list of commands</returns>
        private static List<IAnalyzeRepairCommand> GetCommandList(DocumentLogic document)
        {
            var commandList = document.DocExtender.GetAnalyzeRepairCommands();
            // Add changes the list the extender returned, so a repeated call on a list the
            // extender keeps would append a second unknown-document command.
            commandList.Add(new UnknownCDocAnalyzeRepairCommand(document));
            return commandList;
        }
    }
}
