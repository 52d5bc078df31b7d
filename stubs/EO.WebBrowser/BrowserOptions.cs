// Stands in for EO.WebEngine.BrowserOptions (Essential Objects): the options a view is given.
namespace EO.WebEngine
{
    public class BrowserOptions
    {
        public bool EnableWebSecurity { get; set; } = true;
    }
}
