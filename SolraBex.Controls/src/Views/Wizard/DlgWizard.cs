/*
 * Defines a templated WPF wizard window whose look comes from a theme style keyed by its own type.
 * Its appearance is tuned through dependency properties for styles, sizes, the ribbon image and
 * button captions. When the template is applied it places RibbonImage into the PART_Ribbon panel
 * and hooks keyboard handling on the PART_PageList list box. Mouse clicks and navigation keys on
 * the steps list are checked against the view model's CanManuallyMoveToPage before selection may
 * change, so pages the view model refuses cannot be reached by clicking or by keys.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SolraBex.Controls.ViewModels.Wizard;

namespace SolraBex.Controls.Views.Wizard
{
    public class DlgWizard : DialogWindow
    {
        /// <summary>
        /// Registered with a null default, so the window has no view model until one is assigned.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            nameof(ViewModel),
            typeof(DlgWizardViewModel),
            typeof(DlgWizard),
            new FrameworkPropertyMetadata(null));

        [Description("Zwraca view model dla okna wizarda. Aplikacje powinny dziedziczyć po tym modelu.")]
        public DlgWizardViewModel ViewModel
        {
            get {  return (DlgWizardViewModel)GetValue(ViewModelProperty); }
            set
            {
                SetValue(ViewModelProperty, value);
                // DataContext follows only assignments made through this CLR setter. WPF bindings,
                // styles or SetValue calls on ViewModelProperty bypass it and leave DataContext
                // unchanged.
                DataContext = value;
            }
        }

        public static readonly DependencyProperty StepsListStyleProperty =
            DependencyProperty.Register(nameof(StepsListStyle), typeof(Style), typeof(DlgWizard));
        [Description("Styl list boxa po lewej stronie zawierającego kroki.")]
        public Style StepsListStyle
        {
            get => (Style)GetValue(StepsListStyleProperty);
            set => SetValue(StepsListStyleProperty, value);
        }

        public static readonly DependencyProperty StepsListItemContainerStyleProperty =
            DependencyProperty.Register(nameof(StepsListItemContainerStyle), typeof(Style), typeof(DlgWizard));
        [Description("Styl kontenera itemów na list boksie. Defaultowo ładowany z resourców. Styl defaultowy jest przezroczysty, nie ma trackowania selekcji i zawiera tylko standardowe elementy list boxa.")]
        public Style StepsListItemContainerStyle
        {
            get => (Style)GetValue(StepsListItemContainerStyleProperty);
            set => SetValue(StepsListItemContainerStyleProperty, value);
        }

        public static readonly DependencyProperty StepsListBorderStyleProperty =
            DependencyProperty.Register(nameof(StepsListBorderStyle), typeof(Style), typeof(DlgWizard));
        [Description("Styl bordera otaczającego listboxa z listą kroków. Defaultowo to jest border zawierający tylko prawą krawędź, do namalowania dividera pomiędzy list boxem a wyświetlaną stroną.")]
        public Style StepsListBorderStyle
        {
            get => (Style)GetValue(StepsListBorderStyleProperty);
            set => SetValue(StepsListBorderStyleProperty, value);
        }

        public static readonly DependencyProperty StepsListWidthProperty =
            DependencyProperty.Register(nameof(StepsListWidth), typeof(int), typeof(DlgWizard), new FrameworkPropertyMetadata(160));

        [Description("Szerokość list boxa z krokami. Szerokość ta nie jest dobierana automatycznie i należy ją podać w aplikacji klienckiej.")]
        public int StepsListWidth
        {
            get => (int)GetValue(StepsListWidthProperty);
            set => SetValue(StepsListWidthProperty, value);
        }


        public static readonly DependencyProperty BottomButtonsPanelHeightProperty =
            DependencyProperty.Register(nameof(BottomButtonsPanelHeight), typeof(int), typeof(DlgWizard), new PropertyMetadata(50));
        [Description("Wysokość dolnego panela w którym umieszczone są buttony komend.")]
        public int BottomButtonsPanelHeight
        {
            get => (int)GetValue(BottomButtonsPanelHeightProperty);
            set => SetValue(BottomButtonsPanelHeightProperty, value);
        }


        public static readonly DependencyProperty RibbonImageProperty =
            DependencyProperty.Register(nameof(RibbonImage), typeof(FrameworkElement), typeof(DlgWizard));
        [Description("Obrazek na ribbonie wizarda")]
        public FrameworkElement RibbonImage
        {
            get => (FrameworkElement)GetValue(RibbonImageProperty);
            set => SetValue(RibbonImageProperty, value);
        }

        public static readonly DependencyProperty ButtonNextTextProperty =
            DependencyProperty.Register(nameof(ButtonNextText), typeof(string), typeof(DlgWizard), new FrameworkPropertyMetadata(@"Next"));
        [Description("Tekst na przycisku Next.")]
        public string ButtonNextText
        {
            get => (string)GetValue(ButtonNextTextProperty);
            set => SetValue(ButtonNextTextProperty, value);
        }

        public static readonly DependencyProperty ButtonPreviousTextProperty =
            DependencyProperty.Register(nameof(ButtonPreviousText), typeof(string), typeof(DlgWizard), new FrameworkPropertyMetadata(@"Back"));
        [Description("Tekst na przycisku Previous.")]
        public string ButtonPreviousText
        {
            get => (string)GetValue(ButtonPreviousTextProperty);
            set => SetValue(ButtonPreviousTextProperty, value);
        }

        public static readonly DependencyProperty ButtonFinishTextProperty =
            DependencyProperty.Register(nameof(ButtonFinishText), typeof(string), typeof(DlgWizard), new FrameworkPropertyMetadata(@"Finish"));
        [Description("Tekst na przycisku Finish.")]
        public string ButtonFinishText
        {
            get => (string)GetValue(ButtonFinishTextProperty);
            set => SetValue(ButtonFinishTextProperty, value);
        }

        public static readonly DependencyProperty ButtonCancelTextProperty =
            DependencyProperty.Register(nameof(ButtonCancelText), typeof(string), typeof(DlgWizard), new FrameworkPropertyMetadata(@"Cancel"));
        [Description("Tekst na przycisku Cancel.")]
        public string ButtonCancelText
        {
            get => (string)GetValue(ButtonCancelTextProperty);
            set => SetValue(ButtonCancelTextProperty, value);
        }

        static DlgWizard()
        {
            // Overriding the default style key makes WPF look up the theme style registered for
            // DlgWizard rather than the one for the base window type. Without it the wizard
            // template and its PART_ elements are never applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DlgWizard), new FrameworkPropertyMetadata(typeof(DlgWizard)));
        }

        /// <summary>
        /// Names of template elements looked up in OnApplyTemplate. A template lacking them simply
        /// skips the ribbon image or the key handling.
        /// </summary>
        private const string RibbonPart = @"PART_Ribbon";

        private const string PageListPart = @"PART_PageList";

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Any exception thrown while wiring up template parts is caught and discarded, so a
            // failure leaves the window open without the ribbon image or the key handling.
            try
            {
                // insert additional Ribbon
                if (RibbonImage != null)
                {
                    if (GetTemplateChild(RibbonPart) is StackPanel ribbonPanelContainter)
                    {
                        // OnApplyTemplate can run again when the template is reapplied. The image
                        // is only added to an empty panel, so it is never inserted twice; it leaves
                        // the previous template's panel first.
                        if (ribbonPanelContainter.Children.Count == 0)
                        {
                            (RibbonImage.Parent as Panel)?.Children.Remove(RibbonImage);
                            ribbonPanelContainter.Children.Insert(0, RibbonImage);
                        }
                    }
                }

                // bind list boxes
                if (GetTemplateChild(PageListPart) is ListBox listBox)
                {
                    // Removing before adding keeps exactly one handler attached even if the
                    // template is reapplied and returns the same list box.
                    listBox.PreviewKeyDown -= OnStepsListPreviewKeyDown;
                    listBox.PreviewKeyDown += OnStepsListPreviewKeyDown;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs in the tunneling phase, before the list box handles the click, so marking the event
        /// handled here stops it from selecting a refused page. Exceptions are caught and
        /// discarded, and the click is then neither marked handled nor passed to the base.
        /// </summary>
        protected override void OnPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (MouseDownHandle(e))
                {
                    e.Handled = true;
                }
                else
                {
                    base.OnPreviewMouseDown(e);
                }
            }
            catch(Exception){ }
        }

        /// <summary>
        /// Returns true to block the click only when it lands inside a ListBoxItem whose
        /// DataContext is a PageBaseViewModel that CanManuallyMoveToPage refuses. Clicks outside
        /// list items, or on items with other data, are let through.
        /// </summary>
        protected virtual bool MouseDownHandle(MouseButtonEventArgs eventArgs)
        {
            var item = ItemsControl.ContainerFromElement(eventArgs.Source as ListBox, eventArgs.OriginalSource as DependencyObject) as ListBoxItem;
            if (item == null)
            {
                return false;
            }

            var page = item.DataContext as PageBaseViewModel;
            if (page != null && !ViewModel.CanManuallyMoveToPage(page))
                return true;

            return false;
        }

        /// <summary>
        /// Replaces the list box's own keyboard navigation for Page Down, Down, Page Up, Up, Home
        /// and End. Each key moves at most one step or to an end, and only onto a page
        /// CanManuallyMoveToPage accepts. The key is marked handled even when no move happens, so
        /// the list box never moves on its own, and other keys pass through untouched.
        /// </summary>
        protected virtual void OnStepsListPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Returns null for an index outside the list or for an item that is not a
            // PageBaseViewModel, and the callers treat that as nowhere to go.
            PageBaseViewModel getPageOnIndex(ListBox list, int index)
            {
                if (index < 0 || index >= list.Items.Count)
                    return null;
                return list.Items[index] as PageBaseViewModel;
            }

            if (!(sender is ListBox list))
                return;
            try
            {
                // Page Down or Arrow Down
                if ( (e.Key == Key.Next) || (e.Key == Key.Down))
                {
                    // Check if the next item will be ok. If not - just swallow event without issuing command.
                    PageBaseViewModel newPage = getPageOnIndex(list, list.SelectedIndex + 1);
                    // Example: with five items and SelectedIndex 2, Down checks item 3 and moves
                    // there if allowed. At index 4 the lookup of index 5 returns null and nothing
                    // moves. Page Down also moves just one item.
                    if (newPage != null)
                    {
                        if (ViewModel.CanManuallyMoveToPage(newPage))
                        {
                            ++list.SelectedIndex;
                        }
                    }

                    e.Handled = true;
                }
                else if ((e.Key == Key.Prior) || (e.Key == Key.Up))
                {
                    // Check if the previous item will be ok. If not - just swallow event without issuing command.
                    PageBaseViewModel newPage = getPageOnIndex(list, list.SelectedIndex - 1);
                    // With nothing selected SelectedIndex is -1, so Up looks up -2, gets null and
                    // leaves the selection alone, while Down checks item 0.
                    if (newPage != null)
                    {
                        if (ViewModel.CanManuallyMoveToPage(newPage))
                        {
                            --list.SelectedIndex;
                        }
                    }

                    e.Handled = true;
                }
                else if (e.Key == Key.Home)
                {
                    PageBaseViewModel newPage = getPageOnIndex(list, 0);
                    if (newPage != null)
                    {
                        if (ViewModel.CanManuallyMoveToPage(newPage))
                        {
                            // Home only targets the first page, so if that page is refused the
                            // selection does not move even when a later page would be allowed.
                            list.SelectedIndex = 0;
                        }
                    }

                    e.Handled = true;
                }
                else if (e.Key == Key.End)
                {
                    // For an empty list Count - 1 is -1, so the lookup returns null and End does
                    // nothing.
                    PageBaseViewModel newPage = getPageOnIndex(list, list.Items.Count - 1);
                    if (newPage != null)
                    {
                        if (ViewModel.CanManuallyMoveToPage(newPage))
                        {
                            list.SelectedIndex = list.Items.Count - 1;
                        }
                    }

                    e.Handled = true;
                }
            }
            catch (Exception)
            {
            }

        }
    }
}
