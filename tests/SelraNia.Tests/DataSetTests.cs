using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// The typed DataSets cross SOAP (XmlSerializer) and .NET Remoting (BinaryFormatter), and the
    /// local cache keeps them as XML; each way must bring back rows, relations and nulls.
    /// </summary>
    public class DataSetTests
    {
        private static T RoundTrip<T>(T ds, string how) where T : DataSet, new()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                switch (how)
                {
                    case "xml":
                        // As the local cache reads it back: the typed schema is already known.
                        // Extended properties are not kept this way (their msprop names clash with
                        // the CLR properties of the same name when the inline schema is read).
                        ds.WriteXml(stream, XmlWriteMode.WriteSchema);
                        stream.Position = 0;
                        T read = new T();
                        read.ReadXml(stream, XmlReadMode.IgnoreSchema);
                        return read;
                    case "soap":
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        serializer.Serialize(stream, ds);
                        stream.Position = 0;
                        return (T)serializer.Deserialize(stream);
                    default:
                        ds.RemotingFormat = how == "binary" ? SerializationFormat.Binary : SerializationFormat.Xml;
#pragma warning disable SYSLIB0011
                        new BinaryFormatter().Serialize(stream, ds);
                        stream.Position = 0;
                        return (T)new BinaryFormatter().Deserialize(stream);
#pragma warning restore SYSLIB0011
                }
            }
        }

        [Theory]
        [InlineData("xml")]
        [InlineData("soap")]
        [InlineData("remoting")]
        [InlineData("binary")]
        public void CDocDataSetRoundTrips(string how)
        {
            CDocDataSet doc = new CDocDataSet();
            CDocDataSet.UsersRow owner = doc.Users.AddUsersRow(7, 0, "Dana", 1, "Lead", "R&D", "dana@example.com");
            CDocDataSet.UsersRow recipient = doc.Users.AddUsersRow(8, 0, "Omer", 1, null, null, "omer@example.com");
            CDocDataSet.DocsRow docRow = doc.Docs.NewDocsRow();
            docRow.DocID = -1;
            docRow.Subject = "Quarterly plan";
            docRow.CreatedBy = 7;
            doc.Docs.AddDocsRow(docRow);
            doc.Rights.AddRightsRow(owner, (int)DocRightsEnum.ADMINISTRATOR, 0, 0, DateTime.Now, DateTime.Now);
            doc.Rights.AddRightsRow(recipient, (int)DocRightsEnum.RECIPIENT, 1, 0, DateTime.Now, DateTime.Now);
            doc.CustomFields.AddCustomFieldsRow(docRow, 12, recipient, "yes", 3, 0, DateTime.Today, "Done", "yes", 2, 1);
            doc.CustomFields[0].SetDateValueNull();
            doc.Attachments.AddAttachmentsRow("plan.doc", 1, null, DateTime.Now, owner, null, new byte[] { 1, 2, 3 }, null, true, true);
            doc.AddActivity(7, "started");
            doc.AddActivity(8, 7, "sent for Omer", "sent for Omer");
            doc.TotalActivities = 4;
            doc.AcceptChanges();

            CDocDataSet copy = RoundTrip(doc, how);

            Assert.Equal("Quarterly plan", copy.PrimaryDoc.Subject);
            Assert.True(copy.PrimaryDoc.IsDueDateNull());
            Assert.Equal("Dana", copy.PrimaryDoc.UsersRowByUsersDocs.PrincipalName);
            Assert.True(copy.Users.FindByPrincipalID(8).IsJobTitleNull());
            Assert.Equal("Omer", copy.GetUserRowsByRight(DocRightsEnum.RECIPIENT)[0].PrincipalName);
            CDocDataSet.CustomFieldsRow field = copy.PrimaryDoc.GetCustomFieldsRows()[0];
            Assert.Equal(recipient.PrincipalID, field.UsersRow.PrincipalID);
            Assert.True(field.IsDateValueNull());
            Assert.Null(field.BindableDateValue);
            Assert.Equal(new byte[] { 1, 2, 3 }, copy.Attachments[0].BinaryData);
            Assert.Equal("Dana", copy.Attachments[0].UsersRowByUsersAttachments.PrincipalName);
            Assert.True(copy.Attachments[0].IsNull(copy.Attachments.AttachedByDelegateColumn));
            Assert.Equal("started", copy.Activities[0].Description);
            Assert.True(copy.Activities[0].ActivityID < 0);
            Assert.Equal(7, copy.Activities[0].CreatedByDelegate);
            Assert.Equal(7, copy.Activities[1].CreatedByDelegate);
            Assert.Equal(how == "xml" ? -1 : 4, copy.TotalActivities);
            Assert.Equal(how == "xml", copy.HasChanges());
        }

        [Fact]
        public void UnsavedEmbeddedDocumentAttachmentIsFound()
        {
            CDocDataSet doc = new CDocDataSet();
            CDocDataSet.UsersRow owner = doc.Users.AddUsersRow(7, 0, "Dana", 1, null, null, "dana@example.com");
            doc.Attachments.AddAttachmentsRow("plan.doc", (int)AttachmentTypeEnum.DOCUMENT_EMBEDDED, null, DateTime.Now, owner, null, new byte[] { 1 }, null, true, true);

            Assert.True(CDocDataSet.HasEmbeddedAttahment(new[] { doc }));
        }

        [Theory]
        [InlineData("xml")]
        [InlineData("soap")]
        [InlineData("remoting")]
        [InlineData("binary")]
        public void CTemplateDatasetRoundTrips(string how)
        {
            CTemplateDataset template = new CTemplateDataset();
            CTemplateDataset.TemplateRow templateRow = template.Template.NewTemplateRow();
            templateRow.TemplateID = 5;
            templateRow.Name = "Task";
            template.Template.AddTemplateRow(templateRow);
            CTemplateDataset.FieldsRow country = AddLookupField(template, 1, "Country", null);
            CTemplateDataset.FieldsRow city = AddLookupField(template, 2, "City", 1);
            CTemplateDataset.LookupValuesRow israel = AddLookupValue(template, 10, country, "Israel", null);
            AddLookupValue(template, 11, city, "Haifa", israel.LookupID);
            template.FieldProperties.AddFieldPropertiesRow(city, "IsMultiSelect", null);
            template.FullLifeCycle = true;
            template.AcceptChanges();

            CTemplateDataset copy = RoundTrip(template, how);

            Assert.True(copy.Template[0].IsDescriptionNull());
            Assert.Equal("Country - City", copy.GetFieldByID(2).GetFullName());
            Assert.Equal("Israel - Haifa", copy.GetLookupValuesByFieldId(2)[0].GetFullValue());
            Assert.Single(copy.GetLookupValuesListByParentId(10));
            Assert.True(copy.GetFieldByID(2).GetFieldPropertiesRows()[0].IsValueNull());
            Assert.False(copy.GetFieldByID(2).IsMultiUserField());
            Assert.Equal(how != "xml", copy.FullLifeCycle);
        }

        private static CTemplateDataset.FieldsRow AddLookupField(CTemplateDataset template, long id, string name, long? parentID)
        {
            CTemplateDataset.FieldsRow row = template.Fields.NewFieldsRow();
            row.FieldID = id;
            row.Name = name;
            row.DataType = (int)FieldDataTypeEnum.LOOKUP;
            if (parentID.HasValue)
            {
                row.LookupParentID = parentID.Value;
            }
            template.Fields.AddFieldsRow(row);
            return row;
        }

        private static CTemplateDataset.LookupValuesRow AddLookupValue(CTemplateDataset template, long id, CTemplateDataset.FieldsRow field, string value, long? parentID)
        {
            CTemplateDataset.LookupValuesRow row = template.LookupValues.NewLookupValuesRow();
            row.LookupID = id;
            row.FieldID = field.FieldID;
            row.Value = value;
            row.SortOrder = 1;
            if (parentID.HasValue)
            {
                row.ParentLookupID = parentID.Value;
            }
            template.LookupValues.AddLookupValuesRow(row);
            return row;
        }

        [Fact]
        public void DeletedSubItemIsLeftOutWhenSubItemsAreReordered()
        {
            CDocDataSet doc = new CDocDataSet();
            for (int i = 0; i < 4; i++)
            {
                CDocDataSet.DocsRow row = doc.Docs.NewDocsRow();
                row.DocID = -1 - i;
                row.Reference = "R" + i;
                row.Ordinal = i;
                doc.Docs.AddDocsRow(row);
            }
            doc.AcceptChanges();
            doc.Docs[2].Delete();

            doc.OffsetOrdinal("R1", 1);
            doc.EnsureConsecutiveSubItemOrdinal();

            Assert.Equal(new[] { "R3", "R1" }, doc.GetOrderedSubItems().ConvertAll(r => r.Reference).ToArray());
            Assert.Equal(2, doc.Docs[1].Ordinal);
        }
    }
}
