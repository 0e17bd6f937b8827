/*
 * Callbacks for the update-service client: the completed component list after an update, or a
 * failure to reach the server or the service.
 */
using System.Collections.Generic;
using Galbemex.Services.GalbemexUpdate.Access;
using Galbemex.Services.GalbemexUpdate.Access.Wrappers;

namespace Galbemex.Services.GalbemexUpdate.Client.GalbemexUpdateService
{
    public interface IGalbemexUpdateServiceCallback
    {
        #region GalbemexUpdateService Callbacks

        void UpdateComponentsCompleted(List<ApplicationComponent> list);

        void ConnectToServerFailed();

        void ConnectToServiceFailed();

        #endregion
    }
}
