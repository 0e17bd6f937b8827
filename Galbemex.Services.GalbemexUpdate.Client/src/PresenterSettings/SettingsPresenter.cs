/*
 * Top-level settings presenter: it owns the general settings presenter and one
 * SettingsAppPresenter per installed application, keyed by application Id. When the model raises
 * UpdatesRefreshCompleted, the installed applications are fetched and diffed against the
 * presenters held. Missing Ids lose their view, new ones get a view and presenter, and existing
 * ones are told to refresh. ResetSettingsToDefault runs the same diff after restoring the default
 * download settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

using Galbemex.Core.Diagnostics.Log;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Services.GalbemexUpdate.Lib.EventArgs;
using Galbemex.Services.GalbemexUpdate.Lib.Exceptions;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterSettings
{
    public class SettingsPresenter
    {
        private static Logger s_log = LogManager.GetLogger("GalbemexUpdate");
      
        private ISettingsView m_view;
        private ISettingsModel m_model;
        private GeneralSettingsPresenter m_generalSettingsPresenter;
        private Dictionary<long, SettingsAppPresenter> m_AppPresenters;

        public SettingsPresenter(ISettingsView view, ISettingsModel model)
        {
            m_view = view;
            m_model = model;
            
            m_AppPresenters = new Dictionary<long, SettingsAppPresenter>();
            m_generalSettingsPresenter = new GeneralSettingsPresenter(m_view.GeneralSettingsView, m_model);
            // From here on, every refresh completed by the model rebuilds the application list
            // through RefreshView.
            m_model.UpdatesRefreshCompleted += RefreshView;
           
        }

        /// <summary>
        /// The data is gathered, update the UI
        /// </summary>
        private void RefreshView(object sender, EventArgs e)
        {
            // Errors from the update, including ones Invoke carries back from the UI thread, are
            // logged and not passed on to whoever raised the model's event.
            try
            {
                // CheckAccess is true on the dispatcher's own thread. Otherwise Invoke runs
                // UpdateList on the UI thread and blocks until it returns.
                if (m_view.UiDispatcher.CheckAccess())
                {
                    UpdateList();
                }
                else
                {
                    m_view.UiDispatcher.Invoke(DispatcherPriority.Normal,
                        new Action(UpdateList));
                }
            }
            catch (Exception ex)
            { 
                s_log.Error("SettingPresenter.RefreshView() failed.", ex);
            }
        }

        /// <summary>
        /// Removals are done before additions and refreshes, using Ids collected up front.
        /// </summary>
        private void UpdateList()
        {
            IList<IApplicationType> applications = m_model.GetInstalledApplications();

            // find removed applications:
            foreach (long item in FindRemovedAppIds(applications))
            {
                RemoveAppView(item);    
            }
            foreach (IApplicationType item in applications)
            {
                if (!m_AppPresenters.ContainsKey(item.Id))
                {
                    CreateAppView(item);    
                }
                else
                {
                    UpdateAppView(item);
                }
            }
        }

        /// <summary>
        /// Ids are gathered into a separate list because removing from m_AppPresenters while
        /// enumerating its Keys would throw InvalidOperationException. For example, presenters for
        /// 1, 2 and 3 with installed apps 2, 3 and 4 give [1].
        /// </summary>
        private IList<long> FindRemovedAppIds(IList<IApplicationType> list)
        {
            List<long> ids = new List<long>();
            foreach (long item in m_AppPresenters.Keys)
            {
                if (!IsApplicationExisting(list,item))
                {
                    ids.Add(item);
                }
            }
            return ids;
        }

        private static bool IsApplicationExisting(IList<IApplicationType> list, long appId)
        {
           
            foreach (IApplicationType item in list)
            {
                if (item.Id == appId)
                {
                    return true;
                }
            }
            return false;
        }

        private void CreateAppView(IApplicationType app)
        {
           SettingsAppPresenter pres = new SettingsAppPresenter(m_view.AddApplication(app), app,m_model);
           m_AppPresenters.Add(app.Id, pres);
        }

        private void UpdateAppView(IApplicationType app)
        {
           if (m_AppPresenters.ContainsKey(app.Id))
            {
                m_AppPresenters[app.Id].RefreshView();
            }
        }

        private void RemoveAppView(long appId)
        {
            if (m_AppPresenters.ContainsKey(appId))
            {
                IAppSettingsView appview = m_AppPresenters[appId].View;
                m_view.RemoveApplication(appview);
                m_AppPresenters.Remove(appId);
            }
        }

        /// <summary>
        /// Runs UpdateList directly on the calling thread, unlike RefreshView, which goes through
        /// the dispatcher. Failures are logged.
        /// </summary>
        public void ResetSettingsToDefault()
        {
            try
            {
                m_model.SetDefaultDownloadSettings();
                UpdateList();
            }
            catch (Exception ex)
            {
                s_log.Error("SettingPresenter.RefreshView() failed.", ex);
            }
        }
    }
}
