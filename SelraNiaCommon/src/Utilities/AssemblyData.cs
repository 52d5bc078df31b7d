/*
 * Reads the company and product attributes of the assembly that contains this class and exposes
 * them through one shared instance. The static field is initialized on first use of the type, so
 * the private constructor reads the attributes once, and the values stay fixed afterwards.
 * GetExecutingAssembly returns this library's assembly, not the caller's, so the values describe
 * the assembly this class is compiled into.
 */
using System.Reflection;

namespace SelraNia.Common.Utilities {
	public class AssemblyData {
		private AssemblyData() {
			// An attribute is used only when exactly one is present; with none or several, the
			// field stays null and the property returns null. The product lookup below follows the
			// same rule.
			var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof (AssemblyCompanyAttribute), false);
			if (attributes.Length == 1) {
				var attribute = (AssemblyCompanyAttribute)attributes[0];
				this.company = attribute.Company;
			}

            attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            if (attributes.Length == 1) {
                var attribute = (AssemblyProductAttribute)attributes[0];
                this.product = attribute.Product;
            }
		}

		#region fields
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly string company;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly string product;
		#endregion

		#region singleton instance
		/// <summary>
		/// Singleton instance of the <b>AssemblyData</b> class.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static readonly AssemblyData instance = new AssemblyData();

		/// <summary>
		/// Gets the singleton instance of the AssemblyData class.
		/// </summary>
		public static AssemblyData Instance {
			[System.Diagnostics.DebuggerNonUserCode]
			get { return instance; }
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets the name of the comapanyrepresenting the assembly.
		/// </summary>
		public string Company {
			[System.Diagnostics.DebuggerNonUserCode]
			get { return company; }
		}

        /// <summary>
        /// Gets the name of the product representing the assembly.
        /// </summary>
        public string Product
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return product; }
        }
		#endregion
	}
}
