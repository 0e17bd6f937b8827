/*
 * Drives the settings view for one application: it shows the application's name and icon and keeps
 * one SettingsCompPresenter per installed component, each bound to a component view that the
 * application view creates. The component list comes from the settings model by application Id. On
 * RefreshView it is fetched again and compared with the previous list by InstalledComponent.Id, so
 * components are added, refreshed or removed without rebuilding views that still apply. The diff
 * reads the stored m_components, while lookups and removals go through m_presenterList, so the two
 * must describe the same components.
 */
using System.Collections.Generic;

using Galbemex.Services.GalbemexUpdate.Access;
using Galbemex.Services.GalbemexUpdate.Lib;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterSettings
{
    internal class SettingsAppPresenter
    {
        private IAppSettingsView m_view;
        private IApplicationType m_application;
        private ISettingsModel m_downloadModel;
        private IList<IComponentDownloadState> m_components;
        /// <summary>
        /// Keyed by InstalledComponent.Id. Dictionary.Add in CreateComponentView throws if the same
        /// Id is added twice.
        /// </summary>
        private Dictionary<long, SettingsCompPresenter> m_presenterList = new Dictionary<long, SettingsCompPresenter>();

        public IAppSettingsView View
        {
            get { return m_view; }
        }

        /// <summary>
        /// The fields are assigned first because RefresApplicationIcon and FillList read m_view,
        /// m_application and m_downloadModel.
        /// </summary>
        public SettingsAppPresenter(IAppSettingsView view, IApplicationType application, ISettingsModel downloadModel)
        {
            m_view = view;
            m_application = application;
            m_downloadModel = downloadModel;
            m_view.ApplicationName = m_application.Name;
            RefresApplicationIcon(application);
            FillList();
        }

        /// <summary>
        /// A null LocalIconFileName leaves whatever icon the view already shows.
        /// </summary>
        private void RefresApplicationIcon(IApplicationType application)
        {
            if (application.LocalIconFileName != null)
            {
                m_view.SetApplicationIcon(m_application.LocalIconFileName);
            }
        }

        private void FillList()
        {
            m_components = m_downloadModel.GetInstalledComponentsForApplication(m_application.Id);
            foreach (IComponentDownloadState item  in m_components)
            {
                CreateComponentView(item);
            }
        }

        /// <summary>
        /// Two steps: first it drops the views for components no longer installed, then it adds
        /// views for new ones. Components present in both lists keep their existing presenter,
        /// which is refreshed.
        /// </summary>
        private void UpdateList()
        {
            IList<IComponentDownloadState> oldList = m_components;
            m_components = m_downloadModel.GetInstalledComponentsForApplication(m_application.Id);
            foreach (IComponentDownloadState item in oldList)
            {
                if (!IsComponentInList(m_components, item))
                {
                    RemoveComponentView(item);
                }
            }
            
            foreach (IComponentDownloadState item in m_components)
            {
                if (!IsComponentInList(oldList, item))
                {
                    CreateComponentView(item);
                }
                else
                {
                    UpdateComponentView(item);
                }
            }
        }

        /// <summary>
        /// Matches by InstalledComponent.Id, not by object reference, so a freshly fetched state
        /// counts as present when its Id was in the old list. The scan is linear.
        /// </summary>
        private static bool IsComponentInList(IList<IComponentDownloadState>  list,IComponentDownloadState component)
        {
            long id = component.InstalledComponent.Id;
            foreach(IComponentDownloadState item in list)
            {
                if (item.InstalledComponent.Id == id)
                {
                    return true;
                }
            }
            return false;
        }

        private void CreateComponentView( IComponentDownloadState item)
        {
            long id = item.InstalledComponent.Id;
            SettingsCompPresenter pres = new SettingsCompPresenter(m_view.AddComponent(item), item, m_downloadModel);
            m_presenterList.Add(id, pres);
        }

        private void UpdateComponentView(IComponentDownloadState item)
        {
            SettingsCompPresenter pres = FindComponentPresenter(item);
            if (pres != null)
            {
                pres.Refresh();
            }
        }

        /// <summary>
        /// The component view is taken from the presenter before the presenter is detached and
        /// dropped from the dictionary, and is then removed from the application view. An Id with
        /// no presenter is ignored.
        /// </summary>
        private void RemoveComponentView(IComponentDownloadState item)
        {
            SettingsCompPresenter pres = FindComponentPresenter(item);
            if (pres != null)
            {
                ICompSettingsView compView = pres.View;
                pres.Detach();
                m_presenterList.Remove(item.InstalledComponent.Id);
                m_view.RemoveComponent(compView);
            }
        }

        private SettingsCompPresenter FindComponentPresenter(IComponentDownloadState item)
        {
            long id = item.InstalledComponent.Id;
            if (m_presenterList.ContainsKey(id))
            {
                return m_presenterList[id];
            }
            return null;
        }

        /// <summary>
        /// SettingsPresenter.UpdateAppView calls this when the model reports refreshed data. The
        /// icon is reapplied first, and then the component list is diffed.
        /// </summary>
        internal void RefreshView()
        {
            RefresApplicationIcon(m_application);
            UpdateList();
        }

       

    }
}
