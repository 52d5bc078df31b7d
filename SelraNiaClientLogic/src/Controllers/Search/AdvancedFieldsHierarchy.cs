/*
 * Builds a fixed two-level tree of search fields in memory and hands it out through FieldsList.
 * Group nodes own an AdvancedFieldList of children. Leaves carry a relations string with a data
 * type and a null child list. The constructor reaches each group through the name indexer on
 * AdvancedFieldList, so every chain of lookups depends on the exact, case-sensitive names added
 * just before it. BuildFoldersHierarchy extends a group node with one node per folder and asks the
 * server for each folder's subfolders as it goes.
 */
using System;
using System.Collections.Generic;

using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Types;
using SelraNia.Common.DataSets;

namespace SelraNia.Client.Logic.Controllers.Search
{
    /// <summary>
    /// Fixed tree of relation fields for advanced search: group nodes have children, leaves carry a
    /// relations string and data type.
    /// </summary>
    public class AdvancedFieldsHierarchy
    {
        #region INNER CLASSES

        /// <summary>
        /// One node of the tree; it is a group or a leaf only according to whether Children was
        /// given a list.
        /// </summary>
        public class AdvancedField
        {
            /// <summary>
            /// Null for leaves built with the dataType-only constructor, so code walking the tree
            /// must check it before iterating or adding.
            /// </summary>
            public AdvancedFieldList Children
            {
                get { return m_children; }
                set { m_children = value; }
            }

            public string RelationsString
            {
                get { return m_relationsString; }
                set { m_relationsString = value; }
            }

            public FieldDataTypeEnum DataType
            {
                get { return m_dataType; }
                set { m_dataType = value; }
            }

            public string EnumType
            {
                get { return m_enumType; }
                set { m_enumType = value; }
            }

            /// <summary>
            /// Full constructor; every other overload ends here or in the enumType overload,
            /// passing null for whatever it lacks.
            /// </summary>
            public AdvancedField(string relationsString, AdvancedFieldList children, FieldDataTypeEnum dataType, string enumType)
            {
                m_children = children;
                m_relationsString = relationsString;
                m_dataType = dataType;
                m_enumType = enumType;
            }

            /// <summary>
            /// Leaves the data type at the enum's default value.
            /// </summary>
            public AdvancedField(string relationsString, AdvancedFieldList children, string enumType)
            {
                m_children = children;
                m_relationsString = relationsString;
                m_enumType = enumType;
            }

            /// <summary>
            /// Typed node with no enum type name.
            /// </summary>
            public AdvancedField(string relationsString, AdvancedFieldList children, FieldDataTypeEnum dataType)
                : this(relationsString, children, dataType, null)
            {

            }

            /// <summary>
            /// Group node: the null resolves to the string enumType overload, since the enum
            /// parameter cannot take null, so DataType stays at its default and EnumType is null.
            /// </summary>
            public AdvancedField(string relationsString, AdvancedFieldList children)
                : this(relationsString, children, null)
            {

            }

            /// <summary>
            /// Leaf: children and enum type are both null.
            /// </summary>
            public AdvancedField(string relationsString, FieldDataTypeEnum dataType)
                : this(relationsString, null, dataType)
            {
            }

            /// <summary>
            /// The setters accept any value, including null, with no checks, so a node can be
            /// switched between group and leaf after construction.
            /// </summary>
            AdvancedFieldList m_children;
            FieldDataTypeEnum m_dataType;
            string m_enumType;
            string m_relationsString;
        }

        public class AdvancedFieldList : List<AdvancedField>

