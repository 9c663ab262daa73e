// Stand-in for the maker's shared library (EsApplication.dll): a tree of choices, one level per combo box.
using System;
using System.Collections.Generic;

namespace Es.Common.Selectors
{
    /// <summary>
    /// A choice among options that are themselves selectors, so choosing an option opens that
    /// option's own choice (module → device → function → transport).
    /// </summary>
    public class CascadingSelector
    {
        private readonly List<CascadingSelector> _options = new List<CascadingSelector>();
        private CascadingSelector _selectedOption;

        /// <summary>Raised when this selector's own choice changes.</summary>
        public event EventHandler SelectedOptionChanged;

        /// <summary>Raised when a choice changes anywhere below this selector.</summary>
        public event EventHandler SelectedOptionPropagated;

        public CascadingSelector(string displayName)
            : this(displayName, null)
        {
        }

        public CascadingSelector(string displayName, string caption)
        {
            DisplayName = displayName;
            Caption = caption;
        }

        /// <summary>The name this selector is listed under in its parent's combo.</summary>
        public string DisplayName { get; private set; }

        /// <summary>The label of the combo listing this selector's options.</summary>
        public string Caption { get; private set; }

        public IList<CascadingSelector> Options
        {
            get { return _options.AsReadOnly(); }
        }

        public CascadingSelector SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                if (value == _selectedOption)
                    return;
                if (value != null && !_options.Contains(value))
                    throw new ArgumentException("The selector is not an option of " + DisplayName);

                _selectedOption = value;
                OnSelectedOptionChanged();
            }
        }

        /// <summary>
        /// Adds an option; a null is skipped. The first option added becomes the selected one, so
        /// a freshly built tree has a complete path down to a leaf.
        /// </summary>
        public void AddOption(CascadingSelector option)
        {
            if (option == null)
                return;

            _options.Add(option);
            option.SelectedOptionChanged += (s, e) => OnSelectedOptionPropagated();
            option.SelectedOptionPropagated += (s, e) => OnSelectedOptionPropagated();

            if (_selectedOption == null)
                SelectedOption = option;
        }

        public override string ToString()
        {
            return DisplayName;
        }

        protected virtual void OnSelectedOptionChanged()
        {
            var handler = SelectedOptionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected virtual void OnSelectedOptionPropagated()
        {
            var handler = SelectedOptionPropagated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
