using Galbemex.Services.GalbemexUpdate.Client.GalbemexUpdateService;
namespace Galbemex.Services.GalbemexUpdate.Client.DownloadServiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="applicationComponentRelease", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientLibrary.GalbemexUpdateWebService")]
    public class applicationComponentRelease : entityBase {

        private short canAutoInstallFieldField;

        private bool canAutoInstallFieldSpecifiedField;

        private string descriptionFieldField;

        private string fullUrlFieldField;

        private long packageSizeFieldField;

        private string productIdFieldField;

        private System.DateTime releaseDateFieldField;

        private bool releaseDateFieldSpecifiedField;

        private releaseTYPE releaseTypeFieldField;

        private bool releaseTypeFieldSpecifiedField;

        private System.Collections.Generic.List<rolloutStage> rolloutStageListFieldField;

        private string urlFieldField;

        private string verFieldField;

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public short canAutoInstallField {
            get {
                return this.canAutoInstallFieldField;
            }
            set {
                if ((this.canAutoInstallFieldField.Equals(value) != true)) {
                    this.canAutoInstallFieldField = value;
                    this.RaisePropertyChanged("canAutoInstallField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool canAutoInstallFieldSpecified {
            get {
                return this.canAutoInstallFieldSpecifiedField;
            }
            set {
                if ((this.canAutoInstallFieldSpecifiedField.Equals(value) != true)) {
                    this.canAutoInstallFieldSpecifiedField = value;
                    this.RaisePropertyChanged("canAutoInstallFieldSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string descriptionField {
            get {
                return this.descriptionFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.descriptionFieldField, value) != true)) {
                    this.descriptionFieldField = value;
                    this.RaisePropertyChanged("descriptionField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string fullUrlField {
            get {
                return this.fullUrlFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.fullUrlFieldField, value) != true)) {
                    this.fullUrlFieldField = value;
                    this.RaisePropertyChanged("fullUrlField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public long packageSizeField {
            get {
                return this.packageSizeFieldField;
            }
            set {
                if ((this.packageSizeFieldField.Equals(value) != true)) {
                    this.packageSizeFieldField = value;
                    this.RaisePropertyChanged("packageSizeField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string productIdField {
            get {
                return this.productIdFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.productIdFieldField, value) != true)) {
                    this.productIdFieldField = value;
                    this.RaisePropertyChanged("productIdField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime releaseDateField {
            get {
                return this.releaseDateFieldField;
            }
            set {
                if ((this.releaseDateFieldField.Equals(value) != true)) {
                    this.releaseDateFieldField = value;
                    this.RaisePropertyChanged("releaseDateField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool releaseDateFieldSpecified {
            get {
                return this.releaseDateFieldSpecifiedField;
            }
            set {
                if ((this.releaseDateFieldSpecifiedField.Equals(value) != true)) {
                    this.releaseDateFieldSpecifiedField = value;
                    this.RaisePropertyChanged("releaseDateFieldSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public releaseTYPE releaseTypeField {
            get {
                return this.releaseTypeFieldField;
            }
            set {
                if ((this.releaseTypeFieldField.Equals(value) != true)) {
                    this.releaseTypeFieldField = value;
                    this.RaisePropertyChanged("releaseTypeField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool releaseTypeFieldSpecified {
            get {
                return this.releaseTypeFieldSpecifiedField;
            }
            set {
                if ((this.releaseTypeFieldSpecifiedField.Equals(value) != true)) {
                    this.releaseTypeFieldSpecifiedField = value;
                    this.RaisePropertyChanged("releaseTypeFieldSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Collections.Generic.List<rolloutStage> rolloutStageListField {
            get {
                return this.rolloutStageListFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.rolloutStageListFieldField, value) != true)) {
                    this.rolloutStageListFieldField = value;
                    this.RaisePropertyChanged("rolloutStageListField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string urlField {
            get {
                return this.urlFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.urlFieldField, value) != true)) {
                    this.urlFieldField = value;
                    this.RaisePropertyChanged("urlField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string verField {
            get {
                return this.verFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.verFieldField, value) != true)) {
                    this.verFieldField = value;
                    this.RaisePropertyChanged("verField");
                }
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="applicationComponent", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientLibrary.GalbemexUpdateWebService")]
    public class applicationComponent : entityBase {
        private System.Collections.Generic.List<applicationComponentRelease> appCompReleasesFieldField;

        private componentIMPORTANCE componentImportanceFieldField;

        private bool componentImportanceFieldSpecifiedField;

        private downloadMODE downloadModeFieldField;

        private bool downloadModeFieldSpecifiedField;

        private installTYPE installTypeFieldField;

        private bool installTypeFieldSpecifiedField;

        private intervalRESOLUTION intervalResolutionFieldField;

        private bool intervalResolutionFieldSpecifiedField;

        private string searchStringFieldField;

        private string upgradeCodeFieldField;

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Collections.Generic.List<applicationComponentRelease> appCompReleasesField {
            get {
                return this.appCompReleasesFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.appCompReleasesFieldField, value) != true)) {
                    this.appCompReleasesFieldField = value;
                    this.RaisePropertyChanged("appCompReleasesField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public componentIMPORTANCE componentImportanceField {
            get {
                return this.componentImportanceFieldField;
            }
            set {
                if ((this.componentImportanceFieldField.Equals(value) != true)) {
                    this.componentImportanceFieldField = value;
                    this.RaisePropertyChanged("componentImportanceField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool componentImportanceFieldSpecified {
            get {
                return this.componentImportanceFieldSpecifiedField;
            }
            set {
                if ((this.componentImportanceFieldSpecifiedField.Equals(value) != true)) {
                    this.componentImportanceFieldSpecifiedField = value;
                    this.RaisePropertyChanged("componentImportanceFieldSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public downloadMODE downloadModeField {
            get {
                return this.downloadModeFieldField;
            }
            set {
                if ((this.downloadModeFieldField.Equals(value) != true)) {
                    this.downloadModeFieldField = value;
                    this.RaisePropertyChanged("downloadModeField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool downloadModeFieldSpecified {
            get {
                return this.downloadModeFieldSpecifiedField;
            }
            set {
                if ((this.downloadModeFieldSpecifiedField.Equals(value) != true)) {
                    this.downloadModeFieldSpecifiedField = value;
                    this.RaisePropertyChanged("downloadModeFieldSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public installTYPE installTypeField {
            get {
                return this.installTypeFieldField;
            }
            set {
                if ((this.installTypeFieldField.Equals(value) != true)) {
                    this.installTypeFieldField = value;
                    this.RaisePropertyChanged("installTypeField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool installTypeFieldSpecified {
            get {
                return this.installTypeFieldSpecifiedField;
            }
            set {
                if ((this.installTypeFieldSpecifiedField.Equals(value) != true)) {
                    this.installTypeFieldSpecifiedField = value;
                    this.RaisePropertyChanged("installTypeFieldSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public intervalRESOLUTION intervalResolutionField {
            get {
                return this.intervalResolutionFieldField;
            }
            set {
                if ((this.intervalResolutionFieldField.Equals(value) != true)) {
                    this.intervalResolutionFieldField = value;
                    this.RaisePropertyChanged("intervalResolutionField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool intervalResolutionFieldSpecified {
            get {
                return this.intervalResolutionFieldSpecifiedField;
            }
            set {
                if ((this.intervalResolutionFieldSpecifiedField.Equals(value) != true)) {
                    this.intervalResolutionFieldSpecifiedField = value;
                    this.RaisePropertyChanged("intervalResolutionFieldSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string searchStringField {
            get {
                return this.searchStringFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.searchStringFieldField, value) != true)) {
                    this.searchStringFieldField = value;
                    this.RaisePropertyChanged("searchStringField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string upgradeCodeField {
            get {
                return this.upgradeCodeFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.upgradeCodeFieldField, value) != true)) {
                    this.upgradeCodeFieldField = value;
                    this.RaisePropertyChanged("upgradeCodeField");
                }
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="rolloutStage", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientLibrary.GalbemexUpdateWebService")]
    public class rolloutStage : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.DateTime endDateFieldField;

        private bool endDateFieldSpecifiedField;

        private long idReleaseFieldField;

        private long noClientsFieldField;

        private long stageNoFieldField;

        private System.DateTime startDateFieldField;

        private bool startDateFieldSpecifiedField;

        private long staticIdFieldField;

        private bool staticIdFieldSpecifiedField;

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime endDateField {
            get {
                return this.endDateFieldField;
            }
            set {
                if ((this.endDateFieldField.Equals(value) != true)) {
                    this.endDateFieldField = value;
                    this.RaisePropertyChanged("endDateField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool endDateFieldSpecified {
            get {
                return this.endDateFieldSpecifiedField;
            }
            set {
                if ((this.endDateFieldSpecifiedField.Equals(value) != true)) {
                    this.endDateFieldSpecifiedField = value;
                    this.RaisePropertyChanged("endDateFieldSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public long idReleaseField {
            get {
                return this.idReleaseFieldField;
            }
            set {
                if ((this.idReleaseFieldField.Equals(value) != true)) {
                    this.idReleaseFieldField = value;
                    this.RaisePropertyChanged("idReleaseField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public long noClientsField {
            get {
                return this.noClientsFieldField;
            }
            set {
                if ((this.noClientsFieldField.Equals(value) != true)) {
                    this.noClientsFieldField = value;
                    this.RaisePropertyChanged("noClientsField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public long stageNoField {
            get {
                return this.stageNoFieldField;
            }
            set {
                if ((this.stageNoFieldField.Equals(value) != true)) {
                    this.stageNoFieldField = value;
                    this.RaisePropertyChanged("stageNoField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime startDateField {
            get {
                return this.startDateFieldField;
            }
            set {
                if ((this.startDateFieldField.Equals(value) != true)) {
                    this.startDateFieldField = value;
                    this.RaisePropertyChanged("startDateField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool startDateFieldSpecified {
            get {
                return this.startDateFieldSpecifiedField;
            }
            set {
                if ((this.startDateFieldSpecifiedField.Equals(value) != true)) {
                    this.startDateFieldSpecifiedField = value;
                    this.RaisePropertyChanged("startDateFieldSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public long staticIdField {
            get {
                return this.staticIdFieldField;
            }
            set {
                if ((this.staticIdFieldField.Equals(value) != true)) {
                    this.staticIdFieldField = value;
                    this.RaisePropertyChanged("staticIdField");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool staticIdFieldSpecified {
            get {
                return this.staticIdFieldSpecifiedField;
            }
            set {
                if ((this.staticIdFieldSpecifiedField.Equals(value) != true)) {
                    this.staticIdFieldSpecifiedField = value;
                    this.RaisePropertyChanged("staticIdFieldSpecified");
                }
            }
        }

        /// <remarks/>
        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DownloadServiceClient : System.ServiceModel.DuplexClientBase<Galbemex.Services.GalbemexUpdate.Client.DownloadServiceReference.IDownloadService>, Galbemex.Services.GalbemexUpdate.Client.DownloadServiceReference.IDownloadService {

        public DownloadServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }

        public DownloadServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }

        public DownloadServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }

        public DownloadServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }

        public DownloadServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }

        /// <remarks/>
        public void StartDownload(System.Collections.Generic.List<Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponent> downloadList, string locationFolder) {
            base.Channel.StartDownload(downloadList, locationFolder);
        }

        /// <remarks/>
        public void CancelDownload(long componentId) {
            base.Channel.CancelDownload(componentId);
        }

        /// <remarks/>
        public void HookToDownload(long componentId) {
            base.Channel.HookToDownload(componentId);
        }
    }
}
