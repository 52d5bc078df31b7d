using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Microsoft.Office.Core;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Document.API;
using SelraNia.Document.Office.Word.Factory;
using SelraNia.Document.Office.WordAddin;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace SelraNia.Tests
{
    /// <summary>
    /// The Word add-in: its COM entry point (022) and choice of host extender, over the Word stand-in, which stop at
    /// the Aspose.Words licence; and the document API (009) on an item's data.
    /// </summary>
    public class WordAddinTests
    {
        public WordAddinTests()
        {
            // The client log is set up once per process, by CommonTests from its install folder.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CommonTests).TypeHandle);
        }

        private static string ReadLog()
        {
            using (FileStream stream = new FileStream(Log.ClientLog.GetLogPath(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void TheAddInDoesNotLoadWithoutTheAsposeWordsLicenceAndLoadsOncePerProcess()
        {
            string assemblyName = APIManager.AssemblyName;
            ClientProcessFixture.FreeClientPort();
            Connect addIn = new Connect();
            COMAddIn instance = new COMAddIn("SelraNia.WordAddin.Connect");
            Array custom = new object[0];
            try
            {
                addIn.OnConnection(new Word.Application(), Extensibility.ext_ConnectMode.ext_cm_Startup, instance, ref custom);
                // The utilities are handed to Word only once the host extender and the add-in logic exist.
                Assert.Null(instance.Object);
                Assert.Contains("Aspose.Words.License.SetLicense", ReadLog());
                Assert.ThrowsAny<Exception>(() => addIn.GetCustomUI("Microsoft.Word.Document"));

                new Connect().OnConnection(new Word.Application(), Extensibility.ext_ConnectMode.ext_cm_Startup, instance, ref custom);
                Assert.Contains("Duplicate add-in configuration detected", ReadLog());
            }
            finally
            {
                APIManager.AssemblyName = assemblyName;
                // The add-in connected ClientProxy (002), whose fixed IPC client port other test classes need.
                SelraNia.Client.Process.Proxy.ClientProxy.Instance.Dispose();
            }
        }

        [Fact]
        public void WordFactoryRefusesAnObjectThatIsNotWord()
        {
            Assert.Throws<ArgumentException>(() => WordFactory.GetWordExtender(new object()));
        }

        [Fact]
        public void CustomFieldValuesAreWrittenAndReadByFieldName()
        {
            CDocDataSet doc = new CDocDataSet();
            CDocDataSet.DocsRow row = doc.Docs.NewDocsRow();
            row.DocID = -1;
            doc.Docs.AddDocsRow(row);
            // A field of the item as a whole is kept under principal 0.
            CDocDataSet.UsersRow none = doc.Users.AddUsersRow(0, 0, "", 1, null, null, null);
            doc.CustomFields.AddCustomFieldsRow(row, 5, none, "", 0, 0, DateTime.Today, "Colour", "", 0, (int)FieldDataTypeEnum.TEXT);

            string value;
            Assert.Equal(0, ActionDocExternalUtilities.SetCustomFieldValue("Colour", "Blue", doc));
            Assert.Equal(0, ActionDocExternalUtilities.GetCustomFieldValue("Colour", out value, doc));
            Assert.Equal("Blue", value);

            // An item without the field: -100, not an exception.
            Assert.Equal(-100, ActionDocExternalUtilities.GetCustomFieldValue("Size", out value, doc));
            Assert.Equal(-100, ActionDocExternalUtilities.SetCustomFieldValue("Size", "L", doc));
        }

        [Fact]
        public void WordDatesAreReadMonthFirstThenDayFirst()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal(new DateTime(2020, 3, 4), ActionDocExternalUtilities.getDateTime("03/04/2020"));
                Assert.Equal(new DateTime(2020, 12, 25), ActionDocExternalUtilities.getDateTime("25.12.20"));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void ADayFirstDateFieldKeepsItsDateWhenItsValueIsSetBack()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
            try
            {
                CDocDataSet doc = new CDocDataSet();
                CDocDataSet.DocsRow row = doc.Docs.NewDocsRow();
                row.DocID = -1;
                doc.Docs.AddDocsRow(row);
                CDocDataSet.UsersRow none = doc.Users.AddUsersRow(0, 0, "", 1, null, null, null);
                CDocDataSet.CustomFieldsRow field = doc.CustomFields.AddCustomFieldsRow(row, 6, none, "", 0, 0, new DateTime(2020, 4, 3), "Deadline", "", 0, (int)FieldDataTypeEnum.DATE);

                // The value is read in the culture's short form, 03/04/2020, and set again as it was read.
                string value;
                Assert.Equal(0, ActionDocExternalUtilities.GetCustomFieldValue("Deadline", out value, doc));
                Assert.Equal(0, ActionDocExternalUtilities.SetCustomFieldValue("Deadline", value, doc));
                Assert.Equal(new DateTime(2020, 4, 3), field.DateValue);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }
    }
}
