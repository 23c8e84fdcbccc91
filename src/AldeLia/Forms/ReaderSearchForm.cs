using System.Windows.Forms;

namespace AldeLia.Forms
{
    /// <summary>
    /// The reader's search bar, shown beside the main window while a search runs; closing it only
    /// hides it.
    /// </summary>
    public partial class ReaderSearchForm : Form
    {
        public ReaderSearchForm()
        {
            InitializeComponent();
        }

        private void ReaderSearchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
