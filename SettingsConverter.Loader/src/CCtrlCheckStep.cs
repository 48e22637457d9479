/*
 * A check-list row built from three labels for the result, name and message. UpdateControlsState
 * writes the step's name, a coloured result text chosen from its result, and any exception
 * message. It can be called again to refresh the row after the step changes.
 */
using System.Drawing;
using System.Windows.Forms;
using SettingsConverter.Loader.Properties;

namespace SettingsConverter.Loader
{
	/// <summary>
	/// One row of the check list: the step's result, its name and, after a warning or a failure,
	/// the message.
	/// </summary>
	internal class CCtrlCheckStep : UserControl
	{
		private Label m_wndLabelResult;

		private Label m_wndLabelName;

		private Label m_wndLabelMessage;

		public ICheckStep Step { get; private set; }

		public CCtrlCheckStep(ICheckStep step)
		{
			Step = step;
			InitializeComponent();
			UpdateControlsState();
		}

		public void UpdateControlsState()
		{
			m_wndLabelName.Text = Step.Name;
			switch (Step.Result)
			{
				case EnumStepResult.InProgress:
					SetResult(Resources.IDS_STEP_RESULT_IN_PROGRESS, SystemColors.ControlText);
					break;
				case EnumStepResult.Success:
					SetResult(Resources.IDS_STEP_RESULT_SUCCESS, Color.Green);
					break;
				case EnumStepResult.Warning:
					SetResult(Resources.IDS_STEP_RESULT_WARNING, Color.DarkOrange);
					break;
				case EnumStepResult.Failure:
					SetResult(Resources.IDS_STEP_RESULT_FAILURE, Color.Red);
					break;
				// Any result not listed above shows as not performed, in grey.
				default:
					SetResult(Resources.IDS_STEP_RESULT_NOT_PERFORMED, SystemColors.GrayText);
					break;
			}
			m_wndLabelMessage.Text = Step.ThrownException != null ? Step.ThrownException.Message : string.Empty;
			// The message label is hidden when there is no exception or its message is empty.
			// Otherwise it wraps at 300 pixels, and the auto-sized row grows to fit it.
			m_wndLabelMessage.Visible = m_wndLabelMessage.Text.Length > 0;
		}

		private void SetResult(string strText, Color color)
		{
			m_wndLabelResult.Text = strText;
			m_wndLabelResult.ForeColor = color;
		}

		private void InitializeComponent()
		{
			m_wndLabelResult = new Label();
			m_wndLabelName = new Label();
			m_wndLabelMessage = new Label();
			SuspendLayout();
			m_wndLabelResult.Location = new Point(3, 3);
			m_wndLabelResult.Size = new Size(80, 17);
			m_wndLabelName.Location = new Point(86, 3);
			m_wndLabelName.Size = new Size(300, 17);
			m_wndLabelName.AutoEllipsis = true;
			m_wndLabelMessage.Location = new Point(86, 22);
			m_wndLabelMessage.MaximumSize = new Size(300, 0);
			m_wndLabelMessage.AutoSize = true;
			Controls.Add(m_wndLabelResult);
			Controls.Add(m_wndLabelName);
			Controls.Add(m_wndLabelMessage);
			AutoSize = true;
			BackColor = SystemColors.Window;
			Name = "CCtrlCheckStep";
			Size = new Size(390, 24);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
