/*
 * Keeps one component's row view in step with its download state and the shared download model.
 * The constructor copies the name and check state into the view, hides the progress area, and only
 * then subscribes to the view's check, info and cancel events. The OnDownloading* and
 * OnPackageInitialization* methods update the row when called from outside. A check change is
 * written back to MarkedForDownload and re-raised as ComponentCheckedChanged. The info button
 * selects this component in the model only while nothing downloads. Detach drops outside
 * subscribers and unhooks the view, so a discarded presenter stops reacting.
 */
using System;
using Galbemex.Services.GalbemexUpdate.Lib;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterDownload
{
    public class InstalledComponentPresenter
    {
        private IInstalledComponentView m_view;
        private IComponentDownloadState m_component;
        private IDownloadModel m_downloadModel;

        /// <summary>
        /// These hold the delegates subscribed to the view, so DetachEventHandlers removes the same
        /// instances it added and then clears them.
        /// </summary>
        private EventHandler m_componentCheckedChanged;
        private EventHandler m_showInfoCheckedChanged;
        private EventHandler m_cancelDownload;

        public event EventHandler ComponentCheckedChanged;
        public event EventHandler ShowInfoCheckedChanged;

        public IInstalledComponentView View { get { return m_view; } }
        
        internal InstalledComponentPresenter(IInstalledComponentView view, IComponentDownloadState component, IDownloadModel downloadModel)
        {
            m_view = view;
            m_component = component;
            m_downloadModel = downloadModel;

            // Update runs before AttachEventHandlers, so setting ComponentChecked here cannot call
            // m_view_ComponentCheckedChanged and re-raise ComponentCheckedChanged during
            // construction.
            Update();
            m_view.ShowDownloadProgress(false);
            AttachEventHandlers();
        }

        internal void Update()
        {
            m_view.ComponentName = m_component.InstalledComponent.Name;
            m_view.ComponentChecked = m_component.MarkedForDownload;
        }

        internal void OnDownloadingStart(bool isAutomaticAction)
        {
            m_view.ShowDownloadProgress(true, isAutomaticAction);
        }
        /// <summary>
        /// Each progress report shows the panel again, so the panel appears even when no
        /// OnDownloadingStart call came first.
        /// </summary>
        internal void OnDownloadingProgress(int progress, bool isAutomaticAction)
        {
            m_view.ShowDownloadProgress(true, isAutomaticAction);
            m_view.ProgressbarValue = progress;
        }

        /// <summary>
        /// The check box is cleared only through the view; MarkedForDownload follows only if the
        /// view raises ComponentCheckedChanged for the change.
        /// </summary>
        internal void OnDownloadingCompleted()
        {
            m_component.ErrorMessage = "";
            m_view.ComponentChecked = false;
            m_view.ShowDownloadProgress(false);
        }

        /// <summary>
        /// The failed component becomes the model's detail selection and keeps its check. For
        /// example, errorMessage "timeout" gives ErrorMessage = translated "DownloadFailed" + " :
        /// timeout".
        /// </summary>
        internal void OnDownloadingError(string errorMessage)
        {
            m_downloadModel.ComponentSelectedForDetails = m_component;
            m_downloadModel.ComponentSelectedForDetails.ErrorMessage = Translator.Instance.TranslateText("DownloadFailed") + " : " + errorMessage;

            m_view.ComponentChecked = true;
            m_view.ShowDownloadProgress(false);
        }

        /// <summary>
        /// Info requests are ignored while the model reports a download in progress, so the detail
        /// selection is not switched mid-download.
        /// </summary>
        private void m_view_ComponentSelected(object sender, EventArgs e)
        {
            if (!m_downloadModel.IsDownloading)
            {
                m_downloadModel.ComponentSelectedForDetails = m_component;

                if(ShowInfoCheckedChanged != null)
                {
                    ShowInfoCheckedChanged.Invoke(sender, e);
                }
            }
        }

        /// <summary>
        /// Cancel is forwarded only while downloading and passes the installed component, not the
        /// download state.
        /// </summary>
        private void m_view_CancelDownload(object sender, EventArgs e)
        {
            if (m_downloadModel.IsDownloading)
            {
                m_downloadModel.CancelDownload(m_component.InstalledComponent);
            }
        }

        private void m_view_ComponentCheckedChanged(object sender, EventArgs e)
        {
            // The state is updated before listeners are notified, so their handlers read the new
            // MarkedForDownload value.
            m_component.MarkedForDownload = m_view.ComponentChecked;

            if (ComponentCheckedChanged != null)
            {
                ComponentCheckedChanged.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Outside subscribers are cleared first, then the view handlers are removed, so no view
        /// event can reach old listeners afterwards.
        /// </summary>
        internal void Detach()
        {
            ComponentCheckedChanged = null;
            ShowInfoCheckedChanged = null;
            DetachEventHandlers();
        }

        private void AttachEventHandlers()
        {
            m_componentCheckedChanged = new EventHandler(m_view_ComponentCheckedChanged);
            m_showInfoCheckedChanged = new EventHandler(m_view_ComponentSelected);
            m_cancelDownload = new EventHandler(m_view_CancelDownload);

            m_view.ComponentCheckedChanged += m_componentCheckedChanged;
            m_view.ShowInfoCheckedChanged += m_showInfoCheckedChanged;
            m_view.CancelDownload += m_cancelDownload;
        }

        private void DetachEventHandlers()
        {
            m_view.ComponentCheckedChanged -= m_componentCheckedChanged;
            m_view.ShowInfoCheckedChanged -= m_showInfoCheckedChanged;
            m_view.CancelDownload -= m_cancelDownload;

            m_componentCheckedChanged = null;
            m_showInfoCheckedChanged = null;
            m_cancelDownload = null;
        }


        /// <summary>
        /// These two calls show and hide the row's initialization indicator around package
        /// initialization.
        /// </summary>
        internal void OnPackageInitializationStarted()
        {
            m_view.ShowPackageInitialization(true);
        }

        public void OnPackageInitializationFinished()
        {
           m_view.ShowPackageInitialization(false);            
        }

    }
}
