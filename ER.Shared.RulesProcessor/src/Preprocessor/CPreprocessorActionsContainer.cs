/*
 * Collects preprocessor actions. Callers can add an action only when no held action has the same
 * ID, and can test whether an action of an exact type is present.
 */
using System.Collections.Generic;

namespace ER.Shared.RulesProcessor.Preprocessor
{
    public class CPreprocessorActionsContainer : List<IPreprocessorAction>
    {
        public void AddIfNotExists(IPreprocessorAction actionNew)
        {
            foreach (IPreprocessorAction actionExisting in this)
            {
                if (actionExisting.ID == actionNew.ID)
                    return;
            }
            this.Add(actionNew);
        }

        public bool HasItemsOfType<T> ()
        {
            foreach (IPreprocessorAction action in this)
            {
                // Only an exact type match counts: an action whose type derives from T is not
                // found.
                if (action.GetType() == typeof(T))
                    return true;
            }
            return false;
        }
    }
}
