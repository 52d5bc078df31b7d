/*
 * Holds one opened attachment's ids, path, file name and original modified time; ids start at -1.
 */
using System;

namespace SelraNia.Viewer.Logic
{
    public class OpenAttachment
    {
        public long DocID { get; set; } = -1;
        public long AttachID { get; set; } = -1;
        public string Path { get; set; } = "";
        public string FileName { get; set; } = "";
        public DateTime OriginalModifiedDate { get; set; } = DateTime.Now;

    }
}
