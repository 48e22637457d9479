/*
 * Single-operation Block contract, which TypeActivator maps to a type name in a loaded library.
 */
namespace ER.Shared.ExchangeServerProvider.Interfaces
{
    public interface IMessageBlocker
    {
        void Block();
    }
}
