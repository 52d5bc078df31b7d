using System.Xml.Serialization;

namespace SelraNia.Client.UI.MessageBoxExLib
{
    public class MsgBoxResult
    {
        /// <summary>
        /// Attribute names are fixed so stored XML still loads if these fields are renamed.
        /// </summary>
        [XmlAttribute(AttributeName = "Name")]
        public string MsgBoxName;
        [XmlAttribute(AttributeName = "DialogResult")]
        public DialogResultEx MsgBoxDialogResult;
        // In order to Serialize to XML it is required to provide a Parameter-less ctor
        public MsgBoxResult() { }

        public MsgBoxResult(string msgBoxName, DialogResultEx result)
        {
            this.MsgBoxName = msgBoxName;
            this.MsgBoxDialogResult = result;
        }
    }
}
