/*
 * One application's entry on the settings screen, with a name, an icon and component setting
 * views.
 */
namespace Galbemex.Services.GalbemexUpdate.Client.PresenterSettings
{
    public interface IAppSettingsView
    {
        ICompSettingsView AddComponent(object item);

        void RemoveComponent(ICompSettingsView compView);

        string ApplicationName { set; }

        void SetApplicationIcon(string iconPath);
    }
}
