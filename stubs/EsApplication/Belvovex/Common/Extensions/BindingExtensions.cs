// Stand-in for the maker's shared library (EsApplication.dll): binding helpers for configuration views.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Belvovex.Common.Extensions
{
    public static class BindingExtensions
    {
        /// <summary>
        /// Makes the binding source show <paramref name="item"/> as its only item. The same
        /// instance again re-reads every bound value, so a view shows what a read put into it.
        /// </summary>
        public static void ReplaceCurrentWith(this BindingSource source, object item)
        {
            if (item == null)
                return;

            if (source.Count == 1 && ReferenceEquals(source[0], item))
                source.ResetBindings(false);
            else
            {
                source.DataSource = item;

                // Mono's binding source does not pass the item's PropertyChanged on to the bound
                // controls (a recomputed value would show only after the next reset). The relay
                // ends when the source shows another item or is disposed.
                var notifying = item as INotifyPropertyChanged;
                if (notifying != null)
                {
                    PropertyChangedEventHandler handler = (s, e) => source.ResetBindings(false);
                    EventHandler detach = null;
                    detach = (s, e) =>
                    {
                        notifying.PropertyChanged -= handler;
                        source.DataSourceChanged -= detach;
                        source.Disposed -= detach;
                    };
                    notifying.PropertyChanged += handler;
                    source.DataSourceChanged += detach;
                    source.Disposed += detach;
                }
            }
        }

        /// <summary>
        /// Fills the combo with the values of <typeparamref name="TEnum"/>, each shown by its
        /// [Description] (else its name), and binds the selected value to the property of the
        /// binding source's item.
        /// </summary>
        public static void BindToEnum<TEnum>(this ComboBox comboBox, BindingSource source, string propertyName)
        {
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.DisplayMember = "Text";
            comboBox.ValueMember = "Value";
            comboBox.DataSource = Enum.GetValues(typeof(TEnum)).Cast<object>()
                .Select(value => new EnumItem(value, GetDescription(typeof(TEnum), value)))
                .ToList();
            comboBox.DataBindings.Add("SelectedValue", source, propertyName, true, DataSourceUpdateMode.OnPropertyChanged);
        }

        private static string GetDescription(Type enumType, object value)
        {
            FieldInfo field = enumType.GetField(Enum.GetName(enumType, value));
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute != null ? attribute.Description : field.Name;
        }

        /// <summary>One entry of an enum combo.</summary>
        public class EnumItem
        {
            public EnumItem(object value, string text)
            {
                Value = value;
                Text = text;
            }

            public object Value { get; private set; }

            public string Text { get; private set; }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
