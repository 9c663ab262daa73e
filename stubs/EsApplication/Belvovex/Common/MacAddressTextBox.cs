// Stand-in for the maker's shared library (EsApplication.dll): a text box for a MAC address.
using System.Windows.Forms;

namespace Belvovex.Common
{
    /// <summary>
    /// Takes hexadecimal digits and '-' or ':' only, upper-case, at most "00-1A-2B-3C-4D-5E";
    /// text that parses is shown in that form when the box is left.
    /// </summary>
    public class MacAddressTextBox : TextBox
    {
        public MacAddressTextBox()
        {
            MaxLength = 17;
            CharacterCasing = CharacterCasing.Upper;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            bool hex = (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
            if (!hex && c != '-' && c != ':' && !char.IsControl(c))
                e.Handled = true;

            base.OnKeyPress(e);
        }

        protected override void OnValidated(System.EventArgs e)
        {
            MacAddress address;
            if (MacAddress.TryParse(Text, out address) && Text.Trim().Length > 0)
                Text = address.ToString();

            base.OnValidated(e);
        }
    }
}
