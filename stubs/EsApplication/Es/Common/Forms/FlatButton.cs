// Stand-in for the maker's shared library (EsApplication.dll): a borderless tool button.
using System.Windows.Forms;

namespace Es.Common.Forms
{
    /// <summary>A flat button that does not take the focus, so it draws no focus frame.</summary>
    public class FlatButton : Button
    {
        public FlatButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            SetStyle(ControlStyles.Selectable, false);
        }

        protected override bool ShowFocusCues
        {
            get { return false; }
        }
    }
}
