using System;
using Microsoft.Office.Core;
using SelraNia.Common.Config;
using SelraNia.Document.Office.Word.Factory;
using SelraNia.Document.Office.WordAddin;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace SelraNia.Tests
{
    /// <summary>
    /// The Word add-in's COM entry point (022) and its choice of host extender, over the Word stand-in.
    /// </summary>
    public class WordAddinTests
    {
        [Fact]
        public void TheAddInDoesNotLoadWithoutTheAsposeWordsLicence()
        {
            string assemblyName = APIManager.AssemblyName;
            COMAddIn instance = new COMAddIn("SelraNia.WordAddin.Connect");
            Array custom = new object[0];
            try
            {
                new Connect().OnConnection(new Word.Application(), Extensibility.ext_ConnectMode.ext_cm_Startup, instance, ref custom);
            }
            finally
            {
                APIManager.AssemblyName = assemblyName;
            }

            // The utilities are handed to Word only once the host extender and the add-in logic exist.
            Assert.Null(instance.Object);
        }

        [Fact]
        public void WordFactoryRefusesAnObjectThatIsNotWord()
        {
            Assert.Throws<ArgumentException>(() => WordFactory.GetWordExtender(new object()));
        }
    }
}
