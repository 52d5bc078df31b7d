/*
 * Wraps one built-in Office command bar control that is found by its type and id. The constructor
 * does the lookup once, and the Click event passes handlers straight to that control's own Click
 * event.
 */
namespace SelraNia.Office.Common.Toolbar
{
    using SelraNia.Common.Logging;

    using Microsoft.Office.Core;

    /// <summary>
    /// Wraps a built-in Office command bar control.
    /// </summary>
    public class ToolbarBuiltInControl
    {
        private string _controlId;
        private CommandBarControl _control;
        private MsoControlType _controlType;
        private Microsoft.Office.Core.CommandBars _applicationCommandBars;
        public string ControlId
        {
            get {
                return _controlId;
            }
            set {
                _controlId = value;
            }
        }
        public ToolbarBuiltInControl(string controlId, MsoControlType controlType, Microsoft.Office.Core.CommandBars applicationCommandBars)
        {
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(controlId, "controlId");

            _controlId = controlId;
            _controlType = controlType;
            _applicationCommandBars = applicationCommandBars;
            // The lookup runs only here and is never repeated, so a control that is missing at
            // construction time leaves _control null for the life of this object.
            FindControls();
        }
        
        private void FindControls()
        {
            // FindControl searches the application's command bars for a control that matches both
            // the type and the id, and returns null when nothing matches.
            _control = _applicationCommandBars.FindControl(_controlType,
                _controlId);
        }
        
        public event _CommandBarButtonEvents_ClickEventHandler Click
        {
            add
            {
                // Handlers are dropped without any error when the control was not found or is not
                // a CommandBarButton, so the caller simply never receives clicks.
                if (_control != null)
                {
                    if (_control is CommandBarButton)
                    { 
                        ((CommandBarButton)_control).Click += value;
                    }
                }
            }
            remove
            {
                if (_control != null)
                {
                    if (_control is CommandBarButton)
                    {    
                        ((CommandBarButton)_control).Click -= value;
                    }
                }
            }
        }
        
    }
}
