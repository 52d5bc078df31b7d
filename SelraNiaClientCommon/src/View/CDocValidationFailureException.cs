/*
 * Message-less serializable exception whose type alone signals a failed validation.
 */
using System;

namespace SelraNia.Client.Common.View
{
    [Serializable]
    public class CDocValidationFailureException : Exception
    {
        public CDocValidationFailureException() : base()
        { }
    }
}
