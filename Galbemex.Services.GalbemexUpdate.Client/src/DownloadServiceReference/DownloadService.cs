namespace Galbemex.Services.GalbemexUpdate.Client.DownloadServiceReference {
    
    
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DownloadServiceReference.IDownloadService", CallbackContract=typeof(IDownloadServiceCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IDownloadService {
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDownloadService/StartDownload")]
        void StartDownload(System.Collections.Generic.List<Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponent> downloadList, string locationFolder);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDownloadService/CancelDownload")]
        void CancelDownload(long componentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDownloadService/HookToDownload", ReplyAction="http://tempuri.org/IDownloadService/HookToDownloadResponse")]
        void HookToDownload(long componentId);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IDownloadServiceCallback
    {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDownloadService/ConnectToServerFailed")]
        void ConnectToServerFailed();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDownloadService/ComponentDownloadStarted")]
        void ComponentDownloadStarted(Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponent iApplicationComponent, bool isAutomaticAction);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDownloadService/ComponentDownloadProgress")]
        void ComponentDownloadProgress(Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponent iApplicationComponent, int procentageCompleted, bool isAutomaticAction);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDownloadService/ComponentDownloadCompleted")]
        void ComponentDownloadCompleted(Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponent iApplicationComponent, string pathOfDownloadedPackage, bool isAutomaticAction, bool isInstallAction);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDownloadService/ComponentInstallCompleted")]
        void ComponentInstallCompleted(Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponent iApplicationComponent);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDownloadService/ComponentDownloadError")]
        void ComponentDownloadError(Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponent iApplicationComponent, string errorMessage, bool isAutomaticAction);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDownloadService/CloseApplication")]
        void CloseApplication();
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="releaseTYPE", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientL" +
        "ibrary.GalbemexUpdateWebService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum releaseTYPE : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MAJOR = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MINOR = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PATCH = 2,
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="componentIMPORTANCE", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientL" +
        "ibrary.GalbemexUpdateWebService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum componentIMPORTANCE : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        REQUIRED = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RECOMMENDED = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OPTIONAL = 2,
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="intervalRESOLUTION", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientL" +
        "ibrary.GalbemexUpdateWebService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum intervalRESOLUTION : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MINUTE = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HOURLY = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DAILY = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WEEKLY = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MONTHLY = 4,
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="downloadMODE", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientL" +
        "ibrary.GalbemexUpdateWebService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum downloadMODE : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AUTO_INSTALL = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AUTO_DOWNLOAD = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NOTIFY = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TURN_OFF = 3,
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="installTYPE", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientL" +
        "ibrary.GalbemexUpdateWebService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum installTYPE : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MSI_INSTALLATION = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        VBUS_PLUGIN = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EXECUTABLE = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FILE_COPY = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OTHER = 4,
    }
}
