/*
 * A control panel for a simulated DSD-201 that drives DSD201Simulation from a chosen test file.
 * The text boxes push the file path and read interval into the device as they change. Go fires one
 * read at once and starts the device timer, Stop halts it, and Get One and Get 100 call the timer
 * handler directly. Each RecordReceived shows a Reading label, and a 250 ms form timer hides it
 * again once no record has arrived for 500 ms.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace Lanvito.SerialDevices
{
	/// <summary>
	/// Summary description for dlgDSD_201Simulation.
	/// </summary>
	public class dlgDSD_201Simulation : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Button cmdGo;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.Button cmdBrowseCSV;
		internal System.Windows.Forms.TextBox txtFilePath;
		internal System.Windows.Forms.Label label2;
		internal System.Windows.Forms.TextBox txtReadInterval;
		internal System.Windows.Forms.Button cmdStop;
		internal System.Windows.Forms.OpenFileDialog dlgOpenFile;
		private System.Windows.Forms.Label lblReading;
		private System.Windows.Forms.Timer tmrDisplay;
		internal System.Windows.Forms.Button cmdGetOne;
		private System.Windows.Forms.RadioButton radioRollFile;
		internal System.Windows.Forms.Button get100;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Set only by the Device constructor; the control handlers all dereference it.
		/// </summary>
		private DSD201Simulation _device = null;
		private DateTime _lastRead = DateTime.Now;
		/// <summary>
		/// Sets how long the Reading label stays visible after the last record; with the 250 ms
		/// tick, it disappears 500 to 750 ms after that record.
		/// </summary>
		private TimeSpan _showInterval = new TimeSpan(0, 0, 0, 0, 500);

		private delegate void ReadingLightDelegate(bool On);

		#region Constructor(s)

		public dlgDSD_201Simulation()
		{
			InitializeComponent();
		}

		public dlgDSD_201Simulation(DSD201Simulation Device)
		{
			InitializeComponent();
			_device = Device;
			_device.RecordReceived += new RecordReceivedEventHandler(device_RecordReceived);
			tmrDisplay.Tick += new EventHandler(tmrDisplay_Tick);
			// Assigning Text raises txtReadInterval_TextChanged, which writes the same value back
			// to the device.
			this.txtReadInterval.Text = _device.RecordReadInterval.ToString();

		}

		#endregion

		#region protected override void Dispose(bool disposing)
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmdGo = new System.Windows.Forms.Button();
			this.Label1 = new System.Windows.Forms.Label();
			this.cmdBrowseCSV = new System.Windows.Forms.Button();
			this.txtFilePath = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtReadInterval = new System.Windows.Forms.TextBox();
			this.cmdStop = new System.Windows.Forms.Button();
			this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
			this.lblReading = new System.Windows.Forms.Label();
			this.tmrDisplay = new System.Windows.Forms.Timer(this.components);
			this.cmdGetOne = new System.Windows.Forms.Button();
			this.radioRollFile = new System.Windows.Forms.RadioButton();
			this.get100 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cmdGo
			// 
			this.cmdGo.Location = new System.Drawing.Point(361, 63);
			this.cmdGo.Name = "cmdGo";
			this.cmdGo.Size = new System.Drawing.Size(58, 20);
			this.cmdGo.TabIndex = 18;
			this.cmdGo.Text = "Go";
			this.cmdGo.UseVisualStyleBackColor = true;
			this.cmdGo.Click += new System.EventHandler(this.cmdGo_Click);
			// 
			// Label1
			// 
			this.Label1.AutoSize = true;
			this.Label1.Location = new System.Drawing.Point(12, 8);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(83, 13);
			this.Label1.TabIndex = 17;
			this.Label1.Text = "COMM Test File";
			// 
			// cmdBrowseCSV
			// 
			this.cmdBrowseCSV.Location = new System.Drawing.Point(359, 23);
			this.cmdBrowseCSV.Name = "cmdBrowseCSV";
			this.cmdBrowseCSV.Size = new System.Drawing.Size(58, 20);
			this.cmdBrowseCSV.TabIndex = 16;
			this.cmdBrowseCSV.Text = "Browse";
			this.cmdBrowseCSV.UseVisualStyleBackColor = true;
			this.cmdBrowseCSV.Click += new System.EventHandler(this.cmdBrowseCSV_Click);
			// 
			// txtFilePath
			// 
			this.txtFilePath.Location = new System.Drawing.Point(12, 24);
			this.txtFilePath.Name = "txtFilePath";
			this.txtFilePath.Size = new System.Drawing.Size(343, 20);
			this.txtFilePath.TabIndex = 15;
			this.txtFilePath.TextChanged += new System.EventHandler(this.txtFilePath_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(71, 13);
			this.label2.TabIndex = 20;
			this.label2.Text = "Read Interval";
			// 
			// txtReadInterval
			// 
			this.txtReadInterval.Location = new System.Drawing.Point(12, 65);
			this.txtReadInterval.MaxLength = 5;
			this.txtReadInterval.Name = "txtReadInterval";
			this.txtReadInterval.Size = new System.Drawing.Size(71, 20);
			this.txtReadInterval.TabIndex = 21;
			this.txtReadInterval.TextChanged += new System.EventHandler(this.txtReadInterval_TextChanged);
			// 
			// cmdStop
			// 
			this.cmdStop.Enabled = false;
			this.cmdStop.Location = new System.Drawing.Point(361, 86);
			this.cmdStop.Name = "cmdStop";
			this.cmdStop.Size = new System.Drawing.Size(58, 20);
			this.cmdStop.TabIndex = 22;
			this.cmdStop.Text = "Stop";
			this.cmdStop.UseVisualStyleBackColor = true;
			this.cmdStop.Click += new System.EventHandler(this.cmdStop_Click);
			// 
			// dlgOpenFile
			// 
			this.dlgOpenFile.Filter = "All Files|*.*";
			this.dlgOpenFile.Title = "Get CSV File";
			// 
			// lblReading
			// 
			this.lblReading.AutoSize = true;
			this.lblReading.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblReading.ForeColor = System.Drawing.Color.Green;
			this.lblReading.Location = new System.Drawing.Point(218, 66);
			this.lblReading.Name = "lblReading";
			this.lblReading.Size = new System.Drawing.Size(60, 16);
			this.lblReading.TabIndex = 23;
			this.lblReading.Text = "Reading";
			this.lblReading.Visible = false;
			// 
			// tmrDisplay
			// 
			this.tmrDisplay.Enabled = true;
			this.tmrDisplay.Interval = 250;
			// 
			// cmdGetOne
			// 
			this.cmdGetOne.Location = new System.Drawing.Point(297, 63);
			this.cmdGetOne.Name = "cmdGetOne";
			this.cmdGetOne.Size = new System.Drawing.Size(58, 20);
			this.cmdGetOne.TabIndex = 24;
			this.cmdGetOne.Text = "Get One";
			this.cmdGetOne.UseVisualStyleBackColor = true;
			this.cmdGetOne.Click += new System.EventHandler(this.cmdGetOne_Click);
			// 
			// radioRollFile
			// 
			this.radioRollFile.AutoSize = true;
			this.radioRollFile.Location = new System.Drawing.Point(103, 65);
			this.radioRollFile.Name = "radioRollFile";
			this.radioRollFile.Size = new System.Drawing.Size(99, 17);
			this.radioRollFile.TabIndex = 25;
			this.radioRollFile.TabStop = true;
			this.radioRollFile.Text = "Roll File At EOF";
			this.radioRollFile.UseVisualStyleBackColor = true;
			// 
			// get100
			// 
			this.get100.Location = new System.Drawing.Point(297, 86);
			this.get100.Name = "get100";
			this.get100.Size = new System.Drawing.Size(58, 20);
			this.get100.TabIndex = 26;
			this.get100.Text = "Get 100";
			this.get100.UseVisualStyleBackColor = true;
			this.get100.Click += new System.EventHandler(this.get100_Click);
			// 
			// dlgDSD_201Simulation
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(429, 116);
			this.Controls.Add(this.get100);
			this.Controls.Add(this.radioRollFile);
			this.Controls.Add(this.cmdGetOne);
			this.Controls.Add(this.lblReading);
			this.Controls.Add(this.cmdStop);
			this.Controls.Add(this.txtReadInterval);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cmdGo);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.cmdBrowseCSV);
			this.Controls.Add(this.txtFilePath);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "dlgDSD_201Simulation";
			this.Text = "dlgDSD_201Simulation";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region private void txtFilePath_TextChanged(object sender, System.EventArgs e)
		private void txtFilePath_TextChanged(object sender, System.EventArgs e)
		{
			_device.SimulationFilePath = txtFilePath.Text;
		}
		#endregion

		#region private void cmdBrowseCSV_Click(object sender, System.EventArgs e)
		private void cmdBrowseCSV_Click(object sender, System.EventArgs e)
		{
			if(txtFilePath.Text != string.Empty && txtFilePath.Text.Length > 0)
				dlgOpenFile.FileName = txtFilePath.Text;

			if (dlgOpenFile.ShowDialog() == DialogResult.OK &&
				dlgOpenFile.FileName != string.Empty)
				txtFilePath.Text = dlgOpenFile.FileName;
		}
		#endregion

		#region private void txtReadInterval_TextChanged(object sender, System.EventArgs e)
		private void txtReadInterval_TextChanged(object sender, System.EventArgs e)
		{
			// Text that is empty, non-numeric or beyond Int32 makes Convert.ToInt32 throw; the
			// exception is ignored, and the device keeps its previous interval.
			try{_device.RecordReadInterval = System.Convert.ToInt32(this.txtReadInterval.Text);}
			catch{}
		}
		#endregion

		#region private void device_RecordReceived(object sender, RecordReceivedEventArgs e)
		/// <summary>
		/// Updates the label through the dialog's Invoke, so it works whatever thread raises the
		/// event: the hidden label has no window yet, and Mono would create it on the calling thread.
		/// </summary>
		private void device_RecordReceived(object sender, RecordReceivedEventArgs e)
		{
			this.Invoke(new ReadingLightDelegate(ReadingDisplay),
				new object[] {true});
			// Recorded after the label is shown, so tmrDisplay_Tick measures the 500 ms from this
			// record.
			this._lastRead = DateTime.Now;
		}
		#endregion // private void device_RecordReceived(object sender, RecordReceivedEventArgs e)

		#region private void tmrDisplay_Tick(object sender, System.EventArgs e)
		private void tmrDisplay_Tick(object sender, System.EventArgs e)
		{
			// Example: for a record at t=0 and ticks at t=250 and t=500, the first tick fails this
			// test, and the second passes it because the comparison is inclusive.
			if(_lastRead.Add(_showInterval) <= DateTime.Now)
			{
				lblReading.Invoke(new ReadingLightDelegate(ReadingDisplay),
					new object[] {false});
			}
		}
		#endregion

		#region private void cmdGo_Click(object sender, System.EventArgs e)
		private void cmdGo_Click(object sender, System.EventArgs e)
		{
			bool go = false;

			if (this.txtFilePath.Text != string.Empty && this.txtFilePath.Text.Length > 0)
			{
				if (this.txtReadInterval.Text != string.Empty && this.txtReadInterval.Text.Length > 0)
					go = true;
			}

			if (!go)
				MessageBox.Show("Comm test file path and read interval are both required");
			else
			{
				// Reads one record at once instead of waiting a full interval for the timer's
				// first tick, then passes the radio button's state to the timer.
				_device.Timer_Elapsed(null,null);
				_device.StartTimer(this.radioRollFile.Checked);

				this.cmdGo.Enabled = false;
				this.cmdStop.Enabled = true;
			}
		}
		#endregion // private void cmdGo_Click(object sender, System.EventArgs e)

		#region private void cmdStop_Click(object sender, System.EventArgs e)
		private void cmdStop_Click(object sender, System.EventArgs e)
		{
			_device.StopTimer();
			this.cmdGo.Enabled = true;
			this.cmdStop.Enabled = false;
		}
		#endregion


		#region private void ReadingDisplay(bool On)
		private void ReadingDisplay(bool On)
		{
			if(lblReading.Visible != On)
				lblReading.Visible = On;
		}
		#endregion

		private void cmdGetOne_Click(object sender, System.EventArgs e)
		{
			_device.Timer_Elapsed(null,null);
		}

		private void get100_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Blocks the UI thread until all 100 calls return; the wait cursor marks that pause.
			for(int i =0; i < 100; i++)
				_device.Timer_Elapsed(null, null);
			this.Cursor = Cursors.Default;
		}
	}
}
