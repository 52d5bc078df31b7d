/*
 * Describes a password policy as a symbol flag set plus a length range that subclasses fill in
 * from their constructors. Generate builds a password by drawing each character at random from the
 * set that GetSymbols concatenates, using a cryptographic random source. GetPattern turns the same
 * set into a regular-expression character class. SystemPassword is a singleton policy using
 * PasswordSymbol.All with lengths 6 to 8.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace SelraNia.Common.Utilities {
	/// <summary>
	/// Represents a specialized password that has a defined set of symbols, min and max length.
	/// </summary>
	public abstract class PasswordBase {
		#region constructors
		/// <summary>
		/// Creates a new instance of the <see cref="PasswordBase"/> class.
		/// </summary>
		protected PasswordBase() {
		}
		#endregion

		#region symbols
		/// <summary>
		/// Lower case symbols.
		/// </summary>
		public const string LowerSymbols = "abcdefghijklmnopqrstuvwxyz";

		/// <summary>
		/// Upper case symbols.
		/// </summary>
		public const string UpperSymbols = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		/// <summary>
		/// Digit symbols.
		/// </summary>
		public const string DigitSymbols = "0123456789";

		/// <summary>
		/// Special symbols.
		/// </summary>
		public const string SpecialSymbols = "~!@#$%^&*";
		#endregion

		#region fields
		/// <summary>
		/// Password symbol set.
		/// </summary>
		protected PasswordSymbol symbol;

		/// <summary>
		/// Password minimal length.
		/// </summary>
		protected int minLength;

		/// <summary>
		/// Password maximal length.
		/// </summary>
		protected int maxLength;
		#endregion

		#region properties
		/// <summary>
		/// Gets the password symbols.
		/// </summary>
		///<value>The value can be combination of available symbols.</value>
		public PasswordSymbol Symbol {
		    [DebuggerNonUserCode]
		    get { return symbol; }
		}

	    /// <summary>
		/// Gets the password minimal length.
		/// </summary>
		public int MinLength {
		    [DebuggerNonUserCode]
		    get { return minLength; }
		}

	    /// <summary>
		/// Gets the password maximal length.
		/// </summary>
		public int MaxLength {
		    [DebuggerNonUserCode]
		    get { return maxLength; }
		}

	    #endregion

		#region password generation
		/// <summary>
		/// Stochasticaly generates a new password with length equals <see cref="MinLength"/> property.
		/// </summary>
		public string Generate() {
			return Generate(minLength);
		}

		/// <summary>
		/// Stochasticaly generates a new password with specified length.
		/// </summary>
		/// <param name="length">Specified length.</param>
		public string Generate(int length) {
			// Both bounds are inclusive; with the range 6 to 8, Generate(5) and Generate(9) throw,
			// while 6, 7 and 8 are accepted.
			if (length < minLength || length > maxLength) {
				throw new ArgumentException(string.Format("Argument should be between {0} and {1}.", minLength, maxLength), "length");
			}
			// If no flag is set, symbols is empty and the modulo below throws
			// DivideByZeroException.
			string symbols = GetSymbols();
			var sb = new StringBuilder();
			using (var random = new RNGCryptoServiceProvider()) {
				// One four-byte buffer is refilled for every character.
				var buffer = new byte[4];
				for (int i = 0; i < length; i++) {
					random.GetBytes(buffer);
					// The four random bytes are read as an unsigned 32-bit value and reduced
					// modulo the set size; for example, 1000 with a 71-symbol set gives 1000 % 71
					// = 6, the seventh symbol.
					int idx = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)symbols.Length);
					sb.Append(symbols[idx]);
				}
			}
			return sb.ToString();
		}
		#endregion

		#region symbols utilities
		/// <summary>
		/// Concatenates set of symbols for the password.
		/// </summary>
		public string GetSymbols() {
			// Each flag is tested on its own, so any combination works, and the groups always
			// appear in the order lower, upper, digit, special.
			string s = string.Empty;
			if ((symbol & PasswordSymbol.Lower) != 0) {
				s += LowerSymbols;
			}
			if ((symbol & PasswordSymbol.Uppper) != 0) {
				s += UpperSymbols;
			}
			if ((symbol & PasswordSymbol.Digit) != 0) {
				s += DigitSymbols;
			}
			if ((symbol & PasswordSymbol.Special) != 0) {
				s += SpecialSymbols;
			}
			return s;
		}

		/// <summary>
		/// Genereates a regexp pattern for the password.
		/// </summary>
		public string GetPattern() {
			string src = GetSymbols();
			// Regex.Escape escapes regex metacharacters in the special set, such as $, ^ and *.
			// The pattern carries no anchors or length bounds, and the trailing * also accepts an
			// empty run.
			string pattern = @"[" + Regex.Escape(src) + @"]*";
			return pattern;
		}
		#endregion
	}

	/// <summary>
	/// Provides functionality to generate passwords and validate their compliance to
	/// teh system password requirments.
	/// </summary>
	public class SystemPassword : PasswordBase {
		/// <summary>
		/// Gets the singleton instance of the <b>SystemPassword</b> object.
		/// </summary>
		public static SystemPassword Instance {
		    [DebuggerNonUserCode]
		    get { return instance; }
		}
		/// <summary>
		/// Created once, when the type is first used.
		/// </summary>
		private static readonly SystemPassword instance = new SystemPassword();

		/// <summary>
		/// The constructor is private, so these values can only be set here and callers must use
		/// Instance.
		/// </summary>
		private SystemPassword() {
			symbol = PasswordSymbol.All;
			minLength = 6;
			maxLength = 8;
		}
	}
}
