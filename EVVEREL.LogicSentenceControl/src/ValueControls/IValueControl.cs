using System.Collections.Generic;

namespace EVVEREL.LogicSentenceControl.ValueControls
{
    public interface IValueControl
    {
        /// <summary>
        /// Validates the provided object.
        /// </summary>
        /// <param name="value">The object to be validated.</param>
        /// <returns>True if the object is valid.</returns>
        bool Validate(object value);
    }

    public interface IValueControlCustom : IValueControl
    {
        /// <summary>
        /// Receives the current value and returns the value to store; exceptions are reported to
        /// the user by the caller.
        /// </summary>
        object Edit(object value);

        /// <summary>
        /// Gets the button's caption.
        /// </summary>
        string ButtonCaption { get; }

        /// <summary>
        /// Gets a value indicting whether the manual edit is permitted
        /// </summary>
        bool IsManualEditAllowed { get; }
    }

    public interface IValueControlOptions : IValueControl
    {
        /// <summary>
        /// Retrieves the list of options supported by this control.
        /// </summary>
        List<object> GetOptions();

        /// <summary>
        /// Gets a value indicting whether the manual edit is allowed
        /// </summary>
        bool IsManualEditAllowed { get; }
    }
}
