/*
 * Picks the concrete validator for a document dataset and hands it the dataset, its template and,
 * in the user-aware overloads, the user ID. The choice depends on the primary document's type, on
 * whether its DocID is negative, and for Tasks on partOfDocument; unsupported combinations throw
 * NotSupportedException. The overloads chain: the ValidatorType overload delegates Auto and
 * Runtime to the user overload, which calls the basic one and then sets UserID.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Common.Validation
{
    public static class ValidatorFactory
    {
        public static IValidator GetValidator(CDocDataSet validatedData, CTemplateDataset dataTemplate, bool partOfDocument)
        {
            BaseValidator validator = null;
            // A negative DocID selects the publish validators and any other DocID the update
            // validators; for example, a Task with DocID -1 and partOfDocument true gets
            // DocumentActionMailPublishValidator.
            if (validatedData.PrimaryDoc.DocID < 0)
            {
                switch ((DocTypeEnum)validatedData.PrimaryDoc.DocType)
                {
                    case DocTypeEnum.Task:
                        if (partOfDocument) { validator = new DocumentActionMailPublishValidator(); }
                        else { validator = new ActionMailPublishValidator(); }
                        break;
                    // The Meeting branch ignores partOfDocument.
                    case DocTypeEnum.Meeting:
                        validator = new ActionDocPublishValidator();
                        break;
                    // Document types other than Task and Meeting are rejected here and in the
                    // update branch.
                    default: throw new NotSupportedException();
                }
            }
            else
            {
                switch ((DocTypeEnum)validatedData.PrimaryDoc.DocType)
                {
                    case DocTypeEnum.Task:
                        if (partOfDocument) { validator = new DocumentActionMailUpdateValidator(); }
                        else { validator = new ActionMailUpdateValidator(); }
                        break;
                    case DocTypeEnum.Meeting:
                        validator = new ActionDocUpdateValidator();
                        break;
                    default: throw new NotSupportedException();
                }
            }

            // Data and template are assigned on every path that reaches here; this overload does
            // not set UserID.
            validator.ValidatedData = validatedData;
            validator.DataTemplate = dataTemplate;
            return validator;
        }

        /// <summary>
        /// Vrací validátor s nastiveným požadavkem na kontrolu zadaného data (validatorType)
        /// hodnota ValidatorType.Auto má stejný efekt jako GetValidator(long userId, CDocDataSet validatedData, CTemplateDataset dataTemplate, bool partOfDocument)
        /// </summary>
        /// <param name="userId">id uživatele pro kontrolu aktivit </param>
        /// <param name="validatedData">dataset se záznamem ke kontrole </param>
        /// <param name="dataTemplate">šablona k validatedData pro získání popisu polí a závislostí polí</param>
        /// <param name="partOfDocument"></param>
        /// <param name="validatorType">požadavek pro typ validátoru (ValidatorType.Auto, ValidatorType.CompleteActionMail)</param>
        /// <returns>Validator pro záznam typu Action nebo ActionDoc </returns>
        public static IValidator GetValidator(long userId, CDocDataSet validatedData, CTemplateDataset dataTemplate, bool partOfDocument, ValidatorType validatorType)
        {
            BaseValidator validator = null;

            switch (validatorType)
            {
                case ValidatorType.Auto:
                case ValidatorType.Runtime:
                    return GetValidator(userId, validatedData, dataTemplate, partOfDocument);
                // Only CompleteActionMail skips the type and DocID selection, returning
                // ActionMailCompleteValidator for any document type.
                case ValidatorType.CompleteActionMail:
                    validator = new ActionMailCompleteValidator();
                    break;
                // Any ValidatorType other than Auto, Runtime or CompleteActionMail throws
                // NotSupportedException.
                default: throw new NotSupportedException();
            }

            validator.ValidatedData = validatedData;
            validator.DataTemplate = dataTemplate;
            validator.UserID = userId;

            return validator;
        }

        public static IValidator GetValidator(long userId, CDocDataSet validatedData, CTemplateDataset dataTemplate, bool partOfDocument)
        {
            BaseValidator validator = null;
            // The cast holds because the basic overload only builds BaseValidator subclasses and
            // otherwise throws.
            validator = (BaseValidator)GetValidator(validatedData, dataTemplate, partOfDocument);

            validator.UserID = userId;

            return validator;
        }

    }
}
