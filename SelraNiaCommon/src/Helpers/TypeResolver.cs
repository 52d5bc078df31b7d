/*
 * Replaces the value after '=' in the second or third comma-separated part of a type string
 * containing SelraNia, such as its Version; other strings return unchanged.
 */
using System;

namespace SelraNia.Common.Helpers
{
   public class TypeResolver
   {
      public static string GetNewTypeString(string typeString,
                                            string newVersion)

      {
         // Only type strings containing "SelraNia" are changed; a null typeString throws here.
         if (!typeString.Contains("SelraNia"))
         {
            return typeString;
         }
         string[] arr = typeString.Split(new char[] { ',' });
         int indexOfAssembly = 1;
         if (arr.Length < 3)
         {
            return typeString;
         }
         if (!arr[indexOfAssembly].Contains("="))
         {
            indexOfAssembly = 2;
         }
         string[] assemblyStr = arr[indexOfAssembly].Split(new char[] { '=' });
         string newAssemblyStr = assemblyStr[0] + "=" + newVersion;

         typeString = typeString.Replace(arr[indexOfAssembly], newAssemblyStr);
         return typeString;
      }
   }
}
