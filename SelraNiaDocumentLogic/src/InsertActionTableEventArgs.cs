/*
 * Event data naming the file for an insert-action-table event; the name is fixed at construction
 * and exposed read-only.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace SelraNia.Document.Logic
{
    [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
    public class InsertActionTableEventArgs : EventArgs
    {
        private string _filename = null;

        public InsertActionTableEventArgs(string filename)
        {
            // Rejects both null and empty names with ArgumentNullException, so Filename is never
            // null or empty.
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException("filename");
            }
            _filename = filename;
        }

        public string Filename
        {
            get { return _filename; }
        }
    }
}
