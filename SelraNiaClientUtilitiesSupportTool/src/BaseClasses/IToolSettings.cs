namespace SelraNia.Client.Utilities.SupportTool.BaseClasses {
   /// <summary>
   /// Marks the settings object of a support tool (see BaseToolSettings).
   /// </summary>
   public interface IToolSettings {
   }
}
