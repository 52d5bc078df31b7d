#region using


using System;

#endregion using

namespace SelraNia.Client.UI.HtmlEditor
{
    /// <summary>
    /// Exception type for HTML editor failures; the three constructors pass their arguments
    /// straight to ApplicationException.
    /// </summary>
    public class  HtmlEditorException: ApplicationException
    {

		/// <summary>
		/// Default Construct
		/// </summary>
		public  HtmlEditorException() : base() 
		{
		}

		/// <summary>
		/// Construct from Message
		/// </summary>
		public  HtmlEditorException(string message) : base(message)
		{
		}



		/// <summary>
		/// Construct from Message and Inner Exception
		/// </summary>
		public  HtmlEditorException(string message, Exception inner) : base(message,inner)
		{
		}

    }
}
