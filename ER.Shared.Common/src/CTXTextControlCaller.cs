using System;
using System.Collections.Concurrent;
using System.Threading;

namespace ER.Shared.Common
{
    /// <summary>
    /// Runs text-control actions one after another on a thread of its own (single-threaded
    /// apartment), so a control created by one action is used by the later ones on the same
    /// thread. An action's exception comes back as a CTxTextControlCallerException.
    /// </summary>
    public class CTXTextControlCaller : IDisposable
    {
        private readonly BlockingCollection<Action> m_actions = new BlockingCollection<Action>();
        private readonly Thread m_thread;

        public CTXTextControlCaller()
        {
            m_thread = new Thread(() =>
            {
                foreach (Action action in m_actions.GetConsumingEnumerable())
                {
                    action();
                }
            });
            m_thread.SetApartmentState(ApartmentState.STA);
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        /// <summary>
        /// What the last action returned.
        /// </summary>
        public object ReturnValue { get; private set; }

        public void ExecuteAction(Func<object, object> action, object param)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                m_actions.Add(() =>
                {
                    try
                    {
                        ReturnValue = action(param);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
            {
                throw new CTxTextControlCallerException(error.Message, error);
            }
        }

        public static object ExecuteSingleAction(Func<object, object> action, object param)
        {
            using (CTXTextControlCaller caller = new CTXTextControlCaller())
            {
                caller.ExecuteAction(action, param);
                return caller.ReturnValue;
            }
        }

        public void Dispose()
        {
            m_actions.CompleteAdding();
            m_thread.Join();
        }
    }

    public class CTxTextControlCallerException : Exception
    {
        public CTxTextControlCallerException(string strMessage, Exception inner) : base(strMessage, inner)
        {
        }
    }
}
