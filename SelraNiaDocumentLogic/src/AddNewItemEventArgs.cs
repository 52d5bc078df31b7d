/*
 * Event data for adding a new item, holding a single type ID that is given at construction and
 * stays writable through TypeId.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace SelraNia.Document.Logic
{
    /// <summary>
    ///   新增项目事件参数
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
    public class AddNewItemEventArgs : EventArgs
    {
        //-----------------------------------------------------------
        #region # 字段及属性、构造函数

        private long _typeId;
        /// <summary>
        ///   TypeID
        /// </summary>
        public long TypeId
        {
            get { return _typeId; }
            set { _typeId = value; }
        }
        /// <summary>
        ///   构造函数
        /// </summary>
        public AddNewItemEventArgs(long typeId)
        {
            // No range check is made; any long value, zero included, is kept as given.
            _typeId = typeId;
        }

        #endregion
    }
}
