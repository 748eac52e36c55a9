/*
 * Drives the WinForms reporting app over the two cycles that are stored fresh for every test: A on
 * 5 March and B on 6 March with operator 1009. Most tests create the forms in this process and
 * reach their private controls and handlers through Ui. The last test runs the built app as its
 * own process and moves and closes its windows with xdotool under X. The tests cover the logs grid
 * and its Excel export, printing to PDF, the cycles grid and its filters, the admin password and
 * archive, and saving the Cycles window's position.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Lanvito.Reporting;
using Xunit;

namespace Lanvito.Tests
{
    public class ReportingTests
    {
        public ReportingTests()
        {
            Work.Enter();
            Db.Reset();
            Db.Store(Records.Cycle("05"), new DateTime(2017, 3, 5, 14, 10, 0));
            Db.Store(Records.Cycle("06", 'B', "1009"), new DateTime(2017, 3, 6, 14, 10, 0));
        }

        /// <summary>
        /// Choice 0 of the selector takes a machine station, and the helper waits until the grid
        /// shows that cycle's ten records.
        /// </summary>
        private static frmLogs ShowLogsOf(string MachineStation)
        {
            frmLogs form = new frmLogs();
            form.Show();
            UltraGrid grid = Ui.Field<UltraGrid>(form, "grid");
            ucSelector selector = Ui.Field<ucSelector>(form, "filterSelector");
            Ui.Choose(selector, 0, MachineStation);
            Ui.Until(() => grid.Rows.Count == 10, "the logs were not shown");
            return form;
        }

        [Fact]
        public void LogsShowTheChosenRecordsWithAlarmsBoldAndRedAndExportThem()
        {
            frmLogs form = ShowLogsOf("1234B");
            try
            {
                UltraGrid grid = Ui.Field<UltraGrid>(form, "grid");
                foreach (DataGridViewRow row in grid.Rows)
                {
                    Assert.Equal("B", row.Cells["Station"].Value);
                    bool alarm = (bool)row.Cells["IsAlarm"].Value;
                    // Alarm rows are bold and red, and all other rows use the normal text color.
                    Assert.Equal(alarm, row.DefaultCellStyle.Font.Bold);
                    Assert.Equal(alarm ? Color.Red : SystemColors.ControlText, row.DefaultCellStyle.ForeColor);
                }
                // Each cycle has exactly one alarm, its LOW PRESSURE record.
                Assert.Single(grid.Rows.Cast<DataGridViewRow>(), r => (bool)r.Cells["IsAlarm"].Value);
                Assert.True(Ui.Field<Button>(form, "btnExport").Enabled);

                // btnExport_Click hands the file chosen in its dialog to the exporter.
                string file = Path.Combine(Work.Folder, "logs.xls");
                Ui.Field<UltraGridExcelExporter>(form, "gridExport").Export(grid, file);
                using (FileStream stream = File.OpenRead(file))
                {
                    // The file is read back with NPOI's HSSF reader. LastRowNum is zero-based, so
                    // 10 means a heading row plus ten data rows.
                    NPOI.SS.UserModel.ISheet sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(stream).GetSheetAt(0);
                    Assert.Equal(10, sheet.LastRowNum);
                    // Data rows 1 to 10 are joined cell by cell with "|", so "|LOW PRESSURE|"
                    // matches only a whole cell holding that text.
                    string[] texts = Enumerable.Range(1, 10).Select(r => sheet.GetRow(r).Cells.Select(c => c.StringCellValue).ToArray())
                        .Select(cells => string.Join("|", cells)).ToArray();
                    Assert.Single(texts, t => t.Contains("|LOW PRESSURE|"));
                }
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void PrintSendsTheLogsToThePdfPrinter()
        {
            // A print counts as sent once ~/PDF holds more PDF files than before the test, waiting
            // up to 60 seconds.
            string pdfFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            int before = Directory.Exists(pdfFolder) ? Directory.GetFiles(pdfFolder, "*.pdf").Length : 0;
            frmLogs form = ShowLogsOf("1234A");
            try
            {
                // A preview, opened and closed first, leaves the document printing.
                System.Windows.Forms.Timer close = new System.Windows.Forms.Timer { Interval = 1000 };
                close.Tick += (s, e) => { close.Stop(); Application.OpenForms.OfType<dlgPrintPreview>().Single().Close(); };
                close.Start();
                Ui.Call(form, "btnPrintPreview_Click", null, EventArgs.Empty);
                Ui.Call(form, "btnPrint_Click", null, EventArgs.Empty);
                Ui.Until(() => Directory.Exists(pdfFolder) && Directory.GetFiles(pdfFolder, "*.pdf").Length > before, "nothing was printed", 60);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void CyclesListTheStoredCyclesAndTheSelectedOnesRecords()
        {
            frmCycles form = new frmCycles();
            form.Show();
            try
            {
                UltraGrid cycles = Ui.Field<UltraGrid>(form, "gridCycles");
                UltraGrid records = Ui.Field<UltraGrid>(form, "gridRecords");
                ucSelector filterSelector = Ui.Field<ucSelector>(form, "filterSelector");
                // Every choice starts at "(All)", and the grid stays empty until one is made.
                Assert.All(Ui.Field<ComboBox[]>(filterSelector, "_choices"), box => Assert.Equal("(All)", box.SelectedItem));
                Assert.Equal(0, cycles.Rows.Count);
                // Choice 1 takes a date, written with ToShortDateString in the current culture.
                // Choosing 6 March shows only cycle B and its ten records.
                Ui.Choose(filterSelector, 1, new DateTime(2017, 3, 6).ToShortDateString());
                Ui.Until(() => cycles.Rows.Count == 1 && records.Rows.Count == 10, "the chosen day's cycle was not shown");
                Assert.Equal("B", cycles.Rows[0].Cells["Station"].Value);
                // The grid holds OperatorID as a long, so it is compared with 1009L.
                Assert.Equal(1009L, cycles.Rows[0].Cells["OperatorID"].Value);
                Assert.Equal("123:456:78.9", cycles.Rows[0].Cells["SSGRatio"].Value);

                // The date goes back to "(All)" and choice 6 filters by event text. Both cycles
                // have LOW PRESSURE, so both are shown.
                Ui.Choose(filterSelector, 1, "(All)");
                Ui.Choose(filterSelector, 6, "LOW PRESSURE");
                Ui.Until(() => cycles.Rows.Count == 2, "both cycles were not shown");
                // The second row is cycle A, and selecting it fills the records grid with A's
                // records.
                cycles.CurrentCell = cycles.Rows[1].Cells[0];
                Ui.Until(() => records.Rows.Count == 10 && (string)records.Rows[0].Cells["Station"].Value == "A", "the selected cycle's records were not shown");
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Types the password, clicks OK, and returns "OK" or the text of the status label.
        /// </summary>
        private static string Try(dlgAdminPass Dialog, string Password)
        {
            Ui.Field<TextBox>(Dialog, "txtPassword").Text = Password;
            Ui.Field<Button>(Dialog, "btnOK").PerformClick();
            return Dialog.DialogResult == DialogResult.OK ? "OK" : Ui.Field<Label>(Dialog, "lblStatus").Text;
        }

        [Fact]
        public void AdminPasswordIsCheckedAndAChangeHoldsAtOnce()
        {
            using (dlgAdminPass dialog = new dlgAdminPass())
            {
                dialog.Show();
                // The checks in order: a password under six characters, a wrong one, and then
                // CHANGEME, which is accepted while Db.Reset has left AdminKey empty.
                Assert.Equal("A password has 6 to 10 characters.", Try(dialog, "abc"));
                Assert.Equal("The password is not correct.", Try(dialog, "WRONGPASS"));
                Assert.Equal("OK", Try(dialog, "CHANGEME"));
            }

            frmAdmin form = new frmAdmin();
            form.Show();
            try
            {
                Ui.Field<TextBox>(form, "txtCurrent").Text = "CHANGEME";
                Ui.Field<TextBox>(form, "txtNew").Text = "Sesame12";
                // The confirmation differs from the new password, so nothing is changed yet.
                Ui.Field<TextBox>(form, "txtConfirm").Text = "Sesame13";
                Ui.Field<Button>(form, "btnChangePassword").PerformClick();
                Assert.Equal("The new password and its confirmation differ.", Ui.Field<Label>(form, "lblPasswordStatus").Text);
                Ui.Field<TextBox>(form, "txtConfirm").Text = "Sesame12";
                Ui.Field<Button>(form, "btnChangePassword").PerformClick();
                Assert.Equal("The password is changed.", Ui.Field<Label>(form, "lblPasswordStatus").Text);
            }
            finally
            {
                form.Dispose();
            }

            using (dlgAdminPass dialog = new dlgAdminPass())
            {
                dialog.Show();
                // A new dialog refuses the old password at once and accepts the new one.
                Assert.Equal("The password is not correct.", Try(dialog, "CHANGEME"));
                Assert.Equal("OK", Try(dialog, "Sesame12"));
            }
        }

        [Fact]
        public void AdminArchivesTheOlderRecords()
        {
            frmAdmin form = new frmAdmin();
            form.Show();
            try
            {
                // With 6 March as the date, cycle A's report, links and log records move, and B's
                // stay.
                Ui.Field<DateTimePicker>(form, "dateArchive").Value = new DateTime(2017, 3, 6);
                Ui.Field<Button>(form, "btnArchive").PerformClick();
                Assert.Equal("Archived 1 cycle reports, 10 report links and 10 log records.", Ui.Field<Label>(form, "lblArchiveStatus").Text);
                Assert.Equal(1L, Db.Count("CycleReports"));
                Assert.Equal(1L, Db.Count("ArchiveCycleReports"));
                Assert.Equal(10L, Db.Count("LogRecords"));
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Runs xdotool and returns its trimmed output, which is empty when a search finds no
        /// window.
        /// </summary>
        private static string Xdotool(string Arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("xdotool", Arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process xdotool = Process.Start(info))
            {
                string output = xdotool.StandardOutput.ReadToEnd();
                xdotool.WaitForExit();
                return output.Trim();
            }
        }

        /// <summary>
        /// The app's output and error lines arrive on other threads, so every access is locked.
        /// </summary>
        private static System.Text.StringBuilder _output = new System.Text.StringBuilder();

        private static Process StartApp(string Home)
        {
            // HOME and XDG_CONFIG_HOME are pointed into the test folder, so the app saves its
            // settings where the test reads them.
            ProcessStartInfo info = new ProcessStartInfo("mono", Path.Combine(Work.Repo, "Lanvito.Reporting/bin/Debug/net48/Lanvito.Reporting.exe"));
            info.WorkingDirectory = Work.Folder;
            info.UseShellExecute = false;
            info.EnvironmentVariables["HOME"] = Home;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Home, ".config");
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            Process app = Process.Start(info);
            app.OutputDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            app.ErrorDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            app.BeginOutputReadLine();
            app.BeginErrorReadLine();
            return app;
        }

        /// <summary>
        /// Starts the app and waits for its Cycles window. Xvfb now and then refuses a connection
        /// made while xdotool is connected; a start that fails so is tried again.
        /// </summary>
        private static string StartAndWait(string Home, out Process App)
        {
            // Attempts 0 and 1 may retry; the third failure, or any failure that is not a display
            // refusal, throws with the app's output.
            for (int attempt = 0; ; attempt++)
            {
                lock (_output) _output.Clear();
                App = StartApp(Home);
                Thread.Sleep(2000);
                // Searches up to 100 times, 300 ms apart, while the app is still running.
                for (int i = 0; i < 100 && !App.HasExited; i++)
                {
                    string window = Xdotool("search --name \"^Cycles$\"");
                    if (window != string.Empty) return window.Split('\n')[0];
                    Thread.Sleep(300);
                }
                // WaitForExit without a timeout also waits for the redirected output to be read,
                // so the output checked below is complete.
                if (App.HasExited) App.WaitForExit();
                string output;
                lock (_output) output = _output.ToString();
                if (attempt < 2 && App.HasExited && output.Contains("Could not open display")) continue;
                throw new Exception("the Cycles window did not show: " + output);
            }
        }

        /// <summary>
        /// Clicks the close button, the rightmost of the title bar's round buttons.
        /// </summary>
        private static void CloseByItsButton(string Window)
        {
            // The line "WIDTH=n" is found, and Substring(6) skips "WIDTH=".
            string[] size = Xdotool("getwindowgeometry --shell " + Window).Split('\n').Where(l => l.StartsWith("WIDTH")).ToArray();
            int width = Convert.ToInt32(size[0].Substring(6));
            // The click is placed a fixed offset from the window's right edge, relative to the
            // window.
            Xdotool("mousemove --window " + Window + " " + (width - 38) + " 40 click 1");
        }

        /// <summary>
        /// The app as the README starts it: its own close button ends it, and the window comes
        /// back where it was.
        /// </summary>
        [Fact]
        public void ClosingTheLastWindowEndsTheAppAndItsPlaceIsKept()
        {
            // The app reads its database from Lanvito.ini in the app folder, which here names the
            // test file.
            File.WriteAllText(Path.Combine(Work.AppFolder, "Lanvito.ini"), "[Database]\nDataSource=Data Source=" + Db.File + "\n");
            string home = Path.Combine(Work.Folder, "home");
            Process app;
            string window = StartAndWait(home, out app);
            Thread.Sleep(1000);
            Xdotool("windowmove " + window + " 140 90");
            Thread.Sleep(1000);
            // The Logs window, opened by its round button, closes by its own close button.
            Xdotool("mousemove --window " + window + " 183 33 click 1");
            string logs = string.Empty;
            // The condition assigns the first Logs window id it finds, so the lambda both waits
            // and records it.
            Ui.Until(() => (logs = Xdotool("search --name \"^Device Logs$\"").Split('\n')[0]) != string.Empty, "the Logs window did not show");
            Thread.Sleep(1000);
            CloseByItsButton(logs);
            Ui.Until(() => Xdotool("search --name \"^Device Logs$\"") == string.Empty, "the Logs window did not close");
            CloseByItsButton(window);
            // Closing the Cycles window, the last one open, must end the process within 20
            // seconds.
            Assert.True(app.WaitForExit(20000), "the app did not end");

            // The position of the Cycles window is saved under the redirected config folder as
            // Left=140 and Top=90.
            string saved = File.ReadAllText(Path.Combine(home, ".config/Lanvito/Lanvito.Reporting.ini"));
            Assert.Contains("[Apps.frmCycles]", saved);
            Assert.Contains("Left=140", saved);
            Assert.Contains("Top=90", saved);

            // A second start with the same home must place the window back at 140, 90.
            window = StartAndWait(home, out app);
            try
            {
                Thread.Sleep(1000);
                string geometry = Xdotool("getwindowgeometry --shell " + window);
                Assert.Contains("X=140", geometry);
                Assert.Contains("Y=90", geometry);
            }
            finally
            {
                // The second instance is killed if it is still running, since nothing closes it.
                if (!app.HasExited) app.Kill();
            }
        }
    }
}
