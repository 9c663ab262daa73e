// Stand-in for the maker's shared library (EsApplication.dll): combo boxes for a tree of selectors.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Es.Common.Selectors;

namespace Es.Common.Forms.Selectors
{
    /// <summary>
    /// One labelled combo per level of a CascadingSelector tree: the root's options, then the
    /// options of the selected option, and so on down to a selector with no options. A choice in
    /// a combo selects that option and the levels below are rebuilt.
    /// </summary>
    public class CascadingSelectorPanel : FlowLayoutPanel
    {
        private readonly List<Level> _levels = new List<Level>();
        private CascadingSelector _selector;
        private bool _updating;

        public CascadingSelectorPanel()
        {
            WrapContents = true;
        }

        public void SetSelector(CascadingSelector selector)
        {
            if (_selector != null)
            {
                _selector.SelectedOptionChanged -= OnSelectorChanged;
                _selector.SelectedOptionPropagated -= OnSelectorChanged;
            }

            _selector = selector;

            if (_selector != null)
            {
                _selector.SelectedOptionChanged += OnSelectorChanged;
                _selector.SelectedOptionPropagated += OnSelectorChanged;
            }

            Rebuild();
        }

        private void OnSelectorChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
                BeginInvoke(new Action(Rebuild));
            else
                Rebuild();
        }

        private void Rebuild()
        {
            var selectors = new List<CascadingSelector>();
            for (var selector = _selector; selector != null && selector.Options.Count > 0; selector = selector.SelectedOption)
                selectors.Add(selector);

            SuspendLayout();
            _updating = true;
            try
            {
                for (int i = 0; i < selectors.Count; i++)
                {
                    if (i == _levels.Count)
                        _levels.Add(CreateLevel());
                    _levels[i].Show(selectors[i]);
                }

                while (_levels.Count > selectors.Count)
                {
                    var level = _levels[_levels.Count - 1];
                    _levels.RemoveAt(_levels.Count - 1);
                    Controls.Remove(level.Panel);
                    level.Panel.Dispose();
                }
            }
            finally
            {
                _updating = false;
                ResumeLayout(true);
            }
        }

        private Level CreateLevel()
        {
            var level = new Level();
            level.ComboBox.SelectedIndexChanged += (s, e) =>
            {
                if (_updating || level.Selector == null)
                    return;
                var option = level.ComboBox.SelectedItem as CascadingSelector;
                if (option != null)
                    level.Selector.SelectedOption = option;
            };
            Controls.Add(level.Panel);
            return level;
        }

        private sealed class Level
        {
            public readonly FlowLayoutPanel Panel;
            public readonly Label Label;
            public readonly ComboBox ComboBox;

            public Level()
            {
                Label = new Label
                {
                    AutoSize = true,
                    Anchor = AnchorStyles.Left,
                    Margin = new Padding(12, 6, 3, 0)
                };
                ComboBox = new ComboBox
                {
                    DropDownStyle = ComboBoxStyle.DropDownList,
                    DisplayMember = "DisplayName",
                    Width = 160,
                    Margin = new Padding(3, 3, 3, 0)
                };
                Panel = new FlowLayoutPanel
                {
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    WrapContents = false,
                    Margin = new Padding(0)
                };
                Panel.Controls.Add(Label);
                Panel.Controls.Add(ComboBox);
            }

            public CascadingSelector Selector { get; private set; }

            public void Show(CascadingSelector selector)
            {
                Label.Text = selector.Caption ?? string.Empty;
                Label.Visible = Label.Text.Length > 0;

                if (selector != Selector || ComboBox.Items.Count != selector.Options.Count)
                {
                    Selector = selector;
                    ComboBox.BeginUpdate();
                    ComboBox.Items.Clear();
                    foreach (var option in selector.Options)
                        ComboBox.Items.Add(option);
                    ComboBox.EndUpdate();
                    ComboBox.Width = Math.Max(160, MeasureWidest());
                }

                ComboBox.SelectedItem = selector.SelectedOption;
            }

            private int MeasureWidest()
            {
                int width = 0;
                foreach (CascadingSelector option in ComboBox.Items)
                    width = Math.Max(width, TextRenderer.MeasureText(option.DisplayName ?? string.Empty, ComboBox.Font).Width);
                return width + SystemInformation.VerticalScrollBarWidth + 8;
            }
        }
    }
}
