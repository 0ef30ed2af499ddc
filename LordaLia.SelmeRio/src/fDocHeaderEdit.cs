/*
 * Dialog that edits the name, description and user filter key of a DocHeader handed in through
 * Tag. The caller sets Tag to an object array holding a mode number and the DocHeader, and the
 * fields are filled from it on load. On save, the text boxes are written back, the dialog closes
 * with OK, and ResultDocHeader holds the edited header.
 */
using System;
using System.Windows.Forms;
using model = LordaLia.SelmeRio.Model;

namespace LordaLia.SelmeRio
{
    public partial class fDocHeaderEdit : Form
    {
        /// <summary>
        /// Mode taken from Tag[0]: 0 titles the form for adding and 2 for editing; any other value
        /// keeps the designer title.
        /// </summary>
        int _whatDo;
        model.DocHeader _resultDocHeader;

        public fDocHeaderEdit()
        {
            InitializeComponent();
        }

        public model.DocHeader ResultDocHeader => _resultDocHeader;

        private void fDocCalcSavePrompted_Load(object sender, EventArgs e)
        {
            object[] prms = Tag as object[];

            // A missing or malformed Tag closes the dialog at once with Cancel and leaves
            // ResultDocHeader unset.
            if (prms == null || prms.Length <= 1 || !(prms[1] is model.DocHeader dCondition))
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            _resultDocHeader = dCondition;

            // Tag[0] must be a boxed int; any other type throws here.
            _whatDo = (int)prms[0];

            switch (_whatDo)
            {
                case 0:
                    this.Text = LordaLia.SelmeRio.View.CodeMsg.fDocHeaderEdit_Add;
                    break;
                case 2:
                    this.Text = LordaLia.SelmeRio.View.CodeMsg.fDocHeaderEdit_Edit;
                    break;
            }

            txtName.Focus();

            btnSave.Enabled = true;

            txtName.Text = _resultDocHeader.Name;
            txtDescription.Text = _resultDocHeader.Description;
            txtUserFilterKey.Text = _resultDocHeader.UserFilterKey;
        }

        private void txtName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves focus to the description instead of being typed into the name box.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                txtDescription.Focus();
            }
        }

        private void txtUserFilterKey_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                btnSave.Focus();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only name blocks saving and shows a warning naming the name
            // group's caption. Nothing is written to the header until a name is present.
            if (!string.IsNullOrWhiteSpace(txtName.Text))
            {
                _resultDocHeader.Name = txtName.Text;
                _resultDocHeader.Description = txtDescription.Text;
                _resultDocHeader.UserFilterKey = txtUserFilterKey.Text;

                DialogResult = DialogResult.OK;
                Close();
            }
            else
                MessageBox.Show(this, string.Format(LordaLia.SelmeRio.View.CodeMsg.fDocHeaderEdit_FieldIsEmpty, grbName.Text), LordaLia.SelmeRio.View.CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
