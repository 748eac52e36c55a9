/*
 * Provides a small panel that raises AutoRefreshTimerElapsed about every RefreshInterval seconds
 * while its check box is ticked, or at once when its button is clicked. A one-second timer
 * compares the clock with _lastRefresh plus the interval on each tick and updates a countdown
 * label. Every refresh, timed or manual, resets _lastRefresh and so restarts the countdown.
 */
using System;
using System.Windows.Forms;

namespace Lanvito.Reporting
{
    public class ucAutoRefresh : Hanna.Controls.Shape
    {
        #region Events
        public delegate void AutoRefreshTimerElapsedEventHandler(object sender, EventArgs e);
        public event AutoRefreshTimerElapsedEventHandler AutoRefreshTimerElapsed;
        #endregion 
     
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkAutoRefresh;
        private System.Windows.Forms.Label lblNext;
        private Infragistics.Win.Misc.UltraButton btnRefreshNow;
        private System.Windows.Forms.Timer refreshTimer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Refresh period in seconds, read on every tick, so a change applies to the countdown
        /// already running.
        /// </summary>
        private int _interval = 120;
        private DateTime _lastRefresh = DateTime.Now;

        public ucAutoRefresh()
        {
            InitializeComponent();
            // InitializeComponent sets Checked before it attaches the change handler, so this call
            // starts the timer to match that state.
            this.ToggleEnabled();
        }

        #region Properties
        public bool AutoRefreshEnabled
        {
            get { return this.checkAutoRefresh.Checked; }
            set
            {
                this.checkAutoRefresh.Checked = value;
                this.ToggleEnabled();
            }
        }
        public int RefreshInterval
        {
            get { return this._interval; }
            set { this._interval = value; }
        }
        #endregion

        #region Private Event Handlers
        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            if (DateTime.Now.CompareTo(this._lastRefresh.AddSeconds(this._interval)) >= 0)
            {
                this.RefreshNow();
            }
            // Shows the time remaining by negating the parts of now minus the due time; with an
            // interval of 120 and 45 seconds elapsed, the difference is -75 seconds, shown as
            // 1:15. Only the minutes part is used, so hours are not shown.
            this.lblNext.Text = String.Format("Next  {0}:{1}",
                    DateTime.Now.Subtract(this._lastRefresh.AddSeconds(this._interval)).Minutes * -1,
                                            (DateTime.Now.Subtract(this._lastRefresh.AddSeconds(this._interval)).Seconds * -1).ToString("00"));
        }
        private void checkAutoRefresh_CheckedChanged(object sender, EventArgs e)
        {
            this.ToggleEnabled();
        }
        private void btnRefreshNow_Click(object sender, EventArgs e)
        {
            this.RefreshNow();
        }
        #endregion

        #region Private Methods
        private void RefreshNow()
        {
            if (this.AutoRefreshTimerElapsed != null)
                this.AutoRefreshTimerElapsed(this, new System.EventArgs());
            // Reset after the handlers return, so time spent in them does not count against the
            // next interval.
            this._lastRefresh = DateTime.Now;
        }
        private void ToggleEnabled()
        {
            this.refreshTimer.Enabled = this.checkAutoRefresh.Checked;
            if (!this.checkAutoRefresh.Checked) this.lblNext.Text = "Next  OFF";
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.checkAutoRefresh = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblNext = new System.Windows.Forms.Label();
            this.btnRefreshNow = new Infragistics.Win.Misc.UltraButton();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // checkAutoRefresh
            // 
            appearance1.TextHAlign = Infragistics.Win.HAlign.Left;
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.checkAutoRefresh.Appearance = appearance1;
            this.checkAutoRefresh.Checked = true;
            this.checkAutoRefresh.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkAutoRefresh.Location = new System.Drawing.Point(12, 6);
            this.checkAutoRefresh.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.checkAutoRefresh.Name = "checkAutoRefresh";
            this.checkAutoRefresh.Size = new System.Drawing.Size(92, 16);
            this.checkAutoRefresh.TabIndex = 0;
            this.checkAutoRefresh.Text = "Auto-Refresh";
            this.checkAutoRefresh.CheckedChanged += new System.EventHandler(this.checkAutoRefresh_CheckedChanged);
            // 
            // lblNext
            // 
            this.lblNext.AutoSize = true;
            this.lblNext.Location = new System.Drawing.Point(144, 7);
            this.lblNext.Name = "lblNext";
            this.lblNext.Size = new System.Drawing.Size(58, 13);
            this.lblNext.TabIndex = 1;
            this.lblNext.Text = "Next  1:59";
            this.lblNext.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // btnRefreshNow
            // 
            appearance2.BackColor = System.Drawing.Color.AliceBlue;
            appearance2.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.btnRefreshNow.Appearance = appearance2;
            this.btnRefreshNow.Location = new System.Drawing.Point(99, 5);
            this.btnRefreshNow.Name = "btnRefreshNow";
            this.btnRefreshNow.Size = new System.Drawing.Size(39, 17);
            this.btnRefreshNow.TabIndex = 2;
            this.btnRefreshNow.Text = "Now";
            this.btnRefreshNow.Click += new System.EventHandler(this.btnRefreshNow_Click);
            // 
            // refreshTimer
            // 
            this.refreshTimer.Interval = 1000;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // ucAutoRefresh
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.BackColorLight = System.Drawing.Color.AliceBlue;
            this.BorderColorDark = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
            this.BorderColorLight = System.Drawing.Color.AliceBlue;
            this.BorderStyle = Hanna.Controls.Shape.BorderStyles.Flat3D;
            this.BorderWidth = 1;
            this.Controls.Add(this.btnRefreshNow);
            this.Controls.Add(this.lblNext);
            this.Controls.Add(this.checkAutoRefresh);
            this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ucAutoRefresh";
            this.Size = new System.Drawing.Size(204, 26);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


    }
}
