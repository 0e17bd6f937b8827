#pragma warning disable 1591

namespace Galbemex.Services.GalbemexUpdate.Client.GalbemexUpdateService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="entityBase", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.Cli" +
        "entLibrary.GalbemexUpdateWebService")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(applicationComponentRelease))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(applicationComponent))]
    public class entityBase : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private long idFieldField;
        
        private string nameFieldField;
        
        private long recordVersionFieldField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public long idField {
            get {
                return this.idFieldField;
            }
            set {
                if ((this.idFieldField.Equals(value) != true)) {
                    this.idFieldField = value;
                    this.RaisePropertyChanged("idField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string nameField {
            get {
                return this.nameFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.nameFieldField, value) != true)) {
                    this.nameFieldField = value;
                    this.RaisePropertyChanged("nameField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public long recordVersionField {
            get {
                return this.recordVersionFieldField;
            }
            set {
                if ((this.recordVersionFieldField.Equals(value) != true)) {
                    this.recordVersionFieldField = value;
                    this.RaisePropertyChanged("recordVersionField");
                }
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="applicationComponentRelease", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.Cli" +
        "entLibrary.GalbemexUpdateWebService")]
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="applicationComponent", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.Cli" +
        "entLibrary.GalbemexUpdateWebService")]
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="rolloutStage", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.Cli" +
        "entLibrary.GalbemexUpdateWebService")]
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
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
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

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

#pragma warning restore 1591
