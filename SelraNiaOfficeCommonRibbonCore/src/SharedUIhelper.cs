/*
 * Drives the ribbon through Microsoft Active Accessibility. It finds the child window titled
 * "Ribbon" under a host window and takes that window's IAccessible object. It then searches the
 * accessibility tree for an element whose name equals Command, performs its default action, and
 * optionally does the same for ChildCommand. AccessibilityWrapper holds the names and window
 * handles, while WinApi wraps the user32 and oleacc calls and the recursive name search. Command
 * must be set before Execute, and the ribbon window is located only once, in the constructor.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Accessibility;

namespace SelraNia.Office.Common.RibbonCore
{
    public class AccessibilityWrapper
    {

        private IAccessible msoAcc;
        private IAccessible chAcc;
        private string lcommand;
        private string lchildcommand;

        public string Command
        {
            get { return lcommand; }
            set { lcommand = value; }
        }

        public string ChildCommand
        {
            get { return lchildcommand; }
            set { lchildcommand = value; }
        }


        WinApi w = new WinApi();
        IntPtr pHwnd = IntPtr.Zero;
        IntPtr msoHwnd = IntPtr.Zero;

        public AccessibilityWrapper(IntPtr hWnd)
        {
            pHwnd = hWnd;
            // This is zero when no child window has that title; Execute then fails with
            // NullReferenceException, because nothing can be found under a null accessible object.
            msoHwnd = w.GetContainedWindow(pHwnd, "Ribbon");
        }

        public void Execute()
        {
            if (string.IsNullOrEmpty(lcommand))
            {
                throw new ArgumentNullException("lcommand");
            }

            // The accessible object is fetched again on every call, so each Execute searches the
            // ribbon's current tree.
            msoAcc = w.GetAccessibleObject(msoHwnd);
            chAcc = w.GetObjectByName(msoAcc, lcommand);
            // If Command is not found, chAcc is null and this call throws NullReferenceException
            // to the caller.
            chAcc.accDoDefaultAction(0);
            if (!string.IsNullOrEmpty(lchildcommand))
            {
                try
                {
                    // The child is looked up first beneath the command just activated; a miss
                    // leaves chAcc null, the next line throws, and the catch retries the search
                    // from the ribbon root.
                    chAcc = w.GetObjectByName(chAcc, lchildcommand);
                    chAcc.accDoDefaultAction(0);
                }
                catch (NullReferenceException)
                {
                    //select buttons that are not found by the previous command
                    chAcc = w.GetObjectByName(msoAcc, lchildcommand);
                    chAcc.accDoDefaultAction(0);
                }
            }
        }
    }
    public class WinApi
    {
        /// <summary>
        /// wCaption and hwnd carry the search target and its result between GetContainedWindow and
        /// the foundwindow callback.
        /// </summary>
        private string wCaption = "";
        private IntPtr hwnd = IntPtr.Zero;
        /// <summary>
        /// Shared by every GetObjectByName call on this instance; it is only ever set to true, so
        /// it stays true for later searches.
        /// </summary>
        private bool skipped = false;

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern Int32 GetWindowText(IntPtr hwnd, StringBuilder lpString, Int32 cch);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern Int32 GetWindowTextLength(IntPtr hwnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, int lParam);

        [DllImport("oleacc.dll", PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        private static extern object AccessibleObjectFromWindow(int hwnd, int dwId, ref Guid riid);

        [DllImport("oleacc.dll")]
        private static extern int AccessibleChildren(
        IAccessible paccContainer
        , int iChildStart
        , int cChildren
        , [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)]
                    object[] rgvarChildren
        , ref int pcObtained);

        public IAccessible GetAccessibleObject(IntPtr hwnd)
        {
            IAccessible objIAcc = null;
            Guid guidIAccessibleID = new Guid("{618736E0-3C3D-11CF-810C-00AA00389B71}");

            if (hwnd != IntPtr.Zero)
            {
                objIAcc = (IAccessible)AccessibleObjectFromWindow(hwnd.ToInt32(), 0, ref guidIAccessibleID);
            }
            return objIAcc;
        }

        public IAccessible[] GetAccessibleChildren(IAccessible objAccessible)
        {
            // The array has one slot more than the reported child count; an unfilled slot stays
            // null, which GetObjectByName treats as no match.
            IAccessible[] ptaiChildren = new IAccessible[objAccessible.accChildCount + 1];

            int iObtained = 0;
            AccessibleChildren(objAccessible, 0, objAccessible.accChildCount, ptaiChildren, ref iObtained);

            return ptaiChildren;
        }

        public IAccessible GetObjectByName(IAccessible objParent, string objName)
        {

            IAccessible[] ptaiChildren;
            IAccessible r = null;
            IAccessible objChild = null;

            // r is always null, so this test only rejects a null parent, which yields null.
            if (objParent != r)
            {
                try
                {
                    string c = objParent.get_accName(0);
                    try
                    {
                        objParent.get_accValue(0);
                    }
                    catch { }
                    if (c != null)
                    {
                        // An exact, case-sensitive match on the accessible name; a node with a
                        // null name is neither matched nor searched below.
                        if (c == (objName))
                        {
                            objChild = objParent;
                        }
                        else
                        {
                            ptaiChildren = GetAccessibleChildren(objParent);
                            for (long i = 0; i <= ptaiChildren.Length - 1; i++)
                            {
                                objChild = GetObjectByName(ptaiChildren[i], objName);
                                if (objChild != null)
                                {
                                    // While skipped is false, the first match found in a child
                                    // subtree is discarded and skipped is set, so the loop goes on
                                    // and returns a later match; once skipped is true, the first
                                    // match found is returned.
                                    if (skipped)
                                        break;
                                    else
                                    {
                                        objChild = null;
                                        skipped = true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (EntryPointNotFoundException)
                {
                }
            }

            return objChild;
        }

        public IntPtr GetContainedWindow(IntPtr hwnd, string wCaption)
        {
            if (string.IsNullOrEmpty(wCaption))
            {
                throw new ArgumentNullException("wCaption");
            }

            this.wCaption = wCaption;
            // The callback stops enumeration at the first match; if none matches, hwnd keeps its
            // earlier value, which is IntPtr.Zero on a fresh instance.
            EnumChildWindows(hwnd, new EnumWindowsProc(foundwindow), 0);

            return this.hwnd;
        }

        private bool foundwindow(IntPtr hwnd, IntPtr lparam)
        {
            Int32 strLen;
            StringBuilder sbTitle = new StringBuilder();
            strLen = GetWindowTextLength(hwnd);
            // GetWindowText counts the terminating null in cch, hence the one extra character: a
            // six-character title uses a buffer of 7.
            sbTitle.Length = strLen + 1;
            GetWindowText(hwnd, sbTitle, strLen + 1);
            // Titles are trimmed before an exact comparison with the requested caption.
            if (sbTitle.ToString().Trim() == wCaption)
            {
                this.hwnd = hwnd;
                return false;
            }
            return true;
        }
    }
}
