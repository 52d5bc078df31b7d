/*
 * Remembers, per user ID and document type, which type ID and name were last chosen. Set creates
 * the user's inner map on first use and overwrites any earlier choice for the same pair. Get never
 * returns null: it hands back a new SelectedType with TypeID 0 and a null TypeName when nothing
 * was stored.
 */
using System.Collections.Generic;
using System.Diagnostics;
using SelraNia.Common.Types;

namespace SelraNia.Office.OutlookAddIn.UI
{
    [DebuggerDisplay("ID: {TypeID}, Name: {TypeName}")]
    internal class SelectedType
    {
        public long TypeID { get; set; }
        public string TypeName { get; set; }
    }

    internal class SelectedTypeMemory
    {
        private readonly Dictionary<long, Dictionary<DocTypeEnum, SelectedType>> _dict = new Dictionary<long, Dictionary<DocTypeEnum, SelectedType>>();

        public void Set(long userId, DocTypeEnum docType, long typeId, string typeName)
        {
            if (!_dict.ContainsKey(userId))
            {
                _dict.Add(userId, new Dictionary<DocTypeEnum, SelectedType>());
            }

            var t = new SelectedType { TypeID = typeId, TypeName = typeName };

            if (!_dict[userId].ContainsKey(docType))
            {
                _dict[userId].Add(docType, t);
            }
            else
            {
                _dict[userId][docType] = t;
            }
        }

        public SelectedType Get(long userId, DocTypeEnum docType)
        {
            SelectedType sel = null;

            if (_dict.ContainsKey(userId) && _dict[userId].ContainsKey(docType))
            {
                sel = _dict[userId][docType];
            }
            
            if(sel == null)
            {
                // Example: Get for a user never passed to Set yields an object with TypeID 0 and
                // TypeName null, not null itself.
                sel = new SelectedType();
            }

            return sel;
        }
    }
}
