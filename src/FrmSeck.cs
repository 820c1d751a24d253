using System;
using System.Drawing;
using System.Windows.Forms;
using CLNewStrQuery;

namespace CheckTrans
{
    /// <summary>
    /// 模糊查询：选一个字段、输入关键字，得到当前数据的过滤条件 strOutWhere
    /// </summary>
    public class FrmSeck : Form
    {
        private ComboBox cmbField;
        private TextBox txtKey;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// 过滤条件，如 [OpNo] LIKE '%1001%'
        /// </summary>
        public string strOutWhere;

        public FrmSeck()
        {
            cmbField = new ComboBox();
            txtKey = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            Label lblField = new Label();
            Label lblKey = new Label();
            SuspendLayout();
            lblField.Text = "查询字段";
            lblField.SetBounds(12, 16, 70, 20);
            cmbField.Name = "cmbField";
            cmbField.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbField.DisplayMember = "Value";
            cmbField.SetBounds(88, 12, 200, 23);
            lblKey.Text = "关键字";
            lblKey.SetBounds(12, 50, 70, 20);
            txtKey.Name = "txtKey";
            txtKey.SetBounds(88, 46, 200, 23);
            btnOK.Name = "btnOK";
            btnOK.Text = "确定";
            btnOK.SetBounds(132, 84, 75, 25);
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(213, 84, 75, 25);
            Controls.AddRange(new Control[] { lblField, cmbField, lblKey, txtKey, btnOK, btnCancel });
            Name = "FrmSeck";
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(304, 122);
            Load += new EventHandler(FrmSeck_Load);
            ResumeLayout(false);
        }

        /// <summary>
        /// 被查询数据的交易码，可选的字段取自它的字段布局
        /// </summary>
        public string TransCode { get; set; }

        private void FrmSeck_Load(object sender, EventArgs e)
        {
            foreach (string[] field in csDataImport.GetLayout(TransCode))
            {
                if (field[1] != "")
                    cmbField.Items.Add(new System.Collections.Generic.KeyValuePair<string, string>(field[0], field[1]));
            }
            if (cmbField.Items.Count > 0) cmbField.SelectedIndex = 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string field = ((System.Collections.Generic.KeyValuePair<string, string>)cmbField.SelectedItem).Key;
            strOutWhere = string.Format("[{0}] LIKE '%{1}%'", field, System.Text.RegularExpressions.Regex.Replace(txtKey.Text.Trim(), @"[\[\]*%]", "[$0]").Replace("'", "''"));
            DialogResult = DialogResult.OK;
        }
    }
}
