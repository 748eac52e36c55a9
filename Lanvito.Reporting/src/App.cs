/*
 * Runs the reporting application: it shows a splash screen, loads text settings, wires a text-file
 * log and a shared log into Log and ErrorHandler, opens the cycles form and then runs a message
 * loop with no main form. Open forms live in one static dictionary keyed by the Forms enum, so
 * each kind has at most one instance. OpenForm reuses or creates an entry, and CloseForm disposes
 * and removes it. When the dictionary becomes empty, Exit disposes any remaining forms, saves
 * settings and ends the loop. A failure during startup is shown in an error dialog and then
 * logged.
 */
using Lanvito.Common;
using Lanvito.Common.Logging;

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Lanvito.Reporting.Properties;

namespace Lanvito.Reporting
{
    public class App
    {
        private static ILogProvider _privateLog = null;
        private static ILogProvider _sharedLog = null;
        private static App _instance = null;

        /// <summary>
        /// Holds at most one form per enum value; CloseForm shuts the whole application down once
        /// this becomes empty.
        /// </summary>
        private static Dictionary<Enums.Forms, frmBase> _openForms = new Dictionary<Enums.Forms, frmBase>();

        [STAThread]
        private static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                dlgSplash splash = new dlgSplash();
                splash.Show();
                // The message loop is not running yet, so DoEvents lets the splash paint before
                // the blocking setup work below.
                Application.DoEvents();

                // init TextSettings
                TextSettings.GetInstance().Load("C:\\Program Files\\Lanvito", "Lanvito");

                // init logging
                InitLogProviders();

                // Logging is wired up before any WriteLog call, so the message on the next lines
                // goes to the text file.
                Log.GetInstance().Provider = _privateLog;
                ErrorHandler.GetInstance().Initialize(_privateLog, _sharedLog);
                Log.GetInstance().WriteLog("Lanvito Reporting reports Logs and ErrorHandler initialized");

                // load text settings if available
                TextSettings.GetInstance().Load();

                frmCycles frm = new frmCycles();
                frm.Show();
                // Registering the first form lets OpenForm(Cycles) bring this instance back
                // instead of creating a second one.
                _openForms.Add(Enums.Forms.Cycles, frm);

                splash.Dispose();
                // Run without a form keeps looping until Application.Exit is called from Exit, so
                // closing a window alone does not end the process; the Save below runs only after
                // that.
                Application.Run();

                // save text settings before exiting
                TextSettings.GetInstance().Save();
            }
            catch (Exception ex)
            {
                using (dlgError dlg = new dlgError())
                {
                    dlg.Message = "Lanvito.Reporting has encountered an error and must close.";
                    dlg.Details = ex.ToString();
                    dlg.ShowDialog();
                }
                ErrorHandler.GetInstance().LogException("Lanvito Reporting Main:", ex);
            }
        }

        public static App GetInstance()
        {
            // Created on the first call and returned unchanged afterwards.
            if (_instance == null) _instance = new App();
            return _instance;
        }

        public static void Exit()
        {
            // close all open forms
            foreach (frmBase form in _openForms.Values) form.Dispose();
            _openForms.Clear();

            // save down App Settings
            Settings.Default.Save();
            // Close the App
            Application.Exit();
        }

        public static void OpenForm(Enums.Forms Form)
        {
            if (_openForms == null) _openForms = new Dictionary<Enums.Forms, frmBase>();

            // An existing form is restored from minimized, made visible and focused rather than
            // duplicated.
            if (_openForms.ContainsKey(Form))
            {
                // show existing instance
                if (_openForms[Form].WindowState == FormWindowState.Minimized)
                    _openForms[Form].WindowState = FormWindowState.Normal;
                _openForms[Form].Visible = true;
                _openForms[Form].Focus();
            }
            else
            {
                frmBase newForm = null;
                switch (Form)
                {
                    case Enums.Forms.Admin:
                        // The admin form opens only when the password dialog returns OK; otherwise
                        // newForm stays null and nothing is shown or registered.
                        if (CheckAdminPassword()) newForm = new frmAdmin();
                        break;
                    case Enums.Forms.Cycles:
                        newForm = new frmCycles();
                        break;
                    case Enums.Forms.Logs:
                        newForm = new frmLogs();
                        break;
                }
                // Also null for enum values that have no case above.
                if (newForm != null)
                {
                    newForm.Show();
                    _openForms.Add(Form, newForm);
                }
            }
        }
        public static void CloseForm(Enums.Forms Form)
        {
            if (_openForms == null) _openForms = new Dictionary<Enums.Forms, frmBase>();

            // close form if open
            if (_openForms.ContainsKey(Form))
            {
                // Remove below runs even when the key is absent, so the count check always runs;
                // for example, closing the only registered form drops Count from 1 to 0 and
                // triggers Exit.
                _openForms[Form].Dispose();
            }

            // removefrom openforms
            _openForms.Remove(Form);
            // if there are no open appforms then shutdown the app
            if (_openForms.Count == 0) Exit();
        }
        public static void ShowError(string message, Exception ex)
        {
            // ToString gives the exception type, message and stack trace as the details text.
            ShowError(message, ex.ToString());
        }
        public static void ShowError(string message, string details)
        {
            using (dlgError dlg = new dlgError())
            {
                dlg.Message = message;
                dlg.Details = details;
                dlg.ShowDialog();
            }
        }
        /// <summary>
        /// Each provider is created and initialized only while its field is still null, so repeated
        /// calls keep the existing ones.
        /// </summary>
        private static void InitLogProviders()
        {
            // shared log (Windows Event Viewer)
            if (_sharedLog == null)
            {
                _sharedLog = new ApplicationLog();
                _sharedLog.Initialize();
            }

            // private log (Text File)
            if (_privateLog == null)
            {
                _privateLog = new TextLog(Utilities.PathSlash("C:\\Program Files\\Lanvito") + Utilities.PathSlash("logs") + Utilities.GetAppName() + ".log");
                _privateLog.Initialize();
            }
        }
        private static bool CheckAdminPassword()
        {
            using (dlgAdminPass dlg = new dlgAdminPass())
            {
                dlg.ShowDialog();
                // Any other result, such as cancelling or closing the dialog, denies access.
                if (dlg.DialogResult == DialogResult.OK) return true;
                else return false;
            }
        }
    }
}
