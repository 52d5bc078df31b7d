using System;
using System.Diagnostics;

namespace SelraNia.Client.View.Spelling
{
    /// <summary>
    /// Provides static methods for providing stack frame information
    /// to help the developer to use the exception info and parameters.
    /// </summary>
    public sealed class ExceptionHelper
    {
        /// <summary>
        /// Gets the name of the argument.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>the argument name</returns>
        public static string GetArgumentName(int index)
        {
            // Falls back to "#" plus the index, for example "#2", when the frame or parameter
            // cannot be read.
            string argumentName = "#" + index;
            try
            {
                // Skipping one frame yields the method that called GetArgumentName, so index is
                // the 1-based position of that method's parameter.
                StackFrame sf = new StackTrace(1).GetFrame(0);
                argumentName = sf.GetMethod().GetParameters()[index - 1].Name;
            }
            catch (Exception)
            {
                // Supress - use default argument name
            }

            return argumentName;
        }
    }
}
