/*
 * Writes and removes per-user registry entries under HKEY_CURRENT_USER that let COM load a managed
 * add-in class and let Outlook, Word and Excel find their add-ins. COM registration first reflects
 * over an assembly in GetManagedComDetails to find the class, then RegisterCom writes a ProgID key
 * and a CLSID tree, and UnRegisterCom deletes that CLSID tree again. Office add-in entries go
 * through RegisterAddIn and UnregisterAddIn, which write or delete one ProgID subkey under an
 * application's Addins key. The public per-application wrappers rethrow any failure with a message
 * naming the add-in and the original exception as inner exception. Word has two entries, and the
 * starter is always handled before the main add-in.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Helpers
{
   /// <summary>
   /// Allows both COM and Office add-in registration from within SelraNia (mostly applicable to Setup... processes).
   /// COM registration methods were copied/moved from MachineSettings tool.
   /// </summary>
   public class RegistrationHelper
   {
      #region COM registration
      // The following stuff is based on samples from the Microsoft Office Developer Forum
      // The bottom two methods are pretty trivial now (just calls to methods in RegistrationServices)

      private const string allClassKeyPath = @"Software\Classes";
      private const string allClassIdKeyName = "CLSID";
      /// <summary>
      /// Same location as allClassKeyPath plus allClassIdKeyName; RegisterCom combines it with the
      /// braced class ID to reach the per-class key.
      /// </summary>
      private const string allClassIdKeyPath = @"Software\Classes\CLSID";
      private const string implementedCategoriesKeyName = "Implemented Categories";
      private const string inprocServer32KeyName = "InprocServer32";
      /// <summary>
      /// Default value of InprocServer32: COM loads this runtime DLL, which then uses the Assembly,
      /// Class, CodeBase and RuntimeVersion values written beside it to load the managed class.
      /// </summary>
      private const string inprocServer32Value = "mscoree.dll";
      private const string assemblyKeyName = "Assembly";
      private const string classKeyName = "Class";
      private const string codeBaseKeyName = "CodeBase";
      private const string runtimeVersionKeyName = "RuntimeVersion";
      private const string threadingModelKeyName = "ThreadingModel";
      private const string progIdKeyName = "ProgId";

      public const string OutlookComClassId = "4D0B2260-AD3D-4EC4-B2AC-5563B2837D34";
      /// <summary>
      /// Name of the subkey that RegisterOutlookAddIn and UnregisterOutlookAddIn create or delete
      /// under OutlookAddInsKeyPath.
      /// </summary>
      public const string OutlookComProgId = "SelraNia.OutlookAddIn.Connect";

      public const string OutlookAddInsKeyPath = @"Software\Microsoft\Office\Outlook\Addins";
      public const string OutlookAddInFriendlyName = "SelraNia Outlook Add-In";

      public const string WordComClassId = "19CDBFFA-FD81-4827-A97F-D5099E2B2CB7";
      public const string WordComProgId = "SelraNia.WordAddin.Connect";

      /// <summary>
      /// The starter shares WordAddInsKeyPath with the main Word add-in, each under its own ProgID
      /// subkey.
      /// </summary>
      public const string WordStarterComProgId = "SelraNiaWordStarterAddin.Connect";

      public const string WordAddInsKeyPath = @"Software\Microsoft\Office\Word\Addins";
      public const string WordAddInFriendlyName = "SelraNia Word Add-In";
      public const string WordAddInStarterFriendlyName = "SelraNia Word Starter Add-In";


      public const string ExcelComClassId = "32883BAD-012A-4B48-A972-3F918C2D54CD";
      public const string ExcelComProgId = "SelraNia.Office.Excel";

      public const string ExcelAddInsKeyPath = @"Software\Microsoft\Office\Excel\Addins";
      public const string ExcelAddInFriendlyName = "SelraNia Office Excel";


      private const string friendlyNameKeyName = "FriendlyName";
      private const string loadBehaviorKeyName = "LoadBehavior";
      /// <summary>
      /// Values written as the LoadBehavior DWORD: 0 leaves the add-in unloaded, 3 has the Office
      /// application load it at startup.
      /// </summary>
      private const int loadBehavior_DoNotLoad = 0;
      private const int loadBehavior_LoadAtStartup = 3;

      #endregion

      #region Word 2003 patch

      /// <summary>
      /// Each patch constant is a full path below HKEY_CURRENT_USER; RegisterWord2003Patch writes
      /// this parent key first, then the three subkeys.
      /// </summary>
      private const string Word2003PatchKey = @"SOFTWARE\Classes\Interface\{000C0601-0000-0000-C000-000000000046}";
      private const string Word2003PatchSubKey1 = @"SOFTWARE\Classes\Interface\{000C0601-0000-0000-C000-000000000046}\ProxyStubClsid";
      private const string Word2003PatchSubKey2 = @"SOFTWARE\Classes\Interface\{000C0601-0000-0000-C000-000000000046}\ProxyStubClsid32";
      private const string Word2003PatchSubKey3 = @"SOFTWARE\Classes\Interface\{000C0601-0000-0000-C000-000000000046}\TypeLib";

      private const string Word2003PatchKeyValue = @"IDummyOleComponentManager";

      private const string Word2003PatchSubKey1Value = @"{00020424-0000-0000-C000-000000000046}";
      private const string Word2003PatchSubKey2Value = @"{00020424-0000-0000-C000-000000000046}";

      private const string Word2003PatchSubKey3Value1 = @"{C04E4E5E-89E6-43C0-92BD-D3F2C7FBA5C4}";
      private const string Word2003PatchSubKey3Value2Name = @"Version";
      private const string Word2003PatchSubKey3Value2 = @"1.0";

      #endregion

      #region Public methods

      /// <summary>
      /// Loads the assembly by display name with Assembly.Load, so it must be resolvable from the
      /// caller's load context; a null or empty name is rejected before loading.
      /// </summary>
      public static void RegisterCom(string assembly)
      {
         ExceptionHelper.ThrowIfArgumentNullOrEmpty(assembly,
                                                    "assembly");
         RegisterCom(Assembly.Load(assembly));
      }

      public static void RegisterCom(Assembly assembly)
      {
         ExceptionHelper.ThrowIfArgumentNull(assembly,
                                             "assembly");
         // Reflection runs before any registry write, so an assembly without a matching class
         // throws ArgumentException and leaves the registry untouched.
         ManagedComDetails details =
            GetManagedComDetails(assembly);

         // For a ProgID such as SelraNia.OutlookAddIn.Connect this is
         // Software\Classes\SelraNia.OutlookAddIn.Connect; its default value is the ProgID and its
         // CLSID subkey holds the braced class ID, mapping the name to the class.
         string classPath =
             Path.Combine(allClassKeyPath, details.ProgId);
         Microsoft.Win32.RegistryKey progIDClassKey =
            OpenOrCreateSubkey(Registry.CurrentUser, classPath);
         progIDClassKey.SetValue(string.Empty, details.ProgId,
                                 RegistryValueKind.String);

         RegistryKey buildIDClassIDKey =
            OpenOrCreateSubkey(progIDClassKey, allClassIdKeyName);
         buildIDClassIDKey.SetValue(string.Empty, details.ClassId,
                                    RegistryValueKind.String);

         // Child handle is closed before its parent.
         buildIDClassIDKey.Close();

         progIDClassKey.Close();

         // Create '[base]\[clsid]' subkey:
         string classIdPath =
             Path.Combine(allClassIdKeyPath, details.ClassId);
         // Second tree, keyed by class ID: its default value is the ProgID, and Implemented
         // Categories, InprocServer32 and ProgId subkeys are added under it.
         RegistryKey classIDKey =
            OpenOrCreateSubkey(Registry.CurrentUser, classIdPath);
         classIDKey.SetValue(string.Empty, details.ProgId,
                             RegistryValueKind.String);

         // Create 'Implemented Categories\[cateogry]' subkey:
         RegistryKey categoriesKey =
            OpenOrCreateSubkey(classIDKey, implementedCategoriesKeyName);
         // The category subkey only has to exist; it holds no values.
         categoriesKey.CreateSubKey(details.Category);
         categoriesKey.Close();

         // Create 'InprocServer32' subkey:
         RegistryKey serverKey =
            OpenOrCreateSubkey(classIDKey, inprocServer32KeyName);
         serverKey.SetValue(string.Empty, inprocServer32Value,
                            RegistryValueKind.String);
         serverKey.SetValue(assemblyKeyName, details.Assembly,
                            RegistryValueKind.String);
         serverKey.SetValue(classKeyName, details.Class,
                            RegistryValueKind.String);
         serverKey.SetValue(codeBaseKeyName, details.CodeBase,
                            RegistryValueKind.String);
         serverKey.SetValue(runtimeVersionKeyName,
                            details.RuntimeVersion,
                            RegistryValueKind.String);
         // ThreadingModel is written only on InprocServer32, not on the version subkey below.
         serverKey.SetValue(threadingModelKeyName,
                            details.ThreadingModel,
                            RegistryValueKind.String);


         // Create 'version\' subkey:
         RegistryKey versionKey =
            OpenOrCreateSubkey(serverKey, details.Version);
         // Repeats the same four load values under a subkey named by the assembly version, for
         // example 1.0.0.0.
         versionKey.SetValue(assemblyKeyName, details.Assembly,
                             RegistryValueKind.String);
         versionKey.SetValue(classKeyName, details.Class,
                             RegistryValueKind.String);
         versionKey.SetValue(codeBaseKeyName, details.CodeBase,
                             RegistryValueKind.String);
         versionKey.SetValue(runtimeVersionKeyName,
                             details.RuntimeVersion,
                             RegistryValueKind.String);
         versionKey.Close();


         serverKey.Close();

         // Create 'ProgId' subkey:
         RegistryKey progIDKey =
            OpenOrCreateSubkey(classIDKey, progIdKeyName);
         // Points back to the ProgID, pairing with the Software\Classes\ProgID\CLSID key written
         // above.
         progIDKey.SetValue(string.Empty, details.ProgId,
                            RegistryValueKind.String);
         progIDKey.Close();

         classIDKey.Close();
      }

      /// <summary>
      /// Returns a writable handle to the subkey, creating it when missing; existing values stay
      /// until a later SetValue overwrites them. The caller owns the returned key and closes it.
      /// </summary>
      private static Microsoft.Win32.RegistryKey OpenOrCreateSubkey(
         Microsoft.Win32.RegistryKey key, string subkeyName)
      {
         Microsoft.Win32.RegistryKey subkey =
            key.OpenSubKey(subkeyName, true);
         if(subkey == null)
            subkey = key.CreateSubKey(subkeyName);

         return subkey;
      }


      /// <summary>
      /// Loads the assembly again so the class ID it was registered under can be rebuilt.
      /// </summary>
      public static void UnRegisterCom(string assembly)
      {
         ExceptionHelper.ThrowIfArgumentNullOrEmpty(assembly,
                                                    "assembly");
         UnRegisterCom(Assembly.Load(assembly));
      }

      public static void UnRegisterCom(Assembly assembly)
      {
         ExceptionHelper.ThrowIfArgumentNull(assembly,
                                             "assembly");
         // Details are recomputed by reflection, so the assembly must still load and contain the
         // matching class; its class ID decides which tree is removed.
         ManagedComDetails details =
            GetManagedComDetails(assembly);

         RegistryKey allclasses = OpenOrCreateSubkey(Registry.CurrentUser, allClassKeyPath);
         allclasses.Close();

         // Delete '[base]\[clsid]' subtree:
         string classIDPath =
             Path.Combine(allClassIdKeyPath, details.ClassId);
         RegistryKey classIDKey =
            OpenOrCreateSubkey(Registry.CurrentUser, allClassIdKeyPath);
         // Deletes the whole CLSID subtree when it is there. The ProgID
         // key under Software\Classes is left in place.
         RegistryKey existingKey = classIDKey.OpenSubKey(details.ClassId);
         // DeleteSubKeyTree throws when the subkey is absent, so this check turns unregistering an
         // unregistered class into a no-op.
         if(existingKey != null)
         {
            // The handle to the subtree is released before the subtree is deleted.
            existingKey.Close();
            classIDKey.DeleteSubKeyTree(details.ClassId);
         }
         classIDKey.Close();
      }


      /// <summary>
      /// Registers with load behavior 3, so Outlook loads the add-in at startup.
      /// </summary>
      public static void RegisterOutlookAddIn()
      {
         try
         {
            RegisterAddIn(OutlookAddInsKeyPath,
                          OutlookComProgId,
                          OutlookAddInFriendlyName,
                          loadBehavior_LoadAtStartup);
         }
         catch(Exception ex)
         {
            throw new Exception("Failed to register Outlook add-in. See inner exception.", ex);
         }
      }

      public static void RegisterWordAddIns(bool useABSettings)
      {
         // Starter has to be registered first
         // to guarantee that Word COM Data Marshalling deserialization will be done using addin assembly service.
         RegisterWordStarterAddIn(useABSettings);

         // Runs only when the starter registered, because a starter failure throws out of this
         // method first.
         RegisterWordAddIn(useABSettings);
      }

      private static void RegisterWordStarterAddIn(bool useABSettings)
      {
         try
         {
            // GetWordStarterAddInLoadBehavior yields 3, so the starter loads when Word starts.
            RegisterAddIn(WordAddInsKeyPath,
                          WordStarterComProgId,
                          WordAddInStarterFriendlyName,
                          GetWordStarterAddInLoadBehavior(useABSettings));
         }
         catch (Exception ex)
         {
            throw new Exception("Failed to register Word add-in starter. See inner exception.", ex);
         }
      }

      private static void RegisterWordAddIn(bool useABSettings)
      {
         try
         {
            // GetWordAddInLoadBehavior yields 0, so this entry lists the main Word add-in without
            // loading it at startup.
            RegisterAddIn(WordAddInsKeyPath,
                          WordComProgId,
                          WordAddInFriendlyName,
                          GetWordAddInLoadBehavior(useABSettings));
         }
         catch (Exception ex)
         {
            throw new Exception("Failed to register Word add-in. See inner exception.", ex);
         }
      }

      public static void RegisterExcelAddIn()
      {
         try
         {
            RegisterAddIn(ExcelAddInsKeyPath,
                          ExcelComProgId,
                          ExcelAddInFriendlyName,
                          loadBehavior_LoadAtStartup);
         }
         catch (Exception ex)
         {
            throw new Exception("Failed to register Excel add-in. See inner exception.", ex);
         }
      }

      public static void UnregisterOutlookAddIn()
      {
         try
         {
            UnregisterAddIn(OutlookAddInsKeyPath,
                            OutlookComProgId);
         }
         catch (Exception ex)
         {
            throw new Exception("Failed to unregister Outlook add-in. See inner exception.", ex);
         }
      }

      public static void UnregisterWordAddIns()
      {
         // Starter removed first; if that throws, the main Word add-in entry stays registered.
         UnregisterWordAddInStarter();

         UnregisterWordAddIn();
      }

      private static void UnregisterWordAddInStarter()
      {
         try
         {
            UnregisterAddIn(WordAddInsKeyPath,
                            WordStarterComProgId);
         }
         catch (Exception ex)
         {
            throw new Exception("Failed to unregister Word add-in starter. See inner exception.", ex);
         }
      }

      private static void UnregisterWordAddIn()
      {
         try
         {
            UnregisterAddIn(WordAddInsKeyPath,
                            WordComProgId);
         }
         catch (Exception ex)
         {
            throw new Exception("Failed to unregister Word add-in. See inner exception.", ex);
         }
      }

      public static void UnregisterExcelAddIn()
      {
         try
         {
            UnregisterAddIn(ExcelAddInsKeyPath,
                            ExcelComProgId);
         }
         catch (Exception ex)
         {
            throw new Exception("Failed to unregister Excel add-in. See inner exception.", ex);
         }
      }

      /// <summary>
      /// Adds an add-in to registry.
      /// </summary>
      /// <param name="comProgId">Typically a word ProgID.</param>
      public static void RegisterAddIn(string allAddInsKeyName,
                                       string comProgId,
                                       string friendlyName,
                                       int loadBehavior)
      {
         ExceptionHelper.ThrowIfArgumentNull(allAddInsKeyName,
                                             "allAddInsKeyName");
         ExceptionHelper.ThrowIfArgumentNull(comProgId,
                                             "comProgId");
         ExceptionHelper.ThrowIfArgumentNull(friendlyName,
                                             "friendlyName");

         // CreateSubKey opens the Addins key or creates it, writable in both cases, so a profile
         // without the key still works.
         RegistryKey addinsKey =
            Registry.CurrentUser.CreateSubKey(allAddInsKeyName);

         if(addinsKey != null)
         {
            // An existing add-in key is reused: FriendlyName and LoadBehavior are overwritten and
            // any other values under it are kept.
            RegistryKey addinKey =
               addinsKey.OpenSubKey(comProgId, true);
            if(addinKey == null)
               addinKey = addinsKey.CreateSubKey(comProgId);

            addinKey.SetValue(friendlyNameKeyName, friendlyName,
                              RegistryValueKind.String);

            // Stored as a DWORD, for example 3 for loadBehavior_LoadAtStartup.
            addinKey.SetValue(loadBehaviorKeyName, loadBehavior,
                              RegistryValueKind.DWord);

            addinKey.Close();
            addinsKey.Close();
         }
      }

      public static void UnregisterAddIn(string allAddInsKeyName,
                                         string comProgId)
      {
         ExceptionHelper.ThrowIfArgumentNull(allAddInsKeyName,
                                             "allAddInsKeyName");
         ExceptionHelper.ThrowIfArgumentNull(comProgId,
                                             "comProgId");

         // Opened without creating, so a missing Addins key means there is nothing to remove and
         // the method returns quietly.
         RegistryKey addinsKey =
            Registry.CurrentUser.OpenSubKey(allAddInsKeyName, true);

         if(addinsKey != null)
         {
            RegistryKey addinKey =
            addinsKey.OpenSubKey(comProgId, true);

            // Only this ProgID subtree is deleted; other add-ins under the same Addins key are
            // untouched.
            if(addinKey != null)
            {
               addinsKey.DeleteSubKeyTree(comProgId);
               addinKey.Close();
            }

            addinsKey.Close();
         }
      }

      /// <summary>
      /// Registers Word 2003 Patch.
      /// </summary>
      public static void RegisterWord2003Patch()
      {
         try
         {
            // Each key is opened or created, given its values and closed before the next; an
            // exception midway keeps the keys already written and is rethrown wrapped.
            RegistryKey key = OpenOrCreateSubkey(Registry.CurrentUser,
                                                 Word2003PatchKey);
            key.SetValue(string.Empty,
                         Word2003PatchKeyValue,
                         RegistryValueKind.String);
            key.Close();

            key = OpenOrCreateSubkey(Registry.CurrentUser,
                                     Word2003PatchSubKey1);
            key.SetValue(string.Empty,
                         Word2003PatchSubKey1Value,
                         RegistryValueKind.String);
            key.Close();

            key = OpenOrCreateSubkey(Registry.CurrentUser,
                                     Word2003PatchSubKey2);
            key.SetValue(string.Empty,
                         Word2003PatchSubKey2Value,
                         RegistryValueKind.String);
            key.Close();

            key = OpenOrCreateSubkey(Registry.CurrentUser,
                                     Word2003PatchSubKey3);
            key.SetValue(string.Empty,
                         Word2003PatchSubKey3Value1,
                         RegistryValueKind.String);
            // The TypeLib key carries both a default value and a named Version value, both as
            // strings.
            key.SetValue(Word2003PatchSubKey3Value2Name,
                         Word2003PatchSubKey3Value2,
                         RegistryValueKind.String);
            key.Close();
         }
         catch(Exception ex)
         {
            throw new Exception("Failed to register Word 2003 - patch. See inner exception.", ex);
         }
      }

      /// <summary>
      /// Gets current Word add-in load behavior value.
      /// </summary>
      /// <returns>Load behavior currently stored.</returns>
      public static int GetWordAddInLoadBehavior(bool useABSettings)
      {
         // Returns loadBehavior_DoNotLoad for both true and false.
         return loadBehavior_DoNotLoad;
      }

      /// <summary>
      /// Gets current Word starter add-in load behavior value.
      /// </summary>
      /// <returns>Load behavior currently stored.</returns>
      public static int GetWordStarterAddInLoadBehavior(bool useABSettings)
      {
         // Returns loadBehavior_LoadAtStartup for both true and false.
         return loadBehavior_LoadAtStartup;
      }
      #endregion

      /// <summary>
      /// Filled by GetManagedComDetails and written out by RegisterCom; created with new, so every
      /// field starts null until set.
      /// </summary>
      struct ManagedComDetails
      {
         public string ProgId;
         public string ClassId;
         public string Category;
         public string Assembly;
         public string Class;
         public string CodeBase;
         public string RuntimeVersion;
         public string ThreadingModel;
         public string Version;
      }

      private static ManagedComDetails GetManagedComDetails(Assembly assembly)
      {
         ManagedComDetails details = new ManagedComDetails();
         // Start by finding the COM-registrable type:
         RegistrationServices registration =
            new RegistrationServices();
         // RegistrationServices lists the types COM interop treats as registrable; the loop keeps
         // the first one implementing an interface whose simple name contains Extensibility.
         Type[] registrable =
            registration.GetRegistrableTypesInAssembly(assembly);
         for(int i = 0; i < registrable.Length; i++)
         {
            Type[] adType = registrable[i].GetInterfaces();
            foreach(Type type in adType)
            {
               // Contains is case-sensitive and matches anywhere in the interface name.
               if(type.Name.Contains("Extensibility"))
               {
                  details.Class = registrable[i].FullName;
                  // Format B gives the GUID in braces, the form used as the CLSID subkey name.
                  details.ClassId =
                     registrable[i].GUID.ToString("B");
                  details.ProgId =
                     registration.GetProgIdForType(registrable[i]);
                  break;
               }
            }
            // The inner break leaves only the interface loop; this check ends the outer loop, so
            // later matching types are ignored.
            if(details.Class != null)
               break;
         }

         // All three must be set; with no matching type Class stays null and this throws before
         // anything is written.
         if(string.IsNullOrEmpty(details.Class) ||
            string.IsNullOrEmpty(details.ProgId) ||
            string.IsNullOrEmpty(details.ClassId))
         {
            throw new ArgumentException(
               string.Format("{0} is not registrable.", assembly));
         }

         // Now we have everything we need to do the registration!
         details.Category = registration.GetManagedCategoryGuid().ToString("B");
         // Full display name, with version, culture and public key token, written as the Assembly
         // value.
         details.Assembly = assembly.FullName;
         // Location the assembly was loaded from, as a URI, written so the class can be loaded
         // from that file.
         details.CodeBase = assembly.CodeBase;
         details.RuntimeVersion =
            assembly.ImageRuntimeVersion;
         // Both marks the class as usable from single-threaded and multithreaded apartments.
         details.ThreadingModel = "Both";
         details.Version = assembly.GetName().Version.ToString();

         return details;
      }
   }
}
