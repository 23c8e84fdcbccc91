using System.Windows.Forms;

namespace AldeLia.Forms
{
    /// <summary>
    /// Asks for the comment of a new bookmark.
    /// </summary>
    public partial class BookmarkCommentForm : Form
    {
        public BookmarkCommentForm()
        {
            InitializeComponent();
        }
    }
}
