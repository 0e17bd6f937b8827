/*
 * Settings screen surface: a general settings panel, a Dispatcher for running work on the UI
 * thread, and adding or removing application entries.
 */
using System.Windows.Threading;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterSettings
{
    public interface ISettingsView
    {
        IGeneralSettingsView GeneralSettingsView { get; }

        Dispatcher UiDispatcher { get; }

        IAppSettingsView AddApplication(object item);

        void RemoveApplication(IAppSettingsView appView);
    }
}
