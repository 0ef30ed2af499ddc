/*
 * Modal yes/no prompt. Yes stores in ResultRemoveOld the inverse of the add-as-new checkbox, which
 * starts checked, and No closes with DialogResult.No.
 */
using System;
using System.Windows.Forms;

namespace LordaLia.SelmeRio
{
    public partial class fDocCalcReCalcPrompted : Form
    {
        public fDocCalcReCalcPrompted()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Удалить прежний результат (не добавлять расчет как новый)
        /// </summary>
        public bool ResultRemoveOld { get; set; }

        private void btnNo_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.No;
            Close();
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            // A checked box gives false, so by default ResultRemoveOld is false.
            ResultRemoveOld = !chkAddAsNew.Checked;
            DialogResult = System.Windows.Forms.DialogResult.Yes;
            Close();
        }
    }
}
