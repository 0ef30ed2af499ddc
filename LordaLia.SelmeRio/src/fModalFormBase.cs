using System.Windows.Forms;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The base of the program's dialog windows.
    /// </summary>
    public class fModalFormBase : Form
    {
        public fModalFormBase()
        {
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
