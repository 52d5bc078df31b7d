/*
 * Path helpers: replacing characters that are invalid in file names, finding a file path that does
 * not collide with an existing file, and turning a relative path into a full path against a given
 * base. ResolvePath first strips leading tildes and slashes through StripLeadingTildAndSlash, then
 * decides from the remaining text whether the path is rooted.
 */
using System;
using System.IO;

namespace SelraNia.Common.Utilities {
	/// <summary>
	/// Supports path specific operations.
	/// </summary>
	public static class PathEx {
		/// <summary>
		/// Replaces invalid chars in the <b>fileName</b> with underscore.
		/// </summary>
		/// <param name="fileName">A file name to escape</param>
		/// <returns>Escaped or same file name without invalid filename chars.</returns>
		public static string EscapeFileName(string fileName) {
			// Null and empty input are returned unchanged.
			if (string.IsNullOrEmpty(fileName)) {
				return fileName;
			}
			// Each invalid character becomes an underscore; on Windows "a:b?.txt" becomes
			// "a_b_.txt".
			foreach (char ch in Path.GetInvalidFileNameChars()) {
				fileName = fileName.Replace(ch, '_');
			}
			return fileName;
		}

		/// <summary>
		/// Gets next available path combining <b>path</b> and <b>fileName</b>.
		/// </summary>
		/// <param name="path">A path to check.</param>
		/// <param name="fileName">A file name to include into path.</param>
		/// <returns>
		/// Returns a path, that doesn't point to an existing file in a file system.
		/// </returns>
		public static string GetNextAvailablePath(string path, string fileName) {
			if (path == null) {
				throw new ArgumentNullException("path");
			}
			if (fileName == null) {
				throw new ArgumentNullException("fileName");
			}
			string result = Path.Combine(path, fileName);
			int index = 0;
			// File.Exists only tests files, so an existing directory with the same name does not
			// trigger numbering. If "report.txt" exists, the loop tries "report (1).txt", then
			// "report (2).txt", and so on.
			while (File.Exists(result)) {
				index++;

				string f;
				// Without a dot the number is appended ("notes (1)"); otherwise it goes before the
				// last dot, so "a.tar.gz" becomes "a.tar (1).gz".
				if (fileName.IndexOf('.') == -1) {
					f = fileName + " (" + index + ")";
				} else {
					f = fileName.Insert(fileName.LastIndexOf('.'), " (" + index + ")");
				}
				result = Path.Combine(path, f);
			}
			return result;
		}

		/// <summary>
		/// Generates full path for the provided paths.
		/// By default Path.GetFullPath is using Application.StartupPath as it's base.
		/// For ASP apps in VS Development web server,
		/// base directory is usually C:\WINDOWS\system32\inetsrv
		/// or C:\Program Files\Common Files\Microsoft Shared\DevServer\8.0.
		/// If <b>path</b> paramter is already a rooted then the method returns
		/// it, otherwise <b>basePath</b> directory is used to build a full path.
		/// </summary>
		/// <param name="basePath">Base directtory to use if the <b>path</b> is a related path.</param>
		/// <param name="path">The path to resolve.</param>
		/// <returns>Returns a correct full path.</returns>
		public static string ResolvePath(string basePath, string path) {
			if (path == null) {
				throw new ArgumentNullException("path");
			}
			// Stripping happens before the rooted check, so "~/data/x" and "/data/x" both become
			// "data/x" and are treated as relative to basePath.
			path = StripLeadingTildAndSlash(path);
			if (Path.IsPathRooted(path)) {
				return path;
			}

			// basePath is only required once the path turns out to be relative.
			if (string.IsNullOrEmpty(basePath)) {
				throw new ArgumentNullException("basePath", "Argument 'basePath' must not be null when 'path' argument is a relative path.");
			}
			if (!Path.IsPathRooted(basePath)) {
				throw new ArgumentException(string.Format("Argument 'basePath' must be a rooted path. Actual value was '{0}'", basePath));
			}
			// Make sure that any relative references in the combined path are resolved.
			string fullbasePath = Path.Combine(basePath, path);
			// DirectoryInfo.FullName collapses ".." and "." segments without checking that
			// anything exists; "C:\app\bin" with "../data" gives "C:\app\data".
			var directoryInfo = new DirectoryInfo(fullbasePath);
			return directoryInfo.FullName;
		}

		private static string StripLeadingTildAndSlash(string path) {
			// Any mix of leading characters is removed, for example "~\/x" becomes "x". A path
			// made only of these characters becomes empty and then resolves to basePath itself.
			while (path.StartsWith("~") || path.StartsWith(@"\") || path.StartsWith("/")) {
				path = path.Substring(1);
			}
			return path;
		}
	}
}
