/*
 * Translates between document types and mail types for the three kinds both enums share: Task,
 * Meeting and Decision.
 */
namespace SelraNia.Common.Types
{
    public class EnumConvert
    {
        #region Public Methods

        public static ABMailType ToABMailType( DocTypeEnum docType )
        {
            switch (docType)
            {
                case DocTypeEnum.Task : return ABMailType.Task;
                case DocTypeEnum.Meeting : return ABMailType.Meeting;
                case DocTypeEnum.Decision : return ABMailType.Decision;
                default : return ABMailType.NonAB;
            }
        }

        public static DocTypeEnum ToDocTypeEnum(ABMailType mailType)
        {
            switch(mailType)
            {
                case ABMailType.Task : return DocTypeEnum.Task;
                case ABMailType.Meeting : return DocTypeEnum.Meeting;
                case ABMailType.Decision : return DocTypeEnum.Decision;
                default : return DocTypeEnum.None;
            }
        }
        #endregion
    }
}
