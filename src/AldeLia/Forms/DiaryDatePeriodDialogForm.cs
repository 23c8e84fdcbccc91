using System;
using System.Windows.Forms;

namespace AldeLia.Forms
{
    /// <summary>
    /// Asks for the period of the diary; both dates stay null until the dialog is confirmed.
    /// </summary>
    public partial class DiaryDatePeriodDialogForm : Form
    {
        public DateTime? DateFrom { get; private set; }

        public DateTime? DateTo { get; private set; }

        public DiaryDatePeriodDialogForm()
        {
            InitializeComponent();
            dtpFrom.Value = DateTime.Today.AddDays(-7);
            dtpTo.Value = DateTime.Today;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            DateFrom = dtpFrom.Value.Date;
            DateTo = dtpTo.Value.Date;
        }
    }
}
