using System;

using SelraNia.Common.Types;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Class containing identification information about an item and its type currently opened in an <see cref="SelraNia.Client.View.EntityView"/> instance.
    /// </summary>
    public class EntityViewDetails
    {
        /// <summary>
        /// Every field is mutable, so one instance can be re-pointed at another user, entity or
        /// view type.
        /// </summary>
        private Int64 m_userID;
        private Int64 m_entityID;
        private ViewType m_viewType;

        /// <summary>
        /// Gets or sets the user identifier in the database of the current document owner.
        /// </summary>
        public Int64 UserID
        {
            get { return m_userID; }
            set { m_userID = value; }
        }

        /// <summary>
        /// Get or sets the item id in the database of the item currently opened in the client.
        /// </summary>
        public Int64 EntityID
        {
            get { return m_entityID; }
            set { m_entityID = value; }
        }

        /// <summary>
        /// Gets or sets the view type of the item currently opened in the client.
        /// </summary>
        public ViewType EntityViewType
        {
            get { return m_viewType; }
            set { m_viewType = value; }
        }

        public EntityViewDetails(Int64 userID, Int64 entityID, ViewType viewType)
        {
            m_viewType = viewType;
            m_userID = userID;
            m_entityID = entityID;
        }
    }
}
