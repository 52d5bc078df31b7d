// Stands in for the SelraNia server's TemplateAPI.asmx (SOAP namespace http://selrania.com/webservices/).
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using System.Xml.Serialization;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The template (type) service.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "TemplateAPISoap", Namespace = Namespace)]
    public class TemplateAPI : ServiceBase
    {
        [WebMethod]
        [return: XmlArrayItem("CTemplateDataset")]
        public CTemplateDataset[] GetClientTemplate(long accountID, long templateID)
        {
            long account = Account(accountID);
            return Read(() => new[] { Templates.View(Templates.Get(templateID), account) });
        }

        [WebMethod]
        [return: XmlArrayItem("CTemplateDataset")]
        public CTemplateDataset[] GetClientTemplates(long accountID, long[] templateIDs)
        {
            long account = Account(accountID);
            return Read(() => (templateIDs ?? new long[0]).Select(Templates.Find).Where(t => t != null).Select(t => Templates.View(t, account)).ToArray());
        }

        /// <summary>
        /// The templates that are new or newer than the caller's time stamps (-1: no longer there).
        /// </summary>
        [WebMethod]
        public EntityIDDataSet GetNewestVersionsTemplates(long userID, EntityIDDataSet exisitingItemsAndTimeStamps)
        {
            Account(userID);
            return Read(() => Newer(exisitingItemsAndTimeStamps));
        }

        [WebMethod]
        [return: XmlArrayItem("CTemplateDataset")]
        public CTemplateDataset[] GetNewestVersionsTemplatesThick(long userID, EntityIDDataSet exisitingItemsAndTimeStamps)
        {
            long account = Account(userID);
            return Read(() => Newer(exisitingItemsAndTimeStamps).IDS.Where(r => r.TStamp >= 0)
                .Select(r => Templates.View(Templates.Find(r.EntityID), account)).ToArray());
        }

        private static EntityIDDataSet Newer(EntityIDDataSet existing)
        {
            Dictionary<long, int> known = (existing == null ? new EntityIDDataSet.IDSRow[0] : existing.IDS.ToArray())
                .GroupBy(r => r.EntityID).ToDictionary(g => g.Key, g => g.First().IsTStampNull() ? 0 : g.First().TStamp);
            EntityIDDataSet result = new EntityIDDataSet();
            foreach (CTemplateDataset template in S.Templates)
            {
                CTemplateDataset.TemplateRow row = template.Template[0];
                int stamp;
                if (!known.TryGetValue(row.TemplateID, out stamp) || stamp < row.TStamp)
                {
                    result.IDS.AddIDSRow(row.TemplateID, row.TStamp);
                }
            }
            foreach (long id in known.Keys.Where(id => Templates.Find(id) == null))
            {
                result.IDS.AddIDSRow(id, -1);
            }
            result.AcceptChanges();
            return result;
        }

        /// <summary>
        /// The templates in the state asked for; with access rights given, only those the account
        /// has one of (ADMINISTRATOR or CanEditEntry: the templates it may edit; CanRunEntry: those
        /// it may use).
        /// </summary>
        [WebMethod]
        public CEntityList GetAllAvailableTemplates(long accountID, TemplateAccessRightsEnum[] accessRights, TemplateState templateState)
        {
            long account = Account(accountID);
            return Read(() =>
            {
                CEntityList list = new CEntityList();
                foreach (CTemplateDataset template in S.Templates)
                {
                    bool disabled = Templates.Disabled(template);
                    if ((templateState == TemplateState.Active && disabled) || (templateState == TemplateState.Disabled && !disabled))
                    {
                        continue;
                    }
                    CTemplateDataset.TemplateRow row = Templates.View(template, account).Template[0];
                    TemplateAccessRightsEnum right = row.CanEdit ? TemplateAccessRightsEnum.ADMINISTRATOR : TemplateAccessRightsEnum.CanRunEntry;
                    bool wanted = accessRights == null || accessRights.Length == 0 || accessRights.Any(r =>
                        r == TemplateAccessRightsEnum.CanRunEntry || ((r == TemplateAccessRightsEnum.ADMINISTRATOR || r == TemplateAccessRightsEnum.CanEditEntry) && row.CanEdit));
                    if (wanted)
                    {
                        long owner = row.IsNull("OwnerID") ? 0 : row.OwnerID;
                        list.List.AddListRow(row.TemplateID, row.TStamp, row.Name, Users.Name(owner), Users.IsGroup(owner), row.IsFavorite,
                            row.CanEdit, row.CanEdit, row.CanUse, row.CanEdit, (int)right, row.DocType, !disabled);
                    }
                }
                list.AcceptChanges();
                return list;
            });
        }

        [WebMethod]
        [return: XmlArrayItem("CTemplateDataset")]
        public CTemplateDataset[] CreateTemplateAndFields(long userID, CTemplateDataset dsTemplate)
        {
            long account = Account(userID);
            return Change(() =>
            {
                dsTemplate.Template[0].TemplateID = 0;
                CTemplateDataset template = Templates.Save(dsTemplate, account);
                // A new template the client marks as a favourite (as its template factory does) is one of the creator's.
                if (!dsTemplate.Template[0].IsNull("IsFavorite") && dsTemplate.Template[0].IsFavorite)
                {
                    Favorites.Add(account, "Template", new[] { template.Template[0].TemplateID });
                }
                return new[] { Templates.View(template, account) };
            });
        }

        [WebMethod]
        [return: XmlArrayItem("CTemplateDataset")]
        public CTemplateDataset[] UpdateTemplatesAndFields(long userID, [XmlArrayItem("CTemplateDataset")] CTemplateDataset[] dsTemplates)
        {
            long account = Account(userID);
            return Change(() => (dsTemplates ?? new CTemplateDataset[0]).Select(t => Templates.View(Templates.Save(t, account), account)).ToArray());
        }

        [WebMethod]
        public void EnableTemplates(long accountID, long[] templateIDs, bool enable)
        {
            long account = Account(accountID);
            Change(() =>
            {
                foreach (long id in templateIDs ?? new long[0])
                {
                    CTemplateDataset template = Templates.Get(id);
                    if (!Templates.View(template, account).Template[0].CanEdit)
                    {
                        throw Fail(ServerErrorCodes.NO_PERMISSION, "User #" + account + " may not change template #" + id + ".");
                    }
                    template.Template[0].Disabled = !enable;
                    template.Template[0].TStamp = template.Template[0].TStamp + 1;
                    template.AcceptChanges();
                }
            });
        }

        [WebMethod]
        public void AddToFavorites(long userID, long templateID)
        {
            long account = Account(userID);
            Change(() =>
            {
                Templates.Get(templateID);
                Favorites.Add(account, "Template", new[] { templateID });
            });
        }

        [WebMethod]
        public void RemoveFromFavorites(long userID, long templateID)
        {
            long account = Account(userID);
            Change(() => Favorites.Remove(account, "Template", new[] { templateID }));
        }
    }
}
