// Stand-in for the maker's shared library (EsApplication.dll): the list box of the maker's programs.
using System.Windows.Forms;

namespace Es.Common.Forms
{
    /// <summary>A list box that draws without flicker while lines are added quickly.</summary>
    public class EsListBox : ListBox
    {
        public EsListBox()
        {
            DoubleBuffered = true;
        }
    }
}
