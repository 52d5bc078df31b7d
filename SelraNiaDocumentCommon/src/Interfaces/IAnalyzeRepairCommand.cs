/*
 * Analyze-and-repair step: each command has a title and a status, and Analyze and Repair return
 * success flags. NotRun is the default status.
 */
using System;

namespace SelraNia.Document.Common.Interfaces
{
  public enum AnalyzeAndRepairStatus
  {
    NotRun,
    AnalyzedOK,
    AnalyzedFail,
    RepairOK,
    RepairFail
  }

  public interface IAnalyzeRepairCommand
  {
    String Title { get; }
    AnalyzeAndRepairStatus Status { get; }

    Boolean Analyze();
    Boolean Repair();
  }
}
