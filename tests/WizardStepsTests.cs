/*
 * Drives the wizard step runner with scripted steps that append their names to a list shared by
 * the test, so each test can check which steps ran, in what order, and the overall state the
 * runner reports. A theory covers how a non-critical step's failure or warning folds into the
 * result, depending on ResultSupportsWarning. A stub data source logs its calls, so the items
 * picker test can tell a forced reload from a filtered search.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SolraBex.Common;
using SolraBex.Common.Mvvm;
using SolraBex.Controls.ViewModels;
using SolraBex.Controls.ViewModels.Wizard;
using Xunit;

namespace Backend.Tests
{
    // J20: the wizard framework's step runner and items picker (the pages and the wizard itself
    // take an IMessageBoxService, whose WPF enum signatures Mono cannot load).
    public class WizardStepsTests
    {
        /// <summary>
        /// Returns null for every dialog and shows nothing, so no step under test can wait on user
        /// input.
        /// </summary>
        class NoDialogs : IDialogService
        {
            public bool? ShowDialog(ViewModelBase viewModel) { return null; }
        }

        class Step : CtrlConfigurationStepViewModel
        {
            /// <summary>
            /// The state this step reports every time it runs; Failure also makes ExecuteAsync
            /// return false.
            /// </summary>
            private readonly ConfigurationState m_result;
            /// <summary>
            /// Shared by all steps of one test, so the order of appends is the order the steps ran.
            /// </summary>
            private readonly List<string> m_ran;

            public Step(string strName, ConfigurationState result, bool bCritical, List<string> ran)
                : base(strName, new NoDialogs())
            {
                m_result = result;
                m_ran = ran;
                IsCritical = bCritical;
            }

            /// <summary>
            /// Sets NotStarted, the same state the ordering test expects to see on a step the
            /// runner never reached.
            /// </summary>
            public override void ResetState() { State = ConfigurationState.NotStarted; }

            public override Task<bool> ExecuteAsync(CancellationToken cancellationToken)
            {
                // The tests expect Description to be the name passed to the constructor, such as
                // "register".
                m_ran.Add(Description);
                State = m_result;
                // Only Failure returns false; Warning and Finished both return true.
                return Task.FromResult(m_result != ConfigurationState.Failure);
            }
        }

        [Fact]
        public async Task StepRunnerRunsStepsInOrderAndStopsAtAFailedCriticalStep()
        {
            var ran = new List<string>();
            var steps = new CtrlConfigurationStepsViewModel(new[]
            {
                new Step("register", ConfigurationState.Finished, true, ran),
                new Step("check", ConfigurationState.Failure, true, ran),
                new Step("never", ConfigurationState.Finished, true, ran),
            });

            // Trace: register finishes, then check fails and is critical, so Configure returns
            // false and the third step never runs.
            Assert.False(await steps.Configure(CancellationToken.None));
            Assert.Equal(new[] { "register", "check" }, ran);
            Assert.Equal(ConfigurationState.Failure, steps.State);
            Assert.Equal(ConfigurationState.NotStarted, steps.Steps[2].State);

            // Removing the failing step leaves register and never, both Finished, so a second run
            // of the same runner succeeds.
            steps.Steps.RemoveAt(1);
            Assert.True(await steps.Configure(CancellationToken.None));
            Assert.Equal(ConfigurationState.Finished, steps.State);
        }

        // The expected state is passed as a number: xunit reads the attributes of a data type's
        // assembly, and SolraBex.Controls' ThemeInfo (WPF) cannot be loaded under Mono.
        [Theory]
        [InlineData(false, false, (int)ConfigurationState.Failure)]
        [InlineData(true, false, (int)ConfigurationState.Finished)]
        [InlineData(true, true, (int)ConfigurationState.Warning)]
        public async Task StepRunnerGoesOnAfterANonCriticalStepAndCountsWarningsOnlyWhenAsked(bool bWarnInsteadOfFail, bool bSupportsWarning, int nExpected)
        {
            var expected = (ConfigurationState)nExpected;
            var ran = new List<string>();
            var steps = new CtrlConfigurationStepsViewModel(new[]
            {
                new Step("optional", bWarnInsteadOfFail ? ConfigurationState.Warning : ConfigurationState.Failure, false, ran),
                new Step("last", ConfigurationState.Finished, true, ran),
            });
            // Set before Configure so that it affects how the run's result is worked out.
            steps.ResultSupportsWarning = bSupportsWarning;

            // For example, with (true, true) the optional step warns and last finishes; with
            // warnings supported the overall state is Warning, which is not Finished, so Configure
            // is expected to return false.
            Assert.Equal(expected == ConfigurationState.Finished, await steps.Configure(CancellationToken.None));
            // Both steps run in all three cases, showing that a non-critical step's failure does
            // not stop the run.
            Assert.Equal(new[] { "optional", "last" }, ran);
            Assert.Equal(expected, steps.State);
        }

        class Source : CtrlItemsPickerViewModel.IDataSource2
        {
            /// <summary>
            /// Each entry pairs the method with its filter, so the test can check which call ran
            /// and with what text.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            public Task<IList> GetItemsAsync(string filter, CancellationToken cancellationToken)
            {
                Calls.Add("get:" + filter);
                return Task.FromResult<IList>(new List<object> { "found " + filter });
            }

            public Task<IList> ForceLoadFromDataSource(string filter, CancellationToken cancellationToken)
            {
                Calls.Add("force:" + filter);
                return Task.FromResult<IList>(new List<object> { "a", "b" });
            }
        }

        [Fact]
        public void ItemsPickerForcesTheSourceOnlyOnRefreshAndSearchesWithTheFilterText()
        {
            var source = new Source();
            var picker = new CtrlItemsPickerViewModel(source);

            // Refresh goes through ForceLoadFromDataSource while no filter text is set, which is
            // logged as "force:".
            picker.CommandRefresh.Execute(null);
            Assert.Equal(new object[] { "a", "b" }, picker.Items);

            picker.FilterText = "bob";
            Assert.True(picker.CanSearch);
            picker.CommandSearch.Execute(null);
            // The exact call list shows that only refresh forced the source, and that search
            // called GetItemsAsync with the filter "bob".
            Assert.Equal(new[] { "force:", "get:bob" }, source.Calls);
            Assert.Equal(new object[] { "found bob" }, picker.Items);
            // Loading through search as well as refresh leaves the picker marked as loaded.
            Assert.True(picker.IsLoaded);
        }
    }
}
