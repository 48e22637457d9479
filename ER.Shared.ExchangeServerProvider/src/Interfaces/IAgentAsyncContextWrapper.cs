/*
 * Contract with parameterless Complete and Resume operations, which TypeActivator maps to a
 * library type name.
 */
namespace ER.Shared.ExchangeServerProvider.Interfaces
{
    public interface IAgentAsyncContextWrapper
    {
        #region Public API's

        void Complete();

        void Resume();
        #endregion
    }
}
