namespace DebtorCreditMax.Data.CreditMaxWs {
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System.Web.Services;
	using System.Web.Services.Protocols;
	using System;
	using System.ComponentModel;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBinding(Name="CREDITMAX_Binding", Namespace="urn:microsoft-dynamics-schemas/codeunit/CREDITMAX")]
	public class CREDITMAX : System.Web.Services.Protocols.SoapHttpClientProtocol {
		
		private System.Threading.SendOrPostCallback RemoveBlockAndSetReadyOperationCompleted;
		
		private System.Threading.SendOrPostCallback RemoveReadyAndSetBlockOperationCompleted;
		
		private System.Threading.SendOrPostCallback RemoveBlockOperationCompleted;
		
		private bool useDefaultCredentialsSetExplicitly;
		
		public CREDITMAX() {
			this.Url = global::DebtorCreditMax.Data.Properties.Settings.Default.DebtorCreditMax_Data_CreditMaxWs_CREDITMAX;
			if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
				this.UseDefaultCredentials = true;
				this.useDefaultCredentialsSetExplicitly = false;
			}
			else {
				this.useDefaultCredentialsSetExplicitly = true;
			}
		}
		
		public new string Url {
			get {
				return base.Url;
			}
			set {
				if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
							&& (this.useDefaultCredentialsSetExplicitly == false)) 
							&& (this.IsLocalFileSystemWebService(value) == false))) {
					base.UseDefaultCredentials = false;
				}
				base.Url = value;
			}
		}
		
		public new bool UseDefaultCredentials {
			get {
				return base.UseDefaultCredentials;
			}
			set {
				base.UseDefaultCredentials = value;
				this.useDefaultCredentialsSetExplicitly = true;
			}
		}
		
		/// <remarks/>
		public event RemoveBlockAndSetReadyCompletedEventHandler RemoveBlockAndSetReadyCompleted;
		
		/// <remarks/>
		public event RemoveReadyAndSetBlockCompletedEventHandler RemoveReadyAndSetBlockCompleted;
		
		/// <remarks/>
		public event RemoveBlockCompletedEventHandler RemoveBlockCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:microsoft-dynamics-schemas/codeunit/CREDITMAX:RemoveBlockAndSetReady", RequestNamespace="urn:microsoft-dynamics-schemas/codeunit/CREDITMAX", ResponseElementName="RemoveBlockAndSetReady_Result", ResponseNamespace="urn:microsoft-dynamics-schemas/codeunit/CREDITMAX", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return_value")]
        public bool RemoveBlockAndSetReady(int orderno)
        {
            object[] results = this.Invoke("RemoveBlockAndSetReady", new object[] {
                        orderno});
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public void RemoveBlockAndSetReadyAsync(int orderno)
        {
            this.RemoveBlockAndSetReadyAsync(orderno, null);
        }

        /// <remarks/>
        public void RemoveBlockAndSetReadyAsync(int orderno, object userState)
        {
            if ((this.RemoveBlockAndSetReadyOperationCompleted == null))
            {
                this.RemoveBlockAndSetReadyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveBlockAndSetReadyOperationCompleted);
            }
            this.InvokeAsync("RemoveBlockAndSetReady", new object[] {
                        orderno}, this.RemoveBlockAndSetReadyOperationCompleted, userState);
        }

        private void OnRemoveBlockAndSetReadyOperationCompleted(object arg)
        {
            if ((this.RemoveBlockAndSetReadyCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveBlockAndSetReadyCompleted(this, new RemoveBlockAndSetReadyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }


        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:microsoft-dynamics-schemas/codeunit/CREDITMAX:RemoveReadyAndSetBlock", RequestNamespace = "urn:microsoft-dynamics-schemas/codeunit/CREDITMAX", ResponseElementName = "RemoveReadyAndSetBlock_Result", ResponseNamespace = "urn:microsoft-dynamics-schemas/codeunit/CREDITMAX", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return_value")]
        public bool RemoveReadyAndSetBlock(int orderno)
        {
            object[] results = this.Invoke("RemoveReadyAndSetBlock", new object[] {
                        orderno});
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public void RemoveReadyAndSetBlockAsync(int orderno)
        {
            this.RemoveReadyAndSetBlockAsync(orderno, null);
        }

        /// <remarks/>
        public void RemoveReadyAndSetBlockAsync(int orderno, object userState)
        {
            if ((this.RemoveReadyAndSetBlockOperationCompleted == null))
            {
                this.RemoveReadyAndSetBlockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveReadyAndSetBlockOperationCompleted);
            }
            this.InvokeAsync("RemoveReadyAndSetBlock", new object[] {
                        orderno}, this.RemoveReadyAndSetBlockOperationCompleted, userState);
        }

        private void OnRemoveReadyAndSetBlockOperationCompleted(object arg)
        {
            if ((this.RemoveReadyAndSetBlockCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveReadyAndSetBlockCompleted(this, new RemoveReadyAndSetBlockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }


        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:microsoft-dynamics-schemas/codeunit/CREDITMAX:RemoveBlock", RequestNamespace = "urn:microsoft-dynamics-schemas/codeunit/CREDITMAX", ResponseElementName = "RemoveBlock_Result", ResponseNamespace = "urn:microsoft-dynamics-schemas/codeunit/CREDITMAX", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return_value")]
        public bool RemoveBlock(int orderNo)
        {
            object[] results = this.Invoke("RemoveBlock", new object[] {
                        orderNo});
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public void RemoveBlockAsync(int orderNo)
        {
            this.RemoveBlockAsync(orderNo, null);
        }

        /// <remarks/>
        public void RemoveBlockAsync(int orderNo, object userState)
        {
            if ((this.RemoveBlockOperationCompleted == null))
            {
                this.RemoveBlockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveBlockOperationCompleted);
            }
            this.InvokeAsync("RemoveBlock", new object[] {
                        orderNo}, this.RemoveBlockOperationCompleted, userState);
        }

        private void OnRemoveBlockOperationCompleted(object arg)
        {
            if ((this.RemoveBlockCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveBlockCompleted(this, new RemoveBlockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }


		/// <remarks/>
		public new void CancelAsync(object userState) {
			base.CancelAsync(userState);
		}
		
		private bool IsLocalFileSystemWebService(string url) {
			if (((url == null) 
						|| (url == string.Empty))) {
				return false;
			}
			System.Uri wsUri = new System.Uri(url);
			if (((wsUri.Port >= 1024) 
						&& (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
				return true;
			}
			return false;
		}
	}

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void RemoveBlockAndSetReadyCompletedEventHandler(object sender, RemoveBlockAndSetReadyCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RemoveBlockAndSetReadyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal RemoveBlockAndSetReadyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <remarks/>
        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void RemoveReadyAndSetBlockCompletedEventHandler(object sender, RemoveReadyAndSetBlockCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RemoveReadyAndSetBlockCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal RemoveReadyAndSetBlockCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <remarks/>
        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void RemoveBlockCompletedEventHandler(object sender, RemoveBlockCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RemoveBlockCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal RemoveBlockCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <remarks/>
        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}
