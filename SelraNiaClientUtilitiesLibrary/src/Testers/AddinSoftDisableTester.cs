/*
 * Compares the LoadBehavior value under each add-in registry key for AppEnum, listed by
 * GetAddInInfo, with the value that entry expects; all keys are under HKEY_CURRENT_USER. Test
 * fails on the first key or value that is missing or differs. Fix writes the expected values and
 * creates keys as needed. UnFix writes the disabled value from settings instead.
 * IsAddinSoftDisabled reports whether every key holds the disabled value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using SelraNia.Client.Utilities.Library.Properties;
using Microsoft.Win32;

namespace SelraNia.Client.Utilities.Library.Testers
{
    public class AddinSoftDisableTester : BaseTester
    {
        #region Constructors

        /// <summary>
        /// Sets only the name; AppEnum keeps its default until the property is set.
        /// </summary>
        public AddinSoftDisableTester()
        {
            name = "Addin soft-disable";
        }

        /// <summary>
        /// Sets only AppEnum, so Name stays null and ToString returns null for a tester built this
        /// way.
        /// </summary>
        public AddinSoftDisableTester(ApplicationEnum applicationEnum)
        {
            appEnum = applicationEnum;
        }

        #endregion Constructors

        #region Overrides

        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        public override void Test()
        {
            try
            {
                // Throws NotImplementedException for an AppEnum that has no add-in entries; the
                // catch wraps it like any other failure.
                AddInRegistryKeyInfo[] addinRegistryKeys = GetAddInInfo();

                foreach (AddInRegistryKeyInfo info in addinRegistryKeys)
                {
                    RegistryKey key = ExternalAccess.RegistryOpenKey(Registry.CurrentUser, info.RegistryKey);
                    if (key == null)
                    {
                        ThrowHelper.Throw(string.Format("The key {0} does not exist in the registry.",
                                                        info.RegistryKey));
                    }

                    object value = ExternalAccess.RegistryGetValue(key, Settings.Default.LoadBehaviorValueName);
                    if (value == null)
                    {
                        ThrowHelper.Throw("The LoadBehavior value does not exist in the key.");
                    }

                    // The cast needs a REG_DWORD value, which comes back as a boxed int. A string
                    // or any other type throws InvalidCastException, and the test fails.
                    int loadBehaviorValue = (int)value;
                    // Example: a stored 2 against an expected 3 fails with "LoadBehavior value is
                    // 2 but should be 3."
                    if (loadBehaviorValue != info.ExpectedLoadBehavior)
                    {
                        ThrowHelper.Throw(string.Format("LoadBehavior value is {0} but should be {1}.",
                                                        loadBehaviorValue, info.ExpectedLoadBehavior));
                    }
                }
            }
            catch (Exception ex)
            {
                ThrowHelper.ThrowPreqException("The LoadBehavior key is missing or incorrect.", ex);
            }
        }

        public override void Fix()
        {
            try
            {
                AddInRegistryKeyInfo[] addinRegistryKeys = GetAddInInfo();

                foreach (AddInRegistryKeyInfo info in addinRegistryKeys)
                {
                    // Opened for writing because the value is then set on this same key object.
                    RegistryKey key = ExternalAccess.RegistryOpenKey(Registry.CurrentUser, info.RegistryKey, true);

                    if (key == null)
                    {
                        // Reached only when the key is absent; CreateSubKey creates it with write
                        // access.
                        key = ExternalAccess.RegistryCreateSubKey(Registry.CurrentUser, info.RegistryKey);
                        if (key == null)
                        {
                            ThrowHelper.Throw(string.Format("Failed creating registry key {0}.", info.RegistryKey));
                        }
                    }

                    // An int is stored as REG_DWORD, the type that the (int) cast in Test expects.
                    ExternalAccess.RegistrySetValue(key, Settings.Default.LoadBehaviorValueName, info.ExpectedLoadBehavior);
                }
            }
            catch (Exception ex)
            {
                ThrowHelper.ThrowPreqException("Failed fixing the LoadBehavior key.", ex);
            }
        }

        /// <summary>
        /// Follows Fix step by step but writes LoadBehaviorDisabledValue. Afterwards
        /// IsAddinSoftDisabled returns true, and Test fails for any key whose expected value
        /// differs from the disabled one.
        /// </summary>
        public void UnFix()
        {
            try
            {
                AddInRegistryKeyInfo[] addinRegistryKeys = GetAddInInfo();

                foreach (AddInRegistryKeyInfo info in addinRegistryKeys)
                {
                    RegistryKey key = ExternalAccess.RegistryOpenKey(Registry.CurrentUser, info.RegistryKey, true);

                    if (key == null)
                    {
                        key = ExternalAccess.RegistryCreateSubKey(Registry.CurrentUser, info.RegistryKey);
                        if (key == null)
                        {
                            ThrowHelper.Throw(string.Format("Failed creating registry key {0}.", info.RegistryKey));
                        }
                    }

                    ExternalAccess.RegistrySetValue(key, Settings.Default.LoadBehaviorValueName, Settings.Default.LoadBehaviorDisabledValue);
                }
            }
            catch (Exception ex)
            {
                ThrowHelper.ThrowPreqException("Failed fixing the LoadBehavior key.", ex);
            }
        }

        /// <summary>
        /// Returns true only when every key holds the disabled value; a single key with any other
        /// value gives false. With no entries it returns true. A missing key or value throws a
        /// plain Exception, not a PreqException, because this method has no catch.
        /// </summary>
        public bool IsAddinSoftDisabled()
        {
            List<bool> loadbehaviorIsCorrect = new List<bool>();

            AddInRegistryKeyInfo[] addinRegistryKeys = GetAddInInfo();

            foreach (AddInRegistryKeyInfo info in addinRegistryKeys)
            {
                RegistryKey key = ExternalAccess.RegistryOpenKey(Registry.CurrentUser, info.RegistryKey);
                if (key == null)
                {
                    ThrowHelper.Throw(string.Format("The key {0} does not exist in the registry.",
                                                    info.RegistryKey));
                }

                object value = ExternalAccess.RegistryGetValue(key, Settings.Default.LoadBehaviorValueName);
                if (value == null)
                {
                    ThrowHelper.Throw("The LoadBehavior value does not exist in the key.");
                }

                // Same REG_DWORD cast as in Test; a value of another type throws
                // InvalidCastException straight to the caller.
                int loadBehaviorValue = (int)value;
                if (loadBehaviorValue == Settings.Default.LoadBehaviorDisabledValue)
                {
                    // false marks a disabled key; the list holds one flag per entry, in
                    // GetAddInInfo order.
                    loadbehaviorIsCorrect.Add(false);
                }
                else
                {
                    loadbehaviorIsCorrect.Add(true);
                }

            }

            // Example: flags [false, true] return false when the loop reaches the second element.
            foreach (bool correct in loadbehaviorIsCorrect)
            {
                if (correct)
                {
                    return false;
                }
            }

            return true;
        }

        public override bool CanBeFixed
        {
            [DebuggerNonUserCode]
            get { return true; }
        }
        #endregion Overrides

        /// <summary>
        /// Resolves the entries from the current AppEnum on every call, so changing AppEnum between
        /// Test and Fix changes which keys are used.
        /// </summary>
        private AddInRegistryKeyInfo[] GetAddInInfo()
        {
            return GetAddInInfo(AppEnum);
        }
    }
}
