using System;
using System.Diagnostics.CodeAnalysis;

namespace SelraNia.Client.UI.Spelling
{
    public sealed class ExceptionHelper
    {
        /// <summary>
        /// Gets the name of argument that was passed to the current method.
        /// </summary>
        /// <param name="index">1 based index of argument that was passed to the current method. </param>        
        public static string GetArgumentName(int index)
        {
            // Falls back to "#index", e.g. "#2", when reflection fails or the method has no
            // parameters.
            string name = '#' + index.ToString();

            try
            {
                // Frame 0 after skipping one frame is the caller of this method, whose parameter
                // is named.
                System.Reflection.ParameterInfo[] pi =
                    new System.Diagnostics.StackTrace(1).GetFrame(0).GetMethod().GetParameters();

                // index is 1-based, so pi[index - 1]; an index past the parameter count throws and
                // keeps the fallback.
                if (pi.Length >= 1)
                    name = pi[index - 1].Name;
            }
            catch (Exception)
            {
                //skip all exceptions
            }

            return name;
        }
    }
}
