using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C2Common.LogFile;
using SettingsConverter.Common;
using SettingsConverter.Loader.Properties;

namespace SettingsConverter.Loader
{
	/// <summary>
	/// The loader's window: runs the checks over one settings file in the check list, then, when
	/// none failed (and, after warnings, the user agrees), converts and uploads the settings off
	/// the window's thread, as the check list runs the checks, and shows how each part went.
	/// </summary>
	public class CFormLoader : Form
	{
		private readonly CSettingsConversion m_settings;

		private readonly IC2LogFile2 m_log;

		private readonly List<ICheckStep> m_steps;

		private CCtrlCheckList m_wndCheckList;

		private TextBox m_wndTextResult;

		public CFormLoader(string strSettingsFilePath, IC2LogFile2 log)
		{
			m_settings = new CSettingsConversion(strSettingsFilePath);
			m_log = log;
			InitializeComponent();
			m_steps = CreateSteps(m_settings, log);
			m_wndCheckList.Initialize(m_steps);
			m_wndCheckList.CheckingCompleted += OnCheckingCompleted;
		}

		/// <summary>
		/// The checks in the order they must run: the rules check uses the storage caller the
		/// first one leaves in the shared settings.
		/// </summary>
		public static List<ICheckStep> CreateSteps(CSettingsConversion settings, IC2LogFile2 log)
		{
			return new List<ICheckStep>
			{
				new CCheckStepConnectionSettingsStorage(settings),
				new CCheckStepConnectionSentItemsUpdate(settings),
				new CCheckStepRulesExists(settings),
				new CCheckStepColdConversion(settings, log)
			};
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			m_wndCheckList.PermformChecks();
		}

		private void OnCheckingCompleted(object sender, EventArgs e)
		{
			List<EnumStepResult> results = m_steps.Select(step => step.Result).ToList();
			if (results.Contains(EnumStepResult.Failure))
			{
				ShowResult(Resources.IDS_LOADER_CHECKS_FAILED);
				return;
			}
			if (results.Contains(EnumStepResult.Warning) && MessageBox.Show(this, Resources.IDS_LOADER_CONFIRM_WARNINGS, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
			{
				ShowResult(Resources.IDS_LOADER_CANCELLED);
				return;
			}
			ShowResult(string.Format(Resources.IDS_LOADER_CONVERTING, m_settings.SettingsFilePath));
			CConversionExecutor executor = new CConversionExecutor(new CConverterProvider(), m_log);
			BackgroundWorker backgroundWorker = new BackgroundWorker();
			backgroundWorker.DoWork += (s, args) => executor.Proceed(m_settings.SettingsFilePath);
			backgroundWorker.RunWorkerCompleted += (s, args) => ShowTrace(executor);
			backgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Called on the window's thread once the conversion and upload, run off it like the
		/// checks, are done: shows how each part went.
		/// </summary>
		private void ShowTrace(CConversionExecutor executor)
		{
			foreach (CConversionTraceItem item in executor.Trace)
				ShowResult(string.Format("{0}: {1}{2}", item.Result, item.Name, string.IsNullOrEmpty(item.Comment) ? string.Empty : " (" + item.Comment + ")"));
		}

		/// <summary>
		/// Shown in the window and written to the console as well.
		/// </summary>
		private void ShowResult(string strLine)
		{
			m_wndTextResult.AppendText(strLine + Environment.NewLine);
			Console.WriteLine(strLine);
		}

		private void InitializeComponent()
		{
			m_wndCheckList = new CCtrlCheckList();
			m_wndTextResult = new TextBox();
			SuspendLayout();
			m_wndCheckList.Location = new Point(8, 8);
			m_wndTextResult.Location = new Point(8, 270);
			m_wndTextResult.Size = new Size(464, 150);
			m_wndTextResult.Multiline = true;
			m_wndTextResult.ReadOnly = true;
			m_wndTextResult.ScrollBars = ScrollBars.Vertical;
			m_wndTextResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			ClientSize = new Size(480, 428);
			Controls.Add(m_wndCheckList);
			Controls.Add(m_wndTextResult);
			Text = Resources.IDS_LOADER_TITLE;
			ResumeLayout(false);
		}
	}
}
