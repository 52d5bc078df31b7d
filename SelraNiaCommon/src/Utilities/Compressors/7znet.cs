using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using SelraNia.Common.Logging;


namespace SelraNia.Common.Utilities.Compressors
{
    #region SevenZipException Class

    /// <summary>
    /// Exception thrown when 7-Zip fails 
    /// </summary>
    public class SevenZipException : ApplicationException
    {
        #region Member variables

        /// <summary>
        /// Mapped from the 7za exit code, or Unknown when the code has no enum member.
        /// </summary>
        private readonly SevenZipError error;
        /// <summary>
        /// Holds the tool's full standard output for diagnosis.
        /// </summary>
        private readonly string details;

        #endregion

        #region Constructors & destructors

        /// <summary>
        /// Creates a new instance of SevenZipException class 
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="error">Error type</param>
        /// <param name="details">7-Zip output</param>
        public SevenZipException(string message, SevenZipError error, string details)
            : base(message)
        {
            this.error = error;
            this.details = details;
        }

        #endregion


        #region Public properties

        /// <summary>
        /// Gets the 7-Zip error type
        /// </summary>
        public SevenZipError Error
        {
            [DebuggerNonUserCode]
            get { return error; }
        }

        /// <summary>
        /// Gets the 7-Zip output
        /// </summary>
        public string Details
        {
            [DebuggerNonUserCode]
            get { return details; }
        }

        #endregion
    }

    #endregion


    #region SevenZip Class

    /// <summary>
    /// Helper class to run 7-Zip tool
    /// </summary>
    public class SevenZip
    {

        #region Constants

        /// <summary>
        /// Resolved through the working directory and PATH, since no folder is given.
        /// </summary>
        private const string toolPath = "7za.exe";    // command line tool file

        #endregion

        #region Commands

        /// <summary>
        /// Helper class for 7-Zip command names
        /// </summary>
        public class Commands
        {
            // Official command arguments explained:
            // http://www.7-zip.org/7z.html

            /// <summary>
            /// Add files to archive
            /// </summary>
            public const string Add = "a";

            /// <summary>
            /// Benchmark
            /// </summary>
            public const string Benchmark = "b";

            /// <summary>
            /// Delete files from archive
            /// </summary>
            public const string Delete = "d";

            /// <summary>
            /// Extract files (no paths)
            /// </summary>
            public const string Extract = "e";

            /// <summary>
            /// List contents of archive
            /// </summary>
            public const string List = "l";

            /// <summary>
            /// Test archive
            /// </summary>
            public const string Test = "t";

            /// <summary>
            /// Update files to archive
            /// </summary>
            public const string Update = "u";

            /// <summary>
            /// Extract files (full path) 
            /// </summary>
            public const string ExtractWithFullPath = "x";
        }

        #endregion

        #region Run

        /// <summary>
        /// Runs the 7-Zip tool with given parameters
        /// </summary>
        /// <param name="command">Command to run (add, extract, delete, etc.)</param>
        /// <param name="archive">Archive file to create/modify</param>
        /// <param name="file">File spec for files</param>
        /// <param name="force">Are existing archives/files ovewritten</param>
        public static void Run(string command, string archive, string file, bool force)
        {
            // Only command and archive are required; file may be null or empty and is then left
            // out of the command line.
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(command, "command");
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(archive, "archive");

            // compile command line parameters for 7-Zip
            string arguments = command;
            if (force)
            {
                // -y answers yes to every prompt; without it an overwrite prompt would wait for
                // input that never arrives on the redirected stream.
                arguments += " -y";   // force yes on all queries (overwrite existing archive)
            }

            // Double quotes are removed so a path cannot break out of its quoting; names that
            // really contain quotes are changed. Example: a "b".7z becomes "a b.7z".
            arguments += " \"" + archive.Replace("\"", "") + "\"";
            if (!String.IsNullOrEmpty(file))
            {
                arguments += " \"" + file.Replace("\"", "") + "\"";
            }

            int exitCode;
            ProcessStartInfo psi = new ProcessStartInfo(toolPath, arguments);
            string output = null;
            psi.UseShellExecute = false;                  // redirecting requires this to be false
            psi.RedirectStandardOutput = true;      // we need the output so we can parse any errors
            // The current directory stays the working directory, so relative archive and file
            // paths resolve as the caller gave them.
            psi.WorkingDirectory = Environment.CurrentDirectory;
            psi.WindowStyle = ProcessWindowStyle.Hidden;

            using (Process process = Process.Start(psi))
            {
                // Output is read to the end before waiting, so a full stdout pipe cannot deadlock
                // the child process.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                exitCode = process.ExitCode;
                process.Close();
            }

            // Any non-zero exit code throws, including the Warning level.
            if (exitCode != 0)   // if exitcode is 0 there was no error
            {
                GenerateError(exitCode, output);
            }
        }

        #endregion

        #region GenerateError

        private static void GenerateError(int exitCode, string details)
        {
            SevenZipError error = GetErrorFromExitCode(exitCode);
            string errorMessage = GetErrorMessage(error);
            SevenZipException ex = new SevenZipException(errorMessage, error, details);

            throw ex;
        }

        #endregion

        #region GetErrorFromExitCode

        private static SevenZipError GetErrorFromExitCode(int exitCode)
        {
            SevenZipError err;

            // Exit codes with no enum member are reported as Unknown rather than cast blindly.
            if (Enum.IsDefined(typeof(SevenZipError), exitCode))
            {
                err = (SevenZipError)exitCode;
            }
            else
            {
                err = SevenZipError.Unknown;
            }

            return err;
        }

        #endregion

        #region GetErrorMessage

        private static string GetErrorMessage(SevenZipError error)
        {
            string message;

            switch (error)
            {
                case SevenZipError.Warning:
                    message = "Warning (no fatal errors).";
                    break;
                case SevenZipError.Fatal:
                    message = "Fatal error.";
                    break;
                case SevenZipError.Syntax:
                    message = "Command line error.";
                    break;
                case SevenZipError.Memory:
                    message = "Not enough memory for operation.";
                    break;
                case SevenZipError.User:
                    message = "User stopped the process.";
                    break;
                default:
                    // Unknown and any unlisted value give a null exception message.
                    message = null;
                    break;
            }
            return message;
        }

        #endregion
    }

    #endregion

}
