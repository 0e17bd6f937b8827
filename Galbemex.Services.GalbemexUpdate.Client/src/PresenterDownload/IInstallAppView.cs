using System;
using System.Linq;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterDownload
{
    /// <summary>
    /// Parent view in the updates treeview, represents applications in the treeview.
    /// </summary>
    public interface IInstallAppView
    {
        /// <summary>
        /// Sets UI application name value
        /// </summary>
        string ApplicationName { set;}

        /// <summary>
        /// Gets / sets application UI checked value
        /// </summary>
        bool ApplicationChecked {
            // Reading this gives the checkbox state shown in the UI.
            get;
            // Setting this from code may also raise ApplicationCheckChanged, depending on the
            // implementation.
            set;
        }

        /// <summary>
        /// Add a component to the updates treeview
        /// </summary>
        /// <param name="item">Model component to be added to the updates view</param>
        /// <returns></returns>
        IInstalledComponentView AddComponent(object item);
        /// <summary>
        /// Remove a component from the updates view treeview
        /// </summary>
        /// <param name="compView">Object component representing the model that will be removed form the updates treeview view</param>
        void RemoveComponent(IInstalledComponentView compView);

        /// <summary>
        /// Event for application checked value changed in the UI
        /// </summary>
        event EventHandler ApplicationCheckChanged;

        /// <summary>
        /// Method to Set application icon !(from model)
        /// </summary>
        /// <param name="iconPath"></param>
        void SetApplicationIcon(string iconPath);
    }
}
