using System;
using System.Collections;
using System.Data;

namespace SelraNia.Common.Logging
{
	/// <summary>
	/// Helper methods for exception handling.
	/// </summary>
	public sealed class ExceptionHelper
	{
		/// <summary>
		/// Throws an exception if the specified value is <c>null</c>.
		/// </summary>
		/// <param name="value">A value of any type.</param>
		/// <param name="name">The name of the parameter that is being checked for <c>null</c>.</param>
		/// <exception cref="System.ArgumentException">Thrown when a <c>null</c> argument was detected.</exception>
		public static void ThrowIfArgumentNull(object value, string name)
		{
			if (value == null)
				throw new ArgumentException("Argument can't be null.", name);
		}

		/// <summary>
		/// Throws an exception if the specified value is an empty string.
		/// </summary>
		/// <param name="value">A string value.</param>
		/// <param name="name">The name of the parameter that is being checked for an empty string.</param>
		/// <exception cref="System.ArgumentException">Thrown when an empty argument was detected.</exception>
		public static void ThrowIfArgumentEmpty(string value, string name)
		{
			// A null value throws NullReferenceException here instead of ArgumentException. Use
			// ThrowIfArgumentNullOrEmpty to check for null first.
			if (value.Length == 0)
				throw new ArgumentException("Argument can't be empty.", name);
		}

		/// <summary>
		/// Throws an exception if the specified dataset has no tables or its first table has no rows.
		/// </summary>
		/// <param name="value">A <c>DataSet</c> object.</param>
		/// <param name="name">The name of the parameter that is being checked for an empty <c>DataSet</c>.</param>
		/// <exception cref="System.ArgumentException">Thrown when an empty argument was detected.</exception>
		public static void ThrowIfArgumentEmpty(DataSet value, string name)
		{
			// A DataSet with no tables fails the first check, so Tables[0] is never reached for an
			// empty set.
			ThrowIfArgumentEmpty(value.Tables, name);
			ThrowIfArgumentEmpty(value.Tables[0].Rows, name);
		}

		/// <summary>
		/// Throws an exception if the specified value is <c>null</c> or an empty string.
		/// </summary>
		/// <param name="value">A string value.</param>
		/// <param name="name">The name of the parameter that is being checked for <c>null</c> or an empty string.</param>
		/// <exception cref="System.ArgumentException">Thrown when a <c>null</c> or empty argument was detected.</exception>
		public static void ThrowIfArgumentNullOrEmpty(string value, string name)
		{
			ThrowIfArgumentNull(value, name);
			ThrowIfArgumentEmpty(value, name);
		}

		/// <summary>
		/// Throws an exception if the specified value is <c>null</c> or an empty dataset.
		/// </summary>
		/// <param name="value">A <c>DataSet</c> object.</param>
		/// <param name="name">The name of the parameter that is being checked for <c>null</c> or an empty <c>DataSet</c>.</param>
		/// <exception cref="System.ArgumentException">Thrown when a <c>null</c> or empty argument was detected.</exception>
		public static void ThrowIfArgumentNullOrEmpty(DataSet value, string name)
		{
			ThrowIfArgumentNull(value, name);
			ThrowIfArgumentEmpty(value, name);
		}

		/// <summary>
		/// Throws an exception if the specified value is 0.
		/// </summary>
		/// <param name="value">A numnber.</param>
		/// <param name="name">The name of the parameter that is being checked for 0 value.</param>
		/// <exception cref="System.ArgumentException">Thrown when a zero argument was detected.</exception>
		public static void ThrowIfArgumentZero(double value, string name)
		{
			// This is an exact comparison, so tiny non-zero doubles such as 1e-300 pass. NaN
			// passes every numeric check here.
			if (value == 0) 
				throw new ArgumentException("Argument can't be zero.", name);
		}

		/// <summary>
		/// Throws an exception if the specified value is a negative number.
		/// </summary>
		/// <param name="value">A numnber.</param>
		/// <param name="name">The name of the parameter that is being checked for negative value.</param>
		/// <exception cref="System.ArgumentException">Thrown when a negative argument was detected.</exception>
		public static void ThrowIfArgumentNegative(double value, string name)
		{
			if (value < 0)
				throw new ArgumentException("Argument can't be negative.", name);
		}

		/// <summary>
		/// Throws an exception if the specified value is 0 or a negative number.
		/// </summary>
		/// <param name="value">A numnber.</param>
		/// <param name="name">The name of the parameter that is being checked for 0 or negative value.</param>
		/// <exception cref="System.ArgumentException">Thrown when a zero or negative argument was detected.</exception>
		public static void ThrowIfArgumentZeroOrNegative(double value, string name)
		{
			// The zero check runs first, so a zero value reports "can't be zero" and not "can't be
			// negative".
			ThrowIfArgumentZero(value, name);
			ThrowIfArgumentNegative(value, name);
		}

		/// <summary>
		/// Throws an exception if the specified value is a positive number.
		/// </summary>
		/// <param name="value">A numnber.</param>
		/// <param name="name">The name of the parameter that is being checked for a positive value.</param>
		/// <exception cref="System.ArgumentException">Thrown when a positive argument was detected.</exception>
		public static void ThrowIfArgumentPositive(double value, string name)
		{
			if (value > 0) 
				throw new ArgumentException("Argument can't be posistive.", name);
		}

		/// <summary>
		/// Throws an exception if the specified value is 0 or a positive number.
		/// </summary>
		/// <param name="value">A numnber.</param>
		/// <param name="name">The name of the parameter that is being checked for a 0 or a positive value.</param>
		/// <exception cref="System.ArgumentException">Thrown when a zero or positive argument was detected.</exception>
		public static void ThrowIfArgumentZeroOrPositive(double value, string name)
		{
			ThrowIfArgumentZero(value, name);
			ThrowIfArgumentPositive(value, name);
		}

		/// <summary>
		/// Throws an exception if the specified value has no elements.
		/// </summary>
		/// <param name="value">An object implementing <c>IEnumerable</c> interface.</param>
		/// <param name="name">The name of the parameter that is being checked for elements.</param>
		/// <exception cref="System.ArgumentException">Thrown when an empty argument was detected.</exception>
		public static void ThrowIfArgumentEmpty(IEnumerable value, string name)
		{
			// Takes a fresh enumerator only to peek at the first element; the caller's own
			// enumeration is not touched.
			IEnumerator enumerator = value.GetEnumerator();
			bool hasItems = enumerator.MoveNext();
			if (!hasItems)
				throw new ArgumentException("Argument can't be empty.", name);
		}

		/// <summary>
		/// Throws an exception if the specified value is <c>null</c> or has no elements.
		/// </summary>
		/// <param name="value">An object implementing <c>IEnumerable</c> interface.</param>
		/// <param name="name">The name of the parameter that is being checked for <c>null</c> or no elements.</param>
		/// <exception cref="System.ArgumentException">Thrown when a <c>null</c> or empty argument was detected.</exception>
		public static void ThrowIfArgumentNullOrEmpty(IEnumerable value, string name)
		{
			ThrowIfArgumentNull(value, name);
			ThrowIfArgumentEmpty(value, name);
		}

	}
}
