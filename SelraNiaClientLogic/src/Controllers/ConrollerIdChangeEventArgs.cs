/*
 * Carries a user ID plus an old and a new ID in a mutable EventArgs, for handlers of an ID change.
 * The constructor fills all three properties, and each property reads or writes its private field
 * without any checks.
 */
using System;

namespace SelraNia.Client.Logic.Controllers
{
    public class ConrollerIdChangeEventArgs : EventArgs
    {

        #region F I E L D S

        long m_userID;
        long m_oldID;
        long m_newID;
        #endregion

        #region C O N S T R U C T O R S


        public ConrollerIdChangeEventArgs(long userID, long oldId, long newId)
        {
            UserID = userID;
            OldID = oldId;
            NewID = newId;
        }

        #endregion

        #region P R O P E R T I E S

        public long UserID
        {
            get { return m_userID; }
            set { m_userID = value; }
        }

        public long OldID
        {
            get { return m_oldID; }
            set { m_oldID = value; }
        }

        public long NewID
        {
            get { return m_newID; }
            set { m_newID = value; }
        }

        #endregion
    }
}
