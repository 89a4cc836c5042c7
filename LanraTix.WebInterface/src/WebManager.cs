using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using LanraTix.EventLogging;
using Microsoft.ApplicationServer.Http;

namespace LanraTix.WebInterface
{
    /// <summary>
    /// Web Interface Manager
    /// </summary>
    public class WebManager
    {
        /// <summary>
        /// The static web interface.
        /// </summary>
        static WebManager mWebInterfaceStatic;

        /// <summary>
        /// If true, the web interface has been started.
        /// </summary>
        private Boolean mIsStarted;

        /// <summary>
        /// The host for the web site.
        /// </summary>
        private ServiceHost mWebServiceHost;

        /// <summary>
        /// The host for the archiving service.
        /// </summary>
        private HttpServiceHost mArchiveDataServiceHost;


        /// <summary>
        /// The type initializer for this class.
        /// </summary>
        static WebManager()
        {
            mWebInterfaceStatic = new WebManager();
        }

        /// <summary>
        /// Hide the constructor for this class.
        /// </summary>
        private WebManager()
        {
        }

        /// <summary>
        /// Gets the single static instance of this class.
        /// </summary>
        /// <returns>The instance.</returns>
        public static WebManager GetInstance()
        {
            return (mWebInterfaceStatic);
        }


        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="eventSeverity">The event severity.</param>
        private void LogEvent(String description, DortevikEventSeverity eventSeverity)
        {
            DortevikEventLog.GetInstance().AddEvent(this, DortevikEventType.Application, eventSeverity, description, DateTime.Now);
        }

        /// <summary>
        /// Starts the web interface.
        /// </summary>
        /// <returns>True if started.</returns>
        public Boolean Start()
        {
            if (!mIsStarted)
            {
                try
                {
                    mWebServiceHost = new ServiceHost(typeof(WebServer));
                    mWebServiceHost.Open();

                    mArchiveDataServiceHost = new HttpServiceHost(typeof(ArchiveDataService), "http://localhost:80/ENLIGHT/Archive");
                    mArchiveDataServiceHost.AddDefaultEndpoints();
                    foreach (ServiceEndpoint serviceEndpoint in mArchiveDataServiceHost.Description.Endpoints)
                    {
                        ((HttpBinding)serviceEndpoint.Binding).MaxReceivedMessageSize = 10 * 1024 * 1024; //10 MB
                    }
                    mArchiveDataServiceHost.Open();

                    mIsStarted = true;

                    LogEvent("The web interface has been started.", DortevikEventSeverity.Information);
                }
                catch (Exception ex)
                {
                    LogEvent("The web interface encountered an error while attempting to start: " + DortevikException.GetAllMessages(ex), DortevikEventSeverity.Alarm);

                    try
                    {
                        if (mWebServiceHost.State == CommunicationState.Opened)
                        {
                            mWebServiceHost.Close();
                        }
                        if (mArchiveDataServiceHost.State == CommunicationState.Opened)
                        {
                            mArchiveDataServiceHost.Close();
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return (mIsStarted);
        }

        /// <summary>
        /// Stops the web interface.
        /// </summary>
        public void Stop()
        {
            if (mIsStarted)
            {
                try
                {
                    mWebServiceHost.Close();
                    mArchiveDataServiceHost.Close();

                    mIsStarted = false;

                    LogEvent("The web interface has been stopped.", DortevikEventSeverity.Information);
                }
                catch (Exception ex)
                {
                    LogEvent("The web interface encountered an error while attempting to stop: " + DortevikException.GetAllMessages(ex), DortevikEventSeverity.Alarm);
                }
            }
        }
    }
}
