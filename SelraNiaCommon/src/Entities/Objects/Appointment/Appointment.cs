/*
 * Plain data for creating an appointment: owner, template, recipients, start, subject, location,
 * plain and HTML description, a format path and a calendar reference.
 */
using System;

namespace SelraNia.Common.Entities.Objects.Appointment
{
    public class Appointment
    {
        public long UserID { get; set; }

        public long TemplateID { get; set; }

        public String[] Recipients { get; set; }

        public DateTime StartDate { get; set; }

        public String Subject { get; set; }

        public String Location { get; set; }

        public String Description { get; set; }

        public String DescriptionHTML { get; set; }

        public String FormatPath { get; set; }

        public String CalendarReference { get; set; }
    }
}
