using System.Windows.Forms;

using ICCPubForm;
using AbcCmp.BusinessObjects.CheckTrans;
using AbcCmp.Transactions.Core;
using pubField;
using CLNewStrQuery;

namespace CheckTrans
{
    public partial class FrmGrpCheckTrans : FrmQryDateInherit
    {
        private DevComponents.DotNetBar.ButtonX buttonX2;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkAll;
        private DevComponents.DotNetBar.ButtonX btnRefuse;
        private DevComponents.DotNetBar.ButtonX btnCheckTrans;
        private PubControl.UcShow ucShow1;
        private DevComponents.DotNetBar.ButtonX btnDetail;
        private DevComponents.DotNetBar.ButtonX btnSeq;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.LabelX lxSelAmt;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX lxTotalCnt;
        private DevComponents.DotNetBar.LabelX lxTotalAmt;
        private DevComponents.DotNetBar.LabelX lxSelCnt;
        private DevComponents.DotNetBar.LabelX labelX6;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cmbOperator;
        private DevComponents.DotNetBar.LabelX labelX7;
    }
}
