using System;
using System.Text;

namespace SelraNia.Client.UI.MessageBoxExLib
{
    public class MessageBoxExButton
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string m_helpText;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool m_isCancelButton;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string m_text;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DialogResultEx dialogResult;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool m_isDismissableButton;

        public string Text
        {
            get
            {
                return this.m_text;
            }
            set
            {
                this.m_text = value;
            }
        }

        public DialogResultEx Result
        {
            get
            {
                return this.dialogResult;
            }
            set
            {
                this.dialogResult = value;
            }
        }

        public string HelpText
        {
            get
            {
                return this.m_helpText;
            }
            set
            {
                this.m_helpText = value;
            }
        }

        public bool IsCancelButton
        {
            get
            {
                return this.m_isCancelButton;
            }
            set
            {
                this.m_isCancelButton = value;
            }
        }

        public bool IsDismissableButton
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.m_isDismissableButton;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.m_isDismissableButton = value;
            }
        }
    }

    [System.AttributeUsage(AttributeTargets.Field, AllowMultiple=true)]
    public class ButtonsAttribute : Attribute, System.IComparable
    {
        // Fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int index;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private MessageBoxExButtonType type;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DialogResultEx result;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isCancelButton = false;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isDismissibleButton;

        // Properties
        public int Index
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.index;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.index = value;
            }
        }

        public MessageBoxExButtonType Type
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.type;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.type = value;
            }
        }

        public DialogResultEx Result
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.result;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.result = value;
            }
        }

        public bool CancelButton
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.isCancelButton;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.isCancelButton = value;
            }
        }

        public bool IsDismissibleButton
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.isDismissibleButton;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.isDismissibleButton = value;
            }
        }

        // Methods
        public ButtonsAttribute(int index, MessageBoxExButtonType type, DialogResultEx result, bool isCancelButton, 
            bool isDismissibleButton)
        {
            this.index = index;
            this.type = type;
            this.result = result;
            this.isCancelButton = isCancelButton;
            this.isDismissibleButton = isDismissibleButton;
        }

        public int CompareTo(object obj)
        {
            ButtonsAttribute attribute = (ButtonsAttribute) obj;
            return this.index.CompareTo(attribute.index);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), 
        System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class StandardButtonsText
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal StandardButtonsText()
        {

        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("SelraNia.Client.UI.MessageBoxExLib.Resources.StandardButtonsText", typeof(StandardButtonsText).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static string Abort
        {
            get
            {
                return ResourceManager.GetString("Abort", resourceCulture);
            }
        }
        
        internal static string Cancel
        {
            get
            {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string DontShowThisDialogAgain
        {
            get
            {
                return ResourceManager.GetString("DontShowThisDialogAgain", resourceCulture);
            }
        }
        
        internal static string Ignore
        {
            get
            {
                return ResourceManager.GetString("Ignore", resourceCulture);
            }
        }
        
        internal static string No
        {
            get
            {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string Ok
        {
            get
            {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        internal static string Retry
        {
            get
            {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }
        
        internal static string Save
        {
            get
            {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        internal static string Send
        {
            get
            {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }
        
        internal static string SetMeAsOwner
        {
            get
            {
                return ResourceManager.GetString("SetMeAsOwner", resourceCulture);
            }
        }
        
        internal static string UseCurrentOwner
        {
            get
            {
                return ResourceManager.GetString("UseCurrentOwner", resourceCulture);
            }
        }
        
        internal static string Yes
        {
            get
            {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
