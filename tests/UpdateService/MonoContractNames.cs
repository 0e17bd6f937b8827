using System.ServiceModel;

namespace Tests.UpdateService
{
    // Mono finds the contract of a configured client endpoint by scanning the types of each loaded assembly for its
    // ConfigurationName; UpdateClient.exe's WPF types can't load there, so these names are found here first (loaded earlier).
    [ServiceContract(ConfigurationName = "GalbemexUpdateService.IGalbemexUpdateService")]
    internal interface IUpdateServiceName
    {
    }

    [ServiceContract(ConfigurationName = "DownloadServiceReference.IDownloadService")]
    internal interface IDownloadServiceName
    {
    }
}
