/*
 * Wires up startup and shutdown for the update client. The static constructor hooks unhandled
 * exceptions so any crash shows a translated error, logs it and shuts the application down.
 * OnStartup registers the process for restart with Windows, then uses a named mutex so only one
 * copy runs. A second copy shows a translated warning and shuts down. OnExit releases the mutex
 * only in the copy that acquired it, because m_mutex is non-null only after IsSingleInstance
 * succeeded.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using Galbemex.Core.Diagnostics.Log;

namespace Galbemex.Services.GalbemexUpdate.Client
{
    public partial class App
    {
        private static Logger s_log = LogManager.GetLogger("GalbemexUpdate");
        /// <summary>
        /// Holds the named mutex for the life of the first copy; set back to null when acquisition
        /// fails, so OnExit never releases a mutex this process does not own.
        /// </summary>
        private Mutex m_mutex;
		/// <summary>
		/// Every copy of the client must use the same name, otherwise the single-instance check
		/// cannot see the others.
		/// </summary>
		private const string MutexName = "Galbemex.Services.GalbemexUpdate.Client-A620509B-7198-4FDE-83D2-68AE0AA072FA";

        /// <summary>
        /// Registering in the static constructor hooks the handler before any instance code,
        /// including OnStartup, can throw.
        /// </summary>
        static App()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
        }

        private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The message box is shown before logging; the finally block shuts down even if
            // logging itself throws.
            MessageBox.Show(Translator.Instance.TranslateText("VRI:err_UnknownApplicationFail"), "Error", MessageBoxButton.OK);

            try
            {
                // ExceptionObject need not be an Exception, in which case the cast gives null and
                // the log call receives null.
                var ex = e.ExceptionObject as Exception;
                s_log.Error("Unhandeled exception caught", ex);
            }
            finally
            {
                Application.Current.Shutdown();
            }
        }

        bool IsSingleInstance(string mutexName)
        {
            // initiallyOwned is false, so creating or opening the mutex takes no ownership;
            // ownership comes only from WaitOne.
            m_mutex = new Mutex(false, mutexName);
            // A zero timeout makes this a check rather than a wait. It succeeds only if no other
            // process holds the named mutex, so a second copy gets false immediately. A mutex left
            // by a copy that ended without releasing it is acquired with AbandonedMutexException.
            try
            {
                if (m_mutex.WaitOne(0, true))
                {
                    return true;
                }
            }
            catch (AbandonedMutexException)
            {
                // Windows grants ownership of an abandoned mutex to the waiter, so this copy now
                // holds it and counts as the only one.
                return true;
            }
            m_mutex = null;
            return false;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            string commandLine = string.Empty;
            try
            {
                // An empty command line is passed, so a restarted process gets no arguments.
                RegisterApplicationRestart(commandLine, RestartFlags.NONE);
            }
            catch (EntryPointNotFoundException)
            {
 // Ok to ignore this expection. 
 // This exception is due to not supported or non existent 
 // kernell32.dll - functions.
            }

            try
            {
                if (!IsSingleInstance(MutexName))
                {
                    MessageBox.Show(Translator.Instance.TranslateText("VRI:Only1InstenceText"), Translator.Instance.TranslateText("VRI:Only1InstenceTitle"), MessageBoxButton.OK, MessageBoxImage.Warning);

                    // Returning here skips base.OnStartup, so the second copy never opens its main
                    // window.
                    Shutdown();
                    return;
                }

                base.OnStartup(e);
            }
            catch (Exception eL)
            {
                s_log.Error("Exception thrown on Application sturtup", eL);
                Shutdown();
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (m_mutex != null)
            {
                // ReleaseMutex must run on the thread that acquired the mutex; OnStartup and
                // OnExit both run on the application's thread.
                m_mutex.ReleaseMutex();
            }
            base.OnExit(e);
        }

        /// <summary>
        /// Bit flags passed unchanged as dwFlags; NONE is zero and sets no flag.
        /// </summary>
        [Flags]
        enum RestartFlags
        {
            NONE,
            RESTART_CYCLICAL =1,
            RESTART_NOTIFY_SOLUTION = 2,
            RESTART_NOTIFY_FAULT = 4,
            RESTART_NO_CRASH = 8,
            RESTART_NO_HANG = 16,
            RESTART_NO_PATCH = 32,
            RESTART_NO_REBOOT = 64 
        }
        /// <summary>
        /// CharSet.Auto marshals the command-line string as Unicode on current Windows.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        static extern uint RegisterApplicationRestart(string pwzCommandLine, RestartFlags dwFlags);

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public App()
        {
     
        }
    }
}
