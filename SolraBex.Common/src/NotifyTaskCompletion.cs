using System.ComponentModel;
using System.Threading.Tasks;

namespace SolraBex.Common
{
    /// <summary>
    /// Bindable wrapper over a task: Result gives the default until the task has run to completion,
    /// and PropertyChanged announces Result when the task ends.
    /// </summary>
    public class NotifyTaskCompletion<TResult> : INotifyPropertyChanged
    {
        private readonly Task<TResult> m_task;
        private readonly TResult m_defaultResult;

        public event PropertyChangedEventHandler PropertyChanged;

        public NotifyTaskCompletion(Task<TResult> task, TResult defaultResult)
        {
            m_task = task;
            m_defaultResult = defaultResult;
            if (!task.IsCompleted)
            {
                var watcher = WatchTaskAsync();
            }
        }

        public TResult Result
        {
            get { return (m_task.Status == TaskStatus.RanToCompletion) ? m_task.Result : m_defaultResult; }
        }

        private async Task WatchTaskAsync()
        {
            try
            {
                await m_task;
            }
            catch
            {
                // A failed or cancelled task leaves the default result in place.
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Result"));
        }
    }
}
