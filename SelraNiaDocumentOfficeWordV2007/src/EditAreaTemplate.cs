using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Common.Logging;

namespace SelraNia.Document.Office.Word.V2007
{
	/// <summary>
	/// DTO that encapsulates the information about an Edit Area Template.
	/// </summary>
	public class EditAreaTemplate : IEditAreaTemplate
	{
		private string _caption;
		private string _path;
		private string _language;
		private bool _isHeaderTemplate;

		#region IEditAreaTemplate Members

		/// <summary>
		/// Gets or sets the caption of the edit area.
		/// </summary>
		public string Caption
		{
			get { return _caption; }
			set { _caption = value; }
		}

		/// <summary>
		/// Gets or sets the path of the wml file that contains the template area.
		/// </summary>
		public string Path
		{
			get { return _path; }
			set { _path = value; }
		}

		/// <summary>
		/// Gets or sets the language of the template.
		/// </summary>
		public string Language
		{
			get { return _language; }
			set { _language = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the template is a header template.
		/// </summary>
		public bool IsHeaderTemplate
		{
			get { return _isHeaderTemplate; }
			set { _isHeaderTemplate = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="EditAreaTemplate"/> class.
		/// </summary>
		/// <param name="caption">The caption.</param>
		/// <param name="path">The path.</param>
		/// <param name="language">The language.</param>
		/// <param name="isHeaderTemplate">if set to <c>true</c> [is header template].</param>
		public EditAreaTemplate(string caption, string path, string language, bool isHeaderTemplate)
		{
			_caption = caption;
			_path = path;
			_language = language;
			_isHeaderTemplate = isHeaderTemplate;
		}
		#endregion

	}
}
