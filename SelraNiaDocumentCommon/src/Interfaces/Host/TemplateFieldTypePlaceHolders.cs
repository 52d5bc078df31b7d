/*
 * Builds the localized placeholder text for a template field by wrapping a name between the start
 * and end markers taken from the PlaceHolders resources for the given culture.
 */
using System;
using System.Text;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Shared.Resources.Lists;
using System.Globalization;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public static class TemplateFieldTypePlaceHolders
  {
    public static String GetTemplateFieldPlaceHolder(TemplateFieldType fieldType, CultureInfo placeHolderCalture)
    {
      // The field's enum name is the key into the TemplateFieldType resource set, so Subject looks
      // up the localized text stored under "Subject".
      return String.Format(PlaceHolders.ResourceManager.GetString("PlaceHolderStart", placeHolderCalture) + "{0}" +
                                                PlaceHolders.ResourceManager.GetString("PlaceHolderEnd", placeHolderCalture),
                                                SelraNia.Shared.Resources.Enums.TemplateFieldType.ResourceManager.GetString(fieldType.ToString(), placeHolderCalture));
    }

    public static String GetTemplateFieldPlaceHolder(String customFieldName, CultureInfo placeHolderCalture)
    {
      // Custom fields insert the CustomFieldPlaceHolderMiddle marker after the start marker and
      // use the given name as it is, without localization.
      return String.Format(PlaceHolders.ResourceManager.GetString("PlaceHolderStart", placeHolderCalture) + PlaceHolders.ResourceManager.GetString("CustomFieldPlaceHolderMiddle", placeHolderCalture) +
                                                "{0}" +
                                                PlaceHolders.ResourceManager.GetString("PlaceHolderEnd", placeHolderCalture), customFieldName);
    }
  }
}
