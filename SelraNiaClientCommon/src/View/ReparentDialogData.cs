/*
 * Tree node with an ID, a caption, a parent ID and child nodes. The constructor starts with an
 * empty Children list and leaves ParentId at 0 until it is set.
 */
using System.Collections.Generic;
namespace SelraNia.Client.Common.View
{
    public class ReparentDialogData
    {
        long m_id;
        string m_caption;
        List<ReparentDialogData> m_children;
        long m_parentId;

        public long ID { get { return m_id; } set { m_id = value; } }
        public string Caption { get { return m_caption; } set { m_caption = value; } }
        public List<ReparentDialogData> Children { get { return m_children; } set { m_children = value; } }
        public long ParentId { get { return m_parentId; } set { m_parentId = value; } }

        public ReparentDialogData(long id, string caption)
        {
            m_id = id;
            m_caption = caption;
            m_children = new List<ReparentDialogData>();
        }
    }
}
