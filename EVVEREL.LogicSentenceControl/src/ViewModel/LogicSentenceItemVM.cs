using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using ER.Shared.Common;
using EVVEREL.LogicSentenceControl.ValueControls;
using EVVEREL.LogicSentenceControl.View;
using EVVEREL.Patterns;
using C2Common.EnumExtensions;
using SolraBex.Common.Mvvm;

namespace EVVEREL.LogicSentenceControl.ViewModel
{
    /// <summary>
    /// View model for LogicSentenceItemView.
    /// </summary>
    public class LogicSentenceItemVM : ViewModelBase
    {
        /// <summary>
        /// The selected field by the user.
        /// </summary>
        private Field m_selectedField;

        /// <summary>
        /// The selected operator.
        /// </summary>
        private string m_strSelectedOperator;

        /// <summary>
        /// The selected logic operator which is And or Or.
        /// </summary>
        private string m_strSelectedLogicOperator;

        /// <summary>
        /// The value to be tested.
        /// </summary>
        private ValueControlTextVM m_valueControlVM;

        private IMessageBoxService m_messageBoxService;

        private ContextMenuFields m_menuFields;

        public event EventHandler SelectedLogicOperatorChanged; 

        /// <summary>
        /// Initializes a new instance of the <see cref="LogicSentenceItemVM"/> class.
        /// </summary>
        /// <param name="fields">
        /// The field collection used in this LogicSentence control
        /// </param>
        /// <param name="sentence">
        /// The underlying LogicSentence object.
        /// </param>
        /// <param name="root">
        /// The root object of the LogicSentence tree.
        /// </param>
        /// <param name="messageBoxService">The message box service.</param>
        public LogicSentenceItemVM(FieldsCollection fields, LogicSentenceItem sentence,
            LogicSentenceGroup root, IMessageBoxService messageBoxService)
        {
            Ensure.ParamNotNull(sentence,"sentence");
            Ensure.ParamNotNull(root,"root");
            Ensure.ParamNotNull(fields,"fields");
            Ensure.ParamNotNull(messageBoxService,"messageBoxService");


            m_messageBoxService = messageBoxService;
            UnderlyingSentence = sentence;
            Fields = fields;

            m_menuFields = new ContextMenuFields(Fields);
            m_menuFields.OnFieldSelected += OnFieldSelected;

            // Holds every operator name of every field, each once; FilterOperators then hides
            // those the selected field lacks, so the list is built once and only its default view
            // changes.
            Operators = new ObservableCollection<string>(Fields.GetAllFields().SelectMany(x => x.Operators.Select(y => y.Name)).Distinct());
            FilterOperators();
            CmdShowContextMenu = new RelayCommand<System.Windows.UIElement>(OnShowContextMenu);
            m_strSelectedLogicOperator = sentence.LogicOperator.ToDescription();
            m_selectedField = sentence.Field;
            // Runs again after m_selectedField is set so the filter sees the stored field; the
            // filter lambda reads the field when evaluated, not when created.
            FilterOperators();
            // Fields are assigned directly rather than through the setters, so loading a sentence
            // neither clears its operator and value nor marks the row dirty.
            m_strSelectedOperator = sentence.Operator?.Name;
            SentenceRoot = root;

            // The first row of the tree has no preceding row to join, so only it is barred from
            // choosing And or Or; an empty tree allows the change.
            CanChangeLogicOperator = (null == SentenceRoot.GetFirstItem()) || (SentenceRoot.GetFirstItem() != UnderlyingSentence);

            // Must run after the operator is restored, because it returns no value control while
            // SelectedOperator is null.
            CreateValueControlVM();

        }

        /// <summary>
        /// Gets the Items source for the Operators
        /// </summary>
        public ObservableCollection<string> Operators { get; private set; }

        public ICommand CmdShowContextMenu { get; }

