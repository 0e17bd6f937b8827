using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.ServiceModel;
using Galbemex.Core.Diagnostics.Log;
using Galbemex.Services.GalbemexUpdate.Access;
using Galbemex.Services.GalbemexUpdate.Access.Wrappers;
using Galbemex.Services.GalbemexUpdate.Lib;

namespace Galbemex.Services.GalbemexUpdate.Client.GalbemexUpdateService
{
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class GalbemexUpdateServiceClient : ClientBase<IGalbemexUpdateService>, IGalbemexUpdateService
    {
        private Logger m_log = LogManager.GetLogger("GalbemexUpdate");
        private IGalbemexUpdateServiceCallback m_callback;

        public void SetServiceTimeout(TimeSpan timeout)
        {
            ((IContextChannel)this.Channel).OperationTimeout = timeout;
        }

        public void UpdateApplicationsInBackgroundWorker(IGalbemexUpdateServiceCallback callback,bool triggerServerUpdate)
        {
            m_callback = callback;
            try
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += delegate(object sender, System.ComponentModel.DoWorkEventArgs e)
                {
                    try
                    {
                        if (GetServerConnectionState() == ConnectionState.Broken)
                        {
                            m_callback.ConnectToServerFailed();
                        }
                        else
                        {
                            if (triggerServerUpdate)
                            {
                                UpdateComponentsFromServer();
                            }
                            e.Result = UpdateComponents();
                        }
                    }
                    catch (Exception ex)
                    {
                        m_log.Error("Comunication Problem when attempting to retrive updates from service", ex.Message);
                        callback.ConnectToServiceFailed();
                    } 
                };
                bw.RunWorkerCompleted += delegate(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
                {
                    CloseConnection();
                    if (e.Error != null)
                    {
                        m_log.Error("Comunication Problem when attempting to retrive updates from service", e.Error);
                        callback.ConnectToServiceFailed();
                    }
                    else
                        if (e.Result is List<ApplicationComponent>)
                        {
                            callback.UpdateComponentsCompleted(e.Result as List<ApplicationComponent>);
                        }                   
                };
                bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                m_log.Error("Error in creating backround worker to refresh updates ", ex);
            }
        }

        private void CloseConnection()
        {
            try
            {
                Close();
            }
            catch(Exception ex)
            {
                m_log.Error("Exception closing the connection to service",ex);
                Abort();
            }
        }

        internal void UpdateComponentsLocalStatusInBackground(IGalbemexUpdateServiceCallback callback)
        {
            m_callback = callback;
            try
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += delegate(object sender, System.ComponentModel.DoWorkEventArgs e)
                {
                    UpdateComponentsLocalStatus();
                    e.Result = UpdateComponents();
                };
                bw.RunWorkerCompleted += delegate(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
                {
                    CloseConnection();
                    if (e.Error != null)
                    {
                        m_log.Error("Comunication Problem when attempting to retrive updates from service", e.Error);
                        callback.ConnectToServiceFailed();
                    }
                    else
                        if (e.Result is List<ApplicationComponent>)
                        {
                            callback.UpdateComponentsCompleted(e.Result as List<ApplicationComponent>);
                        }
                };
                bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                m_log.Error("Error in creating backround worker to refresh updates ", ex);
            }
        }


        public GalbemexUpdateServiceClient()
        {
        }

        public GalbemexUpdateServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public GalbemexUpdateServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public GalbemexUpdateServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public GalbemexUpdateServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        public void UpdateComponentsFromServer()
        {
            base.Channel.UpdateComponentsFromServer();
        }

        public void UpdateComponentsLocalStatus()
        {
            base.Channel.UpdateComponentsLocalStatus();
        }

        
        public List<ApplicationComponent> UpdateComponents()
        {
            return base.Channel.UpdateComponents();
        }
        
        public ConnectionState GetServerConnectionState()
        {
            return base.Channel.GetServerConnectionState();
        }
        
        public long IsAutomaticAction()
        {
            return base.Channel.IsAutomaticAction();
        }
        
        public ClientProfileData GetClientProfile()
        {
            return base.Channel.GetClientProfile();
        }
        
        public void LogInfo(Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponent component, string infoType)
        {
            base.Channel.LogInfo(component, infoType);
        }
        
        public void LogError(Galbemex.Services.GalbemexUpdate.Lib.ErrorType error, string details, Galbemex.Services.GalbemexUpdate.Lib.Severity severity, Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponent applicationComponent, Galbemex.Services.GalbemexUpdate.Access.Wrappers.ApplicationComponentRelease applicationComponentRelease)
        {
            base.Channel.LogError(error, details, severity, applicationComponent, applicationComponentRelease);
        }
    }

  
}
