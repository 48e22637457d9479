namespace SolraBex.Controls.ViewModels.Wizard
{
    /// <summary>
    /// Progress of a configuration step; Warning and Failure are end states after a run, along with
    /// Finished. Cancelling and ResultUnconfirmed are states of a connection wizard's verification.
    /// </summary>
    public enum ConfigurationState
    {
        NotStarted, 
        InProgress,
        Finished,
        Warning,
        Failure,
        Cancelling,
        ResultUnconfirmed
    }
}
