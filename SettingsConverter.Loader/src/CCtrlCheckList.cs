/*
 * Shows one row per check step and runs the steps one after another on a background worker.
 * Initialize replaces the rows. PermformChecks starts the worker, which marks each step
 * InProgress, performs it and reports progress before and after, so each row is refreshed by the
 * progress handler. When all steps are done, ChecksPerformed is set and CheckingCompleted is
 * raised. Steps run in the order given to Initialize, which matters when one step uses state an
 * earlier one stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SettingsConverter.Loader
{
	internal class CCtrlCheckList : UserControl
	{
		private IContainer components;

		private TableLayoutPanel m_wndLayoutSteps;

		private Label m_wndLabelHeader;

		public bool ChecksPerformed { get; private set; }

		public event EventHandler CheckingCompleted;

		private List<CCtrlCheckStep> m_ctrlSteps = new List<CCtrlCheckStep>();

		public CCtrlCheckList()
		{
			InitializeComponent();
			// Right padding as wide as a vertical scroll bar keeps rows from sliding under the bar
			// when the panel scrolls.
			m_wndLayoutSteps.Padding = new Padding(0, 0, SystemInformation.VerticalScrollBarWidth, 0);
		}

		public void Initialize(IEnumerable<ICheckStep> steps)
		{
			ChecksPerformed = false;
			// Old rows are removed from the panel, disposed and forgotten, so a second Initialize
			// leaves no stale step controls.
			m_wndLayoutSteps.Controls.Clear();
			m_ctrlSteps.ForEach(ctrlStep => ctrlStep.Dispose());
			m_ctrlSteps.Clear();
			foreach (ICheckStep step in steps)
			{
				CreateControl(step);
			}
		}

		private void CreateControl(ICheckStep step)
		{
			CCtrlCheckStep cCtrlCheckStep = new CCtrlCheckStep(step);
			m_wndLayoutSteps.Controls.Add(cCtrlCheckStep);
			m_ctrlSteps.Add(cCtrlCheckStep);
			// The designer leaves an absolute 91-pixel row; switching every row to AutoSize lets
			// each step control take its own height.
			foreach (RowStyle rowStyle in m_wndLayoutSteps.RowStyles)
			{
				rowStyle.SizeType = SizeType.AutoSize;
			}
		}

		public void PermformChecks()
		{
			// Progress and completion handlers run on the thread that called RunWorkerAsync when
			// it has a UI synchronization context, which lets them touch controls.
			BackgroundWorker backgroundWorker = new BackgroundWorker();
			backgroundWorker.WorkerSupportsCancellation = true;
			backgroundWorker.RunWorkerCompleted += OnWorkerCompleted;
			backgroundWorker.WorkerReportsProgress = true;
			backgroundWorker.ProgressChanged += OnWorkerProgressChanged;
			backgroundWorker.DoWork += OnWorkerDoWork;
			base.Cursor = Cursors.WaitCursor;
			backgroundWorker.RunWorkerAsync();
		}

		private void OnWorkerDoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker backgroundWorker = sender as BackgroundWorker;
			foreach (CCtrlCheckStep ctrlStep in m_ctrlSteps)
			{
				ICheckStep step = ctrlStep.Step;
				// Set before the first report, so the row shows the running state while Perform
				// works.
				step.Result = EnumStepResult.InProgress;
				backgroundWorker.ReportProgress(0, ctrlStep);
				try
				{
					step.Perform();
				}
				catch (Exception)
				{
					// Steps catch their own errors, but anything that escapes still marks the step
					// failed instead of ending the loop.
					step.Result = EnumStepResult.Failure;
				}
				backgroundWorker.ReportProgress(0, ctrlStep);
			}
		}

		private void OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// The percent is always 0; only the step control passed as user state is used.
			if (e.UserState is CCtrlCheckStep cCtrlCheckStep)
			{
				cCtrlCheckStep.UpdateControlsState();
			}
		}

		private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			ChecksPerformed = true;
			base.Cursor = Cursors.Default;
			UpdateControlsState();
			// Raised after ChecksPerformed is true, so handlers can rely on it.
			this.CheckingCompleted?.Invoke(this, EventArgs.Empty);
		}

		private void UpdateControlsState()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CCtrlCheckList));
			m_wndLayoutSteps = new TableLayoutPanel();
			m_wndLabelHeader = new Label();
			SuspendLayout();
			m_wndLayoutSteps.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_wndLayoutSteps.AutoScroll = true;
			m_wndLayoutSteps.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			m_wndLayoutSteps.BackColor = SystemColors.Window;
			m_wndLayoutSteps.ColumnCount = 1;
			m_wndLayoutSteps.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			m_wndLayoutSteps.Location = new Point(0, 68);
			m_wndLayoutSteps.MinimumSize = new Size(397, 91);
			m_wndLayoutSteps.Name = "m_wndLayoutSteps";
			m_wndLayoutSteps.RowCount = 1;
			m_wndLayoutSteps.RowStyles.Add(new RowStyle());
			m_wndLayoutSteps.RowStyles.Add(new RowStyle(SizeType.Absolute, 91f));
			m_wndLayoutSteps.Size = new Size(397, 97);
			m_wndLayoutSteps.TabIndex = 0;
			m_wndLabelHeader.Location = new Point(4, 4);
			m_wndLabelHeader.Name = "m_wndLabelHeader";
			m_wndLabelHeader.Size = new Size(393, 41);
			m_wndLabelHeader.TabIndex = 1;
			m_wndLabelHeader.Text = resources.GetString("m_wndLabelHeader.Text");
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			AutoSize = true;
			BackColor = SystemColors.Window;
			Controls.Add(m_wndLabelHeader);
			Controls.Add(m_wndLayoutSteps);
			Name = "CCtrlCheckList";
			Size = new Size(400, 168);
			ResumeLayout(false);
		}
	}
}
