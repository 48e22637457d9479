/*
 * Pairs a running task with the CancellationTokenSource meant to stop it, so callers can cancel
 * and then await completion as one step. Cancelling only affects the task if it observes a token
 * from that source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SolraBex.Controls.ViewModels
{
    public class CancellableTask: IDisposable
    {        
        readonly Task m_task;
        readonly CancellationTokenSource m_cancellationTokenSource;

        public bool IsCompleted
        {
            get { return m_task.IsCompleted; }
        }

        public CancellableTask(Task task, CancellationTokenSource cancellationTokenSource)
        {            
            m_task = task;
            m_cancellationTokenSource = cancellationTokenSource;
        }

        public static CancellableTask Empty()
        {
            var task = Task.FromResult(true);

            return new CancellableTask(
                task,
                new CancellationTokenSource()
            );
        }

        public async Task WaitAsync()
        {
            await Task.WhenAll(m_task);
        }

        public async Task CancelAndWaitAsync()
        {
            m_cancellationTokenSource.Cancel();

            // Only OperationCanceledException, which TaskCanceledException derives from, is
            // swallowed, and any other failure from the task propagates.
            try
            {
                await WaitAsync();
            }
            catch (OperationCanceledException)
            {
            }
        }

        public void Dispose()
        {
            // Task.Dispose throws for a task that has not completed, so await the task first.
            m_task.Dispose();
            m_cancellationTokenSource.Dispose();
        }
    }
}