        public CDirtyIndicator DirtyIndicator { get; } = new CDirtyIndicator();
        public FieldsCollection Fields { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name => UnderlyingSentence.RowName;

        public bool CanChangeLogicOperator { get; }

        /// <summary>
        /// Gets or sets the selected field.
        /// </summary>
        public Field SelectedField
        {
            get { return m_selectedField; }
            set
            {
                SetProperty(ref m_selectedField, value, nameof(SelectedField));
                // Order matters: the operator list is refiltered before the old operator is
                // dropped, and setting SelectedOperator to null also clears the value and removes
                // the value control.
                FilterOperators();
                UnderlyingSentence.Field = m_selectedField;
                UnderlyingSentence.Operator = null;
                SelectedOperator = null;
                DirtyIndicator.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the selected operator.
        /// </summary>
        public string SelectedOperator
        {
            get { return m_strSelectedOperator; }
            set
            {
                SetProperty(ref m_strSelectedOperator, value, nameof(SelectedOperator));
                // Resolves the name against the current field's operators by ordinal match; with
                // no field, or no match, the model operator becomes null.
                UnderlyingSentence.Operator = UnderlyingSentence.Field?.Operators.FirstOrDefault(x => string.Compare(x.Name, SelectedOperator, StringComparison.Ordinal) == 0);
                // A new operator may expect a different kind of value, so the old value is
                // discarded before the value control is rebuilt.
                UnderlyingSentence.Value = null;

                CreateValueControlVM();
                DirtyIndicator.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the selected logic operator.
        /// </summary>
        public string SelectedLogicOperator
        {
            get { return m_strSelectedLogicOperator; }
            set
            {
                SetProperty(ref m_strSelectedLogicOperator, value, nameof(SelectedLogicOperator));
                // Maps the description back to the enum; an unmatched text falls back to
                // LogicOperator.None.
                UnderlyingSentence.LogicOperator = EnumExtensions.FromDescription(LogicOperator.None, SelectedLogicOperator,
                    false);
                // Raised after the model has been updated, so handlers read the new operator.
                SelectedLogicOperatorChanged?.Invoke(this,EventArgs.Empty);
                DirtyIndicator.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets the underlying sentence.
        /// </summary>
        public LogicSentenceItem UnderlyingSentence { get; private set; }

        /// <summary>
        /// Gets the root object of the LogicSentence tree.
        /// </summary>
        public LogicSentenceGroup SentenceRoot { get; private set; }

        /// <summary>
        /// Gets or sets the value of the test.
        /// </summary>
        public ValueControlTextVM ValueControlVM
        {
            get { return m_valueControlVM; }
            set { SetProperty(ref m_valueControlVM, value, nameof(ValueControlVM)); }
        }

        /// <summary>
        /// Validates the current object and his subobjects.
        /// </summary>
        /// <returns>A ValidationResult object.</returns>
        internal ValidationResult Validate()
        {
            // Check if the logic operator is defined
            if (string.IsNullOrEmpty(SelectedLogicOperator) && null != SelectedField )
            {
                return new ValidationResult(ValidationResult.ValidationErrorType.FieldNotDefined,
                    Properties.Resources.IDS_ERR_SELECT_FIELD_MSG);
            }

            // Check if the field is defined
            if (SelectedField == null)
            {
                return new ValidationResult(ValidationResult.ValidationErrorType.FieldNotDefined,
                    Properties.Resources.IDS_ERR_SELECT_FIELD_MSG);
            }


            // Check if the operator is defined
            if (string.IsNullOrEmpty(SelectedOperator))
            {
                return new ValidationResult(ValidationResult.ValidationErrorType.OperatorNotDefined,
                    Properties.Resources.IDS_ERR_SELECT_OPERATOR_MSG);
            }

            // Check the value control
            return (null != ValueControlVM) ? UnderlyingSentence.Operator.ValidateValueControl(ValueControlVM?.Value) : new ValidationResult();

        }


        /// <summary>
        /// Filters the operators depending on the selected field.
        /// </summary>
        private void FilterOperators()
        {
            var cvs = CollectionViewSource.GetDefaultView(Operators);
            // Items are kept only when the field of the same name, matched ordinally, lists them;
            // with no field selected every operator is hidden.
            cvs.Filter = item =>
            {
                // Find the selected field
                var selField = Fields.GetAllFields().FirstOrDefault(x =>string.Compare(x.Name, m_selectedField?.Name, StringComparison.Ordinal) == 0);
                if(null == selField)
                    return false;

                return selField.Operators.Any(x=>string.Compare(x.Name, item as string, StringComparison.Ordinal) == 0);

            };
        }

        /// <summary>
        /// Replaces the value control for the current operator and seeds it from the model; a null
        /// result means the operator takes no value.
        /// </summary>
        private void CreateValueControlVM()
        {
            if (SelectedOperator == null)
            {
                ValueControlVM = null;
                return;
            }

            var factory = new ValueControlFactory(m_messageBoxService);
            ValueControlVM = factory.Create(UnderlyingSentence);

            if (ValueControlVM == null)
                return;

            ValueControlVM.Value = UnderlyingSentence.Value;
            // Each new control gets its own handler, so any value edit marks the row dirty.
            ValueControlVM.ValueChanged+=(sender,args)=>
            {
                DirtyIndicator.IsDirty = true;
            };
        }

        private void OnShowContextMenu(System.Windows.UIElement parent)
        {
            // Failures while opening the menu are swallowed so the row stays usable.
            try
            {
                m_menuFields.PlacementTarget = parent;
                m_menuFields.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                m_menuFields.IsOpen = true;
            }
            catch (Exception)
            {
            }

        }

        private void OnFieldSelected(object sender, FieldSelectedEventArgs args)
        {
            try
            {

                var fieldSelected = args.FieldSelected;
                if(null == fieldSelected)
                    return;

                // Choosing the field already selected is ignored so the operator and value are not
                // reset.
                if (fieldSelected != SelectedField)
                {
                    SelectedField = args.FieldSelected;
                }
            }
            catch (Exception)
            {
            }

        }

    }
}