        {
            /// <summary>
            /// Linear search returning the first node with this relations string, or null; with
            /// duplicate names only the first is found.
            /// </summary>
            public AdvancedField this [string relationsString]
            {
                get
                {
                    // Uses the string == operator, which is ordinal and case-sensitive, so
                    // "doc.parent.id" does not find "Doc.Parent.ID".
                    foreach (AdvancedField advancedField in this)
                    {
                        if (advancedField.RelationsString == relationsString)
                            return advancedField;
                    }
                    // A missing name gives null, and the constructor's next chained .Children then
                    // throws NullReferenceException.
                    return null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the live list, not a copy, so callers that add or remove nodes change the tree
        /// for every later reader.
        /// </summary>
        public AdvancedFieldList FieldsList
        {
            get { return m_advancedFields; }
        }


        public AdvancedFieldsHierarchy()
        {
            m_advancedFields = new AdvancedFieldList();

            #region All Relations Self

            // Nodes are found again by name right after adding, so each name must be unique among
            // its siblings.
            m_advancedFields.Add(new AdvancedField("AllRelations", new AdvancedFieldList()));

            // Every line re-walks its path from the root by linear search, which stays cheap
            // because the tree holds one root, four groups and fourteen leaves.
            m_advancedFields["AllRelations"].Children.Add(new AdvancedField("AllRelationsParent", new AdvancedFieldList()));
            // ID leaves are FLOAT and the text leaves are TEXT; the two Match leaves are the only
            // BOOL fields.
            m_advancedFields["AllRelations"].Children["AllRelationsParent"].Children.Add(new AdvancedField("Doc.Parent.ID", FieldDataTypeEnum.FLOAT));
            m_advancedFields["AllRelations"].Children["AllRelationsParent"].Children.Add(new AdvancedField("Doc.Parent.Subject", FieldDataTypeEnum.TEXT));
            m_advancedFields["AllRelations"].Children["AllRelationsParent"].Children.Add(new AdvancedField("Doc.Parent.DescriptionText", FieldDataTypeEnum.TEXT));
            // Only the Parent and Ancestor groups have a Match field; Child and Descendant do not.
            m_advancedFields["AllRelations"].Children["AllRelationsParent"].Children.Add(new AdvancedField("Doc.Parent.Match", FieldDataTypeEnum.BOOL));

            m_advancedFields["AllRelations"].Children.Add(new AdvancedField("AllRelationsChild", new AdvancedFieldList()));
            m_advancedFields["AllRelations"].Children["AllRelationsChild"].Children.Add(new AdvancedField("Doc.Child.ID", FieldDataTypeEnum.FLOAT));
            m_advancedFields["AllRelations"].Children["AllRelationsChild"].Children.Add(new AdvancedField("Doc.Child.Subject", FieldDataTypeEnum.TEXT));
            m_advancedFields["AllRelations"].Children["AllRelationsChild"].Children.Add(new AdvancedField("Doc.Child.DescriptionText", FieldDataTypeEnum.TEXT));

            m_advancedFields["AllRelations"].Children.Add(new AdvancedField("AllRelationsAncestor", new AdvancedFieldList()));
            m_advancedFields["AllRelations"].Children["AllRelationsAncestor"].Children.Add(new AdvancedField("Doc.Ancestor.ID", FieldDataTypeEnum.FLOAT));
            m_advancedFields["AllRelations"].Children["AllRelationsAncestor"].Children.Add(new AdvancedField("Doc.Ancestor.Subject", FieldDataTypeEnum.TEXT));
            m_advancedFields["AllRelations"].Children["AllRelationsAncestor"].Children.Add(new AdvancedField("Doc.Ancestor.DescriptionText", FieldDataTypeEnum.TEXT));
            m_advancedFields["AllRelations"].Children["AllRelationsAncestor"].Children.Add(new AdvancedField("Doc.Ancestor.Match", FieldDataTypeEnum.BOOL));

            m_advancedFields["AllRelations"].Children.Add(new AdvancedField("AllRelationsDescendant", new AdvancedFieldList()));
            m_advancedFields["AllRelations"].Children["AllRelationsDescendant"].Children.Add(new AdvancedField("Doc.Descendant.ID", FieldDataTypeEnum.FLOAT));
            m_advancedFields["AllRelations"].Children["AllRelationsDescendant"].Children.Add(new AdvancedField("Doc.Descendant.Subject", FieldDataTypeEnum.TEXT));
            m_advancedFields["AllRelations"].Children["AllRelationsDescendant"].Children.Add(new AdvancedField("Doc.Descendant.DescriptionText", FieldDataTypeEnum.TEXT));

            #endregion
        }


        /// <summary>
        /// Adds one child node per folder, then recurses into each folder's subfolders through the
        /// server API.
        /// </summary>
        private void BuildFoldersHierarchy(AdvancedField parentField, FolderDataSet folders)
        {
            // Ends the recursion, so a folder with no subfolders adds nothing below its own node
            // and the depth follows the folder nesting.
            if (folders.ABFolders.Rows.Count == 0)
                return;
            FolderDataSet subfolders;
            foreach (FolderDataSet.ABFoldersRow folder in folders.ABFolders)
            {
                // Gives the new node an empty child list, which the recursive call below needs
                // because it adds straight into Children.
                parentField.Children.Add(new AdvancedField(folder.Name, new AdvancedFieldList()));
                // Makes one server call per folder at every level, so a tree of n folders costs n
                // calls; the user id comes from the proxy's delegate agent.
                subfolders = ClientProxy.Instance.FolderAPI.GetSubFolders(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, folder.FolderID);
                // Looked up by name, so two sibling folders with the same name put both subtrees
                // under the first node.
                BuildFoldersHierarchy(parentField.Children[folder.Name], subfolders);
            }
        }

        /// <summary>
        /// Root list, filled once in the constructor.
        /// </summary>
        AdvancedFieldList m_advancedFields;
    }
}
