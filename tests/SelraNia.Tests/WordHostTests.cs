using System;
using System.IO;
using SelraNia.Common.Config;
using SelraNia.Common.Types;
using SelraNia.Document.Common;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Office.Word.V2007;
using SelraNia.Document.Office.Word.V2007.Variables;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace SelraNia.Tests
{
    /// <summary>
    /// The Word 2007 host (008) over the Word stand-in's in-memory documents.
    /// </summary>
    public class WordHostTests
    {
        private const string Guid1 = "0123456789abcdef0123456789abcdef";
        private const string Guid2 = "fedcba9876543210fedcba9876543210";

        static WordHostTests()
        {
            // Document variables are read with the settings the client logic answers (see CommonTests).
            APIManager.AssemblyName = typeof(TestApiManager).Assembly.FullName;
            APIManager.FullTypeName = typeof(TestApiManager).FullName;
        }

        private static Word.Document NewDocument(string text)
        {
            Word.Document doc = new Word.Application().Documents.Add();
            doc.Content.Text = text;
            return doc;
        }

        [Fact]
        public void HostExtenderDoesNotStartWithoutTheAsposeWordsLicence()
        {
            // The base extender registers the Aspose.Words licence before anything else; it can't be had.
            Exception ex = Record.Exception(() => new HostExtender(new Word.Application()));
            Assert.NotNull(ex);
            Assert.Contains("SetLicense", ex.StackTrace);
        }

        [Fact]
        public void DocumentExtenderReadsAndWritesTheCellsOfATable()
        {
            Word.Document doc = NewDocument("Minutes");
            doc.Tables.Add(doc.Paragraphs[1].Range, 2, 2);
            IDocumentExtender extender = new DocumentExtender(doc);

            Assert.Equal(1, extender.GetTableCount());
            ITableWrapper table = extender.GetTable(0);
            table.GetCell(1, 0).SetText("Owner");
            Assert.Equal("Owner", table.GetCell(1, 0).GetText());
            Assert.Equal(1, table.GetRow(1).Index);
            Assert.Equal(4, extender.GetCellsInRange(table.GetRange().Start, table.GetRange().End - 1).Count);
            Assert.Null(extender.GetCellsInRange(table.GetRange().End, table.GetRange().End));
        }

        [Fact]
        public void EditAreaTakesItsGuidAndTypeFromItsBookmarkName()
        {
            Word.Document doc = NewDocument("Task one\r/ Typed note \rEnd");
            DocumentExtender extender = new DocumentExtender(doc);
            EditArea item = new EditArea(extender, doc.Bookmarks.Add("AB_" + Guid1, doc.Paragraphs[1].Range));
            EditArea placeholder = new EditArea(extender, doc.Bookmarks.Add("ABNI_" + Guid2, doc.Range(9, 22)));

            Assert.Equal(Guid1, item.DocGuid);
            Assert.Equal(BookmarkType.Item, item.BookmarkType);
            Assert.Equal(BookmarkType.NewItemPlaceholder, placeholder.BookmarkType);
            Assert.Throws<NotSupportedException>(() => placeholder.Delete());
            Assert.Throws<NotSupportedException>(() => item.DeleteNIP(false));

            // A placeholder given up keeps what was typed into it: its image, the space after it and a trailing space go.
            placeholder.DeleteNIP(false);
            Assert.Equal("Task one\rTyped note\rEnd\r", doc.Content.Text);
            Assert.Equal(1, doc.Bookmarks.Count);
        }

        [Fact]
        public void PublishTypeIsKeptInADocumentVariable()
        {
            Word.Document doc = NewDocument("Minutes");
            DocVariableFacade facade = new DocVariableFacade(doc);
            Assert.Null(facade.GetPublishType());

            facade.SetPublishType(DocumentPublishType.Link);
            facade.SetPublishType(DocumentPublishType.SingleActionItem);
            Assert.Equal(DocumentPublishType.SingleActionItem, facade.GetPublishType());
            Assert.Equal("2", new DocumentExtender(doc).GetVariableContent("PublishType"));
        }

        [Fact]
        public void EditAreaBuilderFillsATemplateAndWrapsItInTheItemsBookmark()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".doc");
            NewDocument("Task: [Subject] ([Status])\r[Field: Budget]\rThanks").SaveAs2(path, Word.WdSaveFormat.wdFormatDocument);
            using (EditAreaBuilder builder = new EditAreaBuilder())
            {
                builder.InitBuilder(Guid1, new EditAreaTemplate("Task", path, "en", false), false, false, false);
                Assert.True(builder.ContainPlaceHolder(TemplateFieldType.Status));
                Assert.False(builder.ContainPlaceHolder(TemplateFieldType.DueDate));

                builder.SetPlaceHolder(TemplateFieldType.Subject, "Order chairs");
                builder.SetPlaceHolder(TemplateFieldType.Status, "Open");
                string wml = builder.AreaWml;

                // An unset custom field's placeholder is taken out; the item's bookmark spans the whole area.
                Assert.Equal("Task: Order chairs (Open)\r\rThanks", Word2003Text(wml));
                Assert.Contains("w:name=\"AB_" + Guid1 + "\"", wml);
            }

            File.Delete(path);
        }

        private static string Word2003Text(string wml)
        {
            System.Xml.Linq.XNamespace w = "http://schemas.microsoft.com/office/word/2003/wordml";
            return string.Join("\r", System.Linq.Enumerable.Select(System.Xml.Linq.XElement.Parse(wml).Descendants(w + "p"),
                p => string.Concat(System.Linq.Enumerable.Select(p.Descendants(w + "t"), t => t.Value))));
        }
    }
}
