namespace SelraNia.Client.Web.WSMeetingAPI {
    
    public partial class MeetingAPI : ABSoapHttpClientProtocol {
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void DeleteMeetingCompletedEventHandler(object sender, DeleteMeetingCompletedEventArgs e);
        
        /// <remarks/>
        public partial class DeleteMeetingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
            
            internal DeleteMeetingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                    base(exception, cancelled, userState) {
                this.results = results;
            }
            
            /// <remarks/>
            public SelraNia.Common.DataSets.DocDataSet Result {
                get {
                    this.RaiseExceptionIfNecessary();
                    return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
                }
            }
        }
    }
}
