using System;

namespace SettingsConverter.Loader
{
	public enum EnumStepResult
	{
		NotPerformed,
		InProgress,
		Success,
		Warning,
		Failure
	}

	/// <summary>
	/// One check made before the settings are converted and uploaded. Perform runs on a worker
	/// thread and reports through Result and, for a warning or a failure, ThrownException.
	/// </summary>
	public interface ICheckStep
	{
		string Name { get; }

		EnumStepResult Result { get; set; }

		Exception ThrownException { get; }

		void Perform();
	}
}
