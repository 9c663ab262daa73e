// Stand-in for the maker's shared library (EsApplication.dll): an editor for every setting of a connection selector.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Belvovex.Common.Selectors;

namespace Es.Common.Forms.Selectors
{
    /// <summary>
    /// One labelled editor per public read/write instance property of a JointSelector, in
    /// declaration order (base class first). An edit is written back to the selector at once; a
    /// text that does not convert to the property's type is marked and not written. Keys pressed
    /// in the editors are raised as the panel's own KeyDown, so Enter in any editor reaches it.
    /// </summary>
    public class JointSelectorPanel : TableLayoutPanel
    {
        private static readonly Color InvalidColor = Color.MistyRose;

        private JointSelector _selector;

        public JointSelectorPanel()
        {
            ColumnCount = 2;
            ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        }

        public void SetSelector(JointSelector selector)
        {
            _selector = selector;

            SuspendLayout();
            foreach (Control control in Controls.Cast<Control>().ToArray())
            {
                Controls.Remove(control);
                control.Dispose();
            }
            RowStyles.Clear();
            RowCount = 0;

            if (selector != null)
            {
                foreach (var property in GetSettings(selector.GetType()))
                    AddRow(property);
            }
            ResumeLayout(true);
        }

        private static PropertyInfo[] GetSettings(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 &&
                            p.GetGetMethod() != null && p.GetSetMethod() != null)
                .OrderBy(p => Depth(p.DeclaringType))
                .ThenBy(p => p.MetadataToken)
                .ToArray();
        }

        private static int Depth(Type type)
        {
            int depth = 0;
            for (; type != null; type = type.BaseType)
                depth++;
            return depth;
        }

        private void AddRow(PropertyInfo property)
        {
            var displayName = property.GetCustomAttribute<DisplayNameAttribute>();
            var label = new Label
            {
                Text = displayName != null && !string.IsNullOrEmpty(displayName.DisplayName) ? displayName.DisplayName : property.Name,
                AutoSize = true,
                Anchor = AnchorStyles.Left,
                Margin = new Padding(12, 0, 3, 0)
            };

            Control editor = CreateEditor(property);
            editor.Margin = new Padding(3, 2, 3, 2);
            editor.KeyDown += (s, e) => OnKeyDown(e);

            RowStyles.Add(new RowStyle(SizeType.AutoSize));
            Controls.Add(label, 0, RowCount);
            Controls.Add(editor, 1, RowCount);
            RowCount++;
        }

        private Control CreateEditor(PropertyInfo property)
        {
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            object value = property.GetValue(_selector);

            if (type.IsEnum)
            {
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, Name = property.Name };
                foreach (var item in Enum.GetValues(type))
                    combo.Items.Add(item);
                combo.SelectedItem = value;
                combo.SelectedIndexChanged += (s, e) =>
                {
                    if (combo.SelectedItem != null)
                        property.SetValue(_selector, combo.SelectedItem);
                };
                return combo;
            }

            if (type == typeof(bool))
            {
                var check = new CheckBox { AutoSize = true, Checked = value is bool && (bool)value, Name = property.Name };
                check.CheckedChanged += (s, e) => property.SetValue(_selector, check.Checked);
                return check;
            }

            var password = property.GetCustomAttribute<PasswordPropertyTextAttribute>();
            var choices = _selector.GetChoices(property.Name);

            Control editor;
            if (choices != null)
            {
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, Width = 200 };
                foreach (var choice in choices)
                    combo.Items.Add(choice);
                editor = combo;
            }
            else
            {
                editor = new TextBox
                {
                    Width = 200,
                    UseSystemPasswordChar = password != null && password.Password
                };
            }

            editor.Name = property.Name;
            editor.Text = Format(value);
            Color normal = editor.BackColor;
            EventHandler write = (s, e) =>
            {
                object converted;
                bool ok = TryConvert(editor.Text, property.PropertyType, out converted);
                if (ok)
                    property.SetValue(_selector, converted);
                editor.BackColor = ok ? normal : InvalidColor;
            };
            editor.TextChanged += write;
            var comboEditor = editor as ComboBox;
            if (comboEditor != null)
                comboEditor.SelectedIndexChanged += write;
            return editor;
        }

        private static string Format(object value)
        {
            if (value == null)
                return string.Empty;
            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        private static bool TryConvert(string text, Type propertyType, out object value)
        {
            value = null;
            Type type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            bool nullable = !propertyType.IsValueType || Nullable.GetUnderlyingType(propertyType) != null;

            if (type == typeof(string))
            {
                value = text;
                return true;
            }

            text = text.Trim();
            if (text.Length == 0)
                return nullable;

            try
            {
                if (type == typeof(IPAddress))
                    value = IPAddress.Parse(text);
                else
                    value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
            catch (InvalidCastException)
            {
            }
            return false;
        }
    }
}
