/*
 * Builds the value-editor view model for a sentence item from its operator's value control. It
 * tries an options control first, then a custom control, and otherwise falls back to a plain text
 * view model.
 */
using EVVEREL.LogicSentenceControl.View;
using EVVEREL.LogicSentenceControl.ViewModel;
using EVVEREL.Patterns;
using SolraBex.Common.Mvvm;

namespace EVVEREL.LogicSentenceControl.ValueControls
{
    internal class ValueControlFactory
    {
        private IMessageBoxService m_messageBoxService;

        public ValueControlFactory(IMessageBoxService messageBoxService)
        {
            Ensure.ParamNotNull(messageBoxService,"messageBoxService");
            m_messageBoxService = messageBoxService;
        }

        public ValueControlTextVM Create(LogicSentenceItem item)
        {
            // item.Operator must be non-null. A control that implements both interfaces gets the
            // options view model, because this check runs first.
            var optionsVC = item.Operator.ValueControl as IValueControlOptions;
            if (null != optionsVC)
                return new ValueControlOptionsVM(optionsVC, item);

            var customVC = item.Operator.ValueControl as IValueControlCustom;
            if (null != customVC)
                return new ValueControlCustomVM(customVC, item,m_messageBoxService);

            // Gives null when the operator has no value control.
            return (null != item.Operator.ValueControl) ? new ValueControlTextVM(item) : null;

        }
    }
}
