using System.Windows.Forms;

namespace AldeLia.Forms
{
    /// <summary>
    /// Tells that the trial of a book is over; OK leads to the book store.
    /// </summary>
    public partial class BookLicenseExpiredForm : Form
    {
        public BookLicenseExpiredForm()
        {
            InitializeComponent();
        }
    }
}
