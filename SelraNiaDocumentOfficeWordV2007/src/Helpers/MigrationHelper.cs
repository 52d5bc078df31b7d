/*
 * Finds, reads and removes legacy CDocDataSet XML nodes in a Word document, and strips two VSTO
 * custom properties. ShouldMigrate checks for such nodes, GetAllCDocNodes and GetGuidFromNode read
 * their DocGUID attribute, and DeleteAllCDocNodes removes them along with shapes in their first
 * table cell. Any GUIDs needed must be read before deletion, since deleted nodes are gone. The
 * checking and deleting methods log failures instead of throwing, while GetGuidFromNode throws
 * when the attribute is missing.
 */
using SelraNia.Common.Logging;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace SelraNia.Document.Office.Word.V2007.Helpers
{
    using Word = Microsoft.Office.Interop.Word;

    public static class MigrationHelper
    {
        #region Consts

        private const string CDocNodeName = "CDocDataSet";
        private const string GuidNodeName = "DocGUID";

        #endregion

        #region Public methods

        /// <summary>
        /// Any COM error while reading the nodes is logged and treated as no migration needed.
        /// </summary>
        public static bool ShouldMigrate(Word.Document document)
        {
            try
            {
                if (document.XMLNodes == null || document.XMLNodes.Count == 0)
                {
                    return false;
                }   

                foreach (Word.XMLNode node in document.XMLNodes)
                {
                    if (node.BaseName == CDocNodeName)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (System.Exception ex)
            {
                Log.ClientLog.Error("Couldn't find if migration is needed.", ex);
            }

            return false;
        }

        /// <summary>
        /// Runs lazily as an iterator, so the checks happen only when enumeration starts. Unlike
        /// ShouldMigrate, its errors reach the enumerating caller. Each yielded item is a
        /// Word.XMLNode.
        /// </summary>
        public static IEnumerable GetAllCDocNodes(Word.Document document)
        {
            if (document.XMLNodes == null || document.XMLNodes.Count == 0)
            {
                yield break;
            }

            foreach (Word.XMLNode node in document.XMLNodes)
            {
                if (node.BaseName == CDocNodeName)
                {
                    yield return node;
                }
            }
        }

        public static void DeleteAllCDocNodes(Word.Document document)
        {
            try
            {
                // The XMLNodes collection is 1-based and shrinks on delete, so i advances only
                // past kept nodes. For nodes A, CDoc, B: i=1 keeps A, i=2 deletes CDoc, and B then
                // moves into slot 2 and is checked next.
                int i = 1;
                while (i <= document.XMLNodes.Count)
                {
                    if (document.XMLNodes[i].BaseName == CDocNodeName)
                    {
                        // Shapes are removed before the node, while its Range can still be
                        // reached.
                        DeleteProblematicShapes(document.XMLNodes[i].Range);                        
                        document.XMLNodes[i].Delete();
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure stops the loop, so nodes after the failing one stay in the document.
                Log.ClientLog.Error("Couldn't delete CDoc nodes", ex);
            }
        }

        private static void DeleteProblematicShapes(Word.Range range)
        {
            // There are some problematic shapes in old CDoc nodes. 
            // In some cases, in upgraded CActions these shapes appear twice, so it's better to remove them beforehand.
            // We don't delete only inline shapes, because they're hidden inside the XMLNode anomalies.
            try
            {
                // Only shapes in the first cell of the node's range are deleted, and any error
                // here is ignored so the node deletion still goes ahead.
                if (range.Cells != null && range.Cells.Count > 0)
                {
                    if (range.Cells[1].Range.ShapeRange != null && range.Cells[1].Range.ShapeRange.Count > 0)
                    {
                        range.Cells[1].Range.ShapeRange.Delete();
                    }
                }

            }
            catch { }
           
        }

        public static void DeleteVSTOCustomProperties(Word.Document document)
        {
            try
            {
                if (document.CustomDocumentProperties != null)
                {
                    // The COM object is cast to the Office core DocumentProperties type to reach
                    // its Count, indexer and Delete members.
                    DocumentProperties customProperties = (DocumentProperties)document.CustomDocumentProperties;
                    DeleteCustomProperty(customProperties, "_AssemblyName");
                    DeleteCustomProperty(customProperties, "_AssemblyLocation");
                }
            }

            catch
            {
                // Failure is logged only at debug level, and the document is left as it is.
                Log.ClientLog.Debug("Couldn't remove VSTO custom props.");
            }
        }

        private static void DeleteCustomProperty(DocumentProperties customProperties, string propertyName)
        {
            if (customProperties == null)
            {
                return;
            }

            DocumentProperty propToDelete = null;
            // The indexer takes an object, so the 1-based index is kept boxed and re-boxed each
            // step; the loop stops at the first property whose name matches exactly.
            for (object i = 1; (int)i <= customProperties.Count && propToDelete == null; i = (int)i + 1)
            {
                DocumentProperty prop = customProperties[i];
                if (prop.Name == propertyName)
                {
                    propToDelete = prop;
                }
            }

            // Deleting after the loop keeps the collection unchanged while it is being walked.
            if (propToDelete != null)
            {
                propToDelete.Delete();
            }
        }

        public static string GetGuidFromNode(Word.XMLNode node)
        {
            return GetAttributeValue(node, GuidNodeName);
        }

        #endregion Public methods

        #region Methods

        /// <exception cref="System.ArgumentOutOfRangeException">Attribute [<paramref name="attributeName"/>] does not exist in the given node.</exception>   
        private static string GetAttributeValue(Word.XMLNode node, string attributeName)
        {
            ExceptionHelper.ThrowIfArgumentNull(node, "node");
            ExceptionHelper.ThrowIfArgumentNull(attributeName, "attributeName");

            Word.XMLNode attribute = GetAttribute(node, attributeName);
            // A missing attribute is an error here rather than a null result.
            if (attribute == null)
            {
                throw new System.ArgumentOutOfRangeException("attributeName", attributeName,
                    "Attribute [" + attributeName + "] does not exist in the given node");
            }

            return attribute.NodeValue;
        }

        private static Word.XMLNode GetAttribute(Word.XMLNode node, string attributeName)
        {
            ExceptionHelper.ThrowIfArgumentNull(node, "node");
            ExceptionHelper.ThrowIfArgumentNull(attributeName, "attributeName");

            // Returns the first attribute whose BaseName matches by case-sensitive comparison, or
            // null when none does.
            foreach (Word.XMLNode attribute in node.Attributes)
            {
                if (attribute.BaseName == attributeName)
                {
                    return attribute;
                }
            }

            return null;
        }

        #endregion Methods
    }
}
