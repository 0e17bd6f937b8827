namespace Galbemex.Services.GalbemexUpdate.Client.GalbemexUpdateService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="GalbemexUpdateService.IGalbemexUpdateService")]
    public interface IGalbemexUpdateService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGalbemexUpdateService/UpdateComponentsFromServer", ReplyAction="http://tempuri.org/IGalbemexUpdateService/UpdateComponentsFromServerResponse")]
        void UpdateComponentsFromServer();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGalbemexUpdateService/UpdateComponentsLocalStatus", ReplyAction="http://tempuri.org/IGalbemexUpdateService/UpdateComponentsLocalStatusResponse")]
        void UpdateComponentsLocalStatus();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGalbemexUpdateService/UpdateComponents", ReplyAction="http://tempuri.org/IGalbemexUpdateService/UpdateComponentsResponse")]
        System.Collections.Generic.List<Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponent> UpdateComponents();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGalbemexUpdateService/GetServerConnectionState", ReplyAction="http://tempuri.org/IGalbemexUpdateService/GetServerConnectionStateResponse")]
        System.Data.ConnectionState GetServerConnectionState();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGalbemexUpdateService/IsAutomaticAction", ReplyAction="http://tempuri.org/IGalbemexUpdateService/IsAutomaticActionResponse")]
        long IsAutomaticAction();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGalbemexUpdateService/GetClientProfile", ReplyAction="http://tempuri.org/IGalbemexUpdateService/GetClientProfileResponse")]
        Galbemex.Services.GalbemexUpdate.Access.ClientProfileData GetClientProfile();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGalbemexUpdateService/LogInfo", ReplyAction="http://tempuri.org/IGalbemexUpdateService/LogInfoResponse")]
        void LogInfo(Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponent component, string infoType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGalbemexUpdateService/LogError", ReplyAction="http://tempuri.org/IGalbemexUpdateService/LogErrorResponse")]
        void LogError(Galbemex.Services.GalbemexUpdate.Lib.ErrorType error, string details, Galbemex.Services.GalbemexUpdate.Lib.Severity severity, Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponent applicationComponent, Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponentRelease applicationComponentRelease);
        
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="releaseTYPE", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientL" +
        "ibrary.GalbemexUpdateWebService")]
    public enum releaseTYPE : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MAJOR = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MINOR = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PATCH = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="componentIMPORTANCE", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientL" +
        "ibrary.GalbemexUpdateWebService")]
    public enum componentIMPORTANCE : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        REQUIRED = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RECOMMENDED = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OPTIONAL = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="intervalRESOLUTION", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientL" +
        "ibrary.GalbemexUpdateWebService")]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="downloadMODE", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientL" +
        "ibrary.GalbemexUpdateWebService")]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="installTYPE", Namespace="http://schemas.datacontract.org/2004/07/Galbemex.Services.GalbemexUpdate.ClientL" +
        "ibrary.GalbemexUpdateWebService")]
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
