namespace SolraBex.Controls.ViewModels.Wizard
{
    /// <summary>
    /// Progress of a configuration step; Warning and Failure are end states after a run, along with
    /// Finished.
    /// </summary>
    public enum ConfigurationState
    {
        NotStarted, 
        InProgress,
        Finished,
        Warning,
        Failure
    }
}
