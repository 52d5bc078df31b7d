using System;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using System.ServiceProcess;
using System.Threading;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class SUSTool : BaseTool
    {
        /// <summary>
        /// Restarts the service, stopping it first if it is not stopped, then waiting until it
        /// runs. The wait loops poll every 20 ms without a timeout, so a service that hangs in a
        /// pending state blocks the tool; a service that stops again while starting is reported.
        /// </summary>
        public override void ExecuteTool()
        {
            try
            {
                ServiceController controller = 
                    new ServiceController((this.Settings as SUSSettings).SusServiceName);

                if (controller.Status == ServiceControllerStatus.Stopped)
                {
                    SendMessage("Service is stopped");
                }
                else
                {
                    SendMessage("Stopping service...");
                    controller.Stop();

                    while (controller.Status != ServiceControllerStatus.Stopped)
                    {
                        Thread.Sleep(20);
                        controller.Refresh();
                    }

                    SendMessage("Done.");
                }
                

                SendMessage("Starting service...");

                // Start throws if the service is not stopped, for example if it is still starting
                // or pausing.
                controller.Start();

                while (controller.Status != ServiceControllerStatus.Running)
                {
                    Thread.Sleep(20);
                    controller.Refresh();
                    if (controller.Status == ServiceControllerStatus.Stopped)
                        throw new InvalidOperationException("Service stopped during startup.");
                }

                SendMessage("Done.");

                controller.Close();
            }
            catch (Exception ex)
            {
                SendMessage("Error: " + ex.Message);
            }
        }

        protected override BaseToolSettings InitNewSettings()
        {
            return new SUSSettings();
        }
    }
}
