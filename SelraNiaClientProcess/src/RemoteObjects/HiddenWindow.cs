using System;
#if !PROD_DESKTOP  && !PROD_CLOUD
#endif

namespace SelraNia.Client.Process.RemoteObjects
{
    public class HiddenWindow : System.Windows.Forms.NativeWindow, IDisposable
    {
        private const int WS_VISIBLE = 0x10000000;
        private const int WS_EX_TOPMOST = 0x00000008;
        private System.Windows.Forms.CreateParams cp;
        //create a hidden topmost window with size 0 X 0 (height & width);
        public HiddenWindow()
        {
            this.cp = new System.Windows.Forms.CreateParams();
            this.cp.X = 0;
            this.cp.Y = 0;
            this.cp.Height = 0;
            this.cp.Width = 0;
            this.cp.ExStyle = WS_EX_TOPMOST; 
            this.CreateHandle(cp);
        }       

        public void Dispose()
        {
            this.DestroyHandle();  
        }
        
    }
}
