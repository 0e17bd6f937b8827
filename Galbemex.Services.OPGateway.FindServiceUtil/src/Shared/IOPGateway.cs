using System.ServiceModel;

namespace Galbemex.Services.OPGateway.Shared
{
    /// <summary>
    /// The OPGateway service contract
    /// </summary>
    [ServiceContract]
    public interface IOPGateway
    {
        /// <summary>
        /// Answers when the service is running
        /// </summary>
        [OperationContract]
        bool Ping();
    }
}
