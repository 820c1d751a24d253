using System.Drawing;
using System.Windows.Forms;

namespace CheckTrans
{
    /// <summary>
    /// 输入拒绝理由
    /// </summary>
    public class FrmRefuseTrans : Form
    {
        private Label lblReason;
        private TextBox txtReason;
        private Button btnOK;
        private Button btnCancel;

        public FrmRefuseTrans()
        {
            lblReason = new Label();
            txtReason = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            lblReason.Text = "拒绝理由：";
            lblReason.SetBounds(12, 14, 300, 20);
            txtReason.Name = "txtReason";
            txtReason.Multiline = true;
            txtReason.SetBounds(12, 38, 336, 80);
            btnOK.Name = "btnOK";
            btnOK.Text = "确定";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(192, 128, 75, 25);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(273, 128, 75, 25);
            Controls.AddRange(new Control[] { lblReason, txtReason, btnOK, btnCancel });
            Name = "FrmRefuseTrans";
            Text = "拒绝业务";
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 165);
            ResumeLayout(false);
        }

        public string StrRefuseTransReason
        {
            get { return txtReason.Text.Trim(); }
        }
    }
}
