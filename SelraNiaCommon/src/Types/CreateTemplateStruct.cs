/*
 * Carries the owner ID, name and right-to-left flag for a new template. Validate rejects a null or
 * blank name and passes the name to Validation.CheckExceedMaxLength with a 255-character limit.
 */
using System;
using SelraNia.Common.Utilities;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Types {
    using Validation = SelraNia.Common.Utilities.Validation;

    /// <summary>
    /// Used for [CreateTemplate]
    /// </summary>
    public struct CreateTemplateStruct {

        public long OwnerID;
        public string Name;
        public bool IsRightToLeft;

        public void Validate() {
            // Trim makes a whitespace-only name such as "   " count as missing, so it fails with
            // MISSING_REQUIRED_FIELDS before the length check runs.
            if (this.Name == null || this.Name.Trim().Equals(String.Empty))
                throw new LogicException(Validations.ErrorTemplateMustHaveName, ServerErrorCodes.MISSING_REQUIRED_FIELDS);

            Validation.CheckExceedMaxLength(this.Name, 255, "TemplateName");
        }
    }
}
