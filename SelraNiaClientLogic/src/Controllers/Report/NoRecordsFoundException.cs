/*
 * Exception type that carries no message or data of its own.
 */
namespace SelraNia.Client.Logic.Controllers.Report
{
    using System;

    public class NoRecordsFoundException : ApplicationException
    {
        public NoRecordsFoundException()
        {
        }
    }
}
