/*
 * Carries a progress message and a percentage in an EventArgs. Because the constructor assigns
 * through the properties, the value passed in is stored rounded down to whole tens within 0 to
 * 100.
 */
using System;

namespace SelraNia.Client.Logic.Controllers
{
    /// <summary>
    /// The event argument to use to update the message to the user for showing progress
    /// </summary>
    public class ControllerMessageEventArgs : EventArgs
    {
        #region F I E L D S
        string message;
        int progress;
        #endregion

        #region C O N S T R U C T O R S
        public ControllerMessageEventArgs(string controllerMessage, int controllerProgress)
        {
            this.Message = controllerMessage;            
            this.Progress = controllerProgress;
        }
        #endregion

        #region P R O P E R T I E S

        public int Progress
        {
            get { return progress; }
            set
            {
                // Example: 137 stores 100, 7 stores 0, and 45 becomes 40 through integer division.
                // Negative values store 0, so Progress only ever holds 0, 10, 20 and so on up to
                // 100.
                if (value > 100)
                    progress = 100;
                else if (value < 10)
                    progress = 0;
                else
                    progress = (value / 10) * 10;
            }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        #endregion
    }
}
