/*
 * Shows the transactions waiting for review under query code CQLT11 in a grid, and lets the user
 * filter them by operator, approve the checked rows, refuse one row with a reason, or open its
 * process history or detail. The overrides Init, MakePackage and ShowRecvMsg set the query code
 * and handle the reply of the inherited date query. ShowRecvMsg keeps the reply in _QryDataObj,
 * fills the operator list and binds the grid. Choosing an operator stores a filtered copy in
 * filteredData. The QryData property returns whichever of the two is bound, so every grid row
 * index the handlers read is looked up in that set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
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
        #region 变量申明
        /// <summary>
        /// 待复核的业务记录集
        /// </summary>
        private csDataImport _QryDataObj = null;
        /// <summary>
        /// 选择操作员后过滤数据
        /// </summary>
        private csDataImport filteredData = null;
        /// <summary>
        /// 复核业务流水号
        /// </summary>
        private string _SerialNo;
        /// <summary>
        /// 复核业务交易代码
        /// </summary>
        private string _TransCode;
        /// <summary>
        /// 当前查询记录的交易批量标志
        /// </summary>
        private string sBatchFlag;
        /// <summary>
        /// 拒绝复核原因
        /// </summary>
        private string _RefuseReason;
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base form then disposes the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGrpCheckTrans));
            this.buttonX2 = new DevComponents.DotNetBar.ButtonX();
            this.chkAll = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.btnRefuse = new DevComponents.DotNetBar.ButtonX();
            this.btnCheckTrans = new DevComponents.DotNetBar.ButtonX();
            this.ucShow1 = new PubControl.UcShow();
            this.btnDetail = new DevComponents.DotNetBar.ButtonX();
            this.btnSeq = new DevComponents.DotNetBar.ButtonX();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.lxSelAmt = new DevComponents.DotNetBar.LabelX();
            this.lxTotalCnt = new DevComponents.DotNetBar.LabelX();
            this.lxTotalAmt = new DevComponents.DotNetBar.LabelX();
            this.lxSelCnt = new DevComponents.DotNetBar.LabelX();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.cmbOperator = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.groupPanel2.SuspendLayout();
            this.groupPanel1.SuspendLayout();
            this.GroupPanelList.SuspendLayout();
            this.ribbonClient.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.panelEx2.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtEndDate
            // 
            resources.ApplyResources(this.txtEndDate, "txtEndDate");
            // 
            // labelX2
            // 
            // 
            // 
            // 
            this.labelX2.BackgroundStyle.Class = "";
            resources.ApplyResources(this.labelX2, "labelX2");
            // 
            // labelX1
            // 
            // 
            // 
            // 
            this.labelX1.BackgroundStyle.Class = "";
            resources.ApplyResources(this.labelX1, "labelX1");
            // 
            // lstRecv
            // 
            resources.ApplyResources(this.lstRecv, "lstRecv");
            // 
            // groupPanel2
            // 
            this.groupPanel2.Controls.Add(this.panelEx1);
            this.groupPanel2.Controls.Add(this.panelEx2);
            resources.ApplyResources(this.groupPanel2, "groupPanel2");
            // 
            // 
            // 
            this.groupPanel2.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel2.Style.BackColorGradientAngle = 90;
            this.groupPanel2.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel2.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderBottomWidth = 1;
            this.groupPanel2.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel2.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderLeftWidth = 1;
            this.groupPanel2.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderRightWidth = 1;
            this.groupPanel2.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderTopWidth = 1;
            this.groupPanel2.Style.Class = "";
            this.groupPanel2.Style.CornerDiameter = 4;
            this.groupPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel2.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel2.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.groupPanel2.StyleMouseDown.Class = "";
            // 
            // 
            // 
            this.groupPanel2.StyleMouseOver.Class = "";
            this.groupPanel2.Controls.SetChildIndex(this.panelEx2, 0);
            this.groupPanel2.Controls.SetChildIndex(this.panelEx1, 0);
            this.groupPanel2.Controls.SetChildIndex(this.GroupPanelList, 0);
            this.groupPanel2.Controls.SetChildIndex(this.btnReport, 0);
            this.groupPanel2.Controls.SetChildIndex(this.btnImport, 0);
            // 
            // groupPanel1
            // 
            this.groupPanel1.Controls.Add(this.labelX7);
            this.groupPanel1.Controls.Add(this.cmbOperator);
            resources.ApplyResources(this.groupPanel1, "groupPanel1");
            // 
            // 
            // 
            this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel1.Style.BackColorGradientAngle = 90;
            this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderBottomWidth = 1;
            this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderLeftWidth = 1;
            this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderRightWidth = 1;
            this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderTopWidth = 1;
            this.groupPanel1.Style.Class = "";
            this.groupPanel1.Style.CornerDiameter = 4;
            this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.groupPanel1.StyleMouseDown.Class = "";
            // 
            // 
            // 
            this.groupPanel1.StyleMouseOver.Class = "";
            this.groupPanel1.Controls.SetChildIndex(this.cmbOperator, 0);
            this.groupPanel1.Controls.SetChildIndex(this.txtStartDate, 0);
            this.groupPanel1.Controls.SetChildIndex(this.labelX1, 0);
            this.groupPanel1.Controls.SetChildIndex(this.labelX2, 0);
            this.groupPanel1.Controls.SetChildIndex(this.txtEndDate, 0);
            this.groupPanel1.Controls.SetChildIndex(this.labelX7, 0);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            // 
            // btnReport
            // 
            resources.ApplyResources(this.btnReport, "btnReport");
            // 
            // GroupPanelList
            // 
            this.GroupPanelList.Controls.Add(this.ucShow1);
            resources.ApplyResources(this.GroupPanelList, "GroupPanelList");
            // 
            // 
            // 
            this.GroupPanelList.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GroupPanelList.Style.BackColorGradientAngle = 90;
            this.GroupPanelList.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanelList.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanelList.Style.BorderBottomWidth = 1;
            this.GroupPanelList.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GroupPanelList.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanelList.Style.BorderLeftWidth = 1;
            this.GroupPanelList.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanelList.Style.BorderRightWidth = 1;
            this.GroupPanelList.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanelList.Style.BorderTopWidth = 1;
            this.GroupPanelList.Style.Class = "";
            this.GroupPanelList.Style.CornerDiameter = 4;
            this.GroupPanelList.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanelList.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GroupPanelList.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanelList.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.GroupPanelList.StyleMouseDown.Class = "";
            // 
            // 
            // 
            this.GroupPanelList.StyleMouseOver.Class = "";
            this.GroupPanelList.Controls.SetChildIndex(this.lstRecv, 0);
            this.GroupPanelList.Controls.SetChildIndex(this.ucShow1, 0);
            // 
            // btnSubmit
            // 
            resources.ApplyResources(this.btnSubmit, "btnSubmit");
            // 
            // ribbonClient
            // 
            resources.ApplyResources(this.ribbonClient, "ribbonClient");
            // 
            // 
            // 
            this.ribbonClient.Style.Class = "RibbonClientPanel";
            // 
            // 
            // 
            this.ribbonClient.StyleMouseDown.Class = "";
            // 
            // 
            // 
            this.ribbonClient.StyleMouseOver.Class = "";
            // 
            // buttonX2
            // 
            this.buttonX2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonX2, "buttonX2");
            this.buttonX2.Name = "buttonX2";
            this.buttonX2.Click += new System.EventHandler(this.buttonX2_Click);
            // 
            // chkAll
            // 
            // 
            // 
            // 
            this.chkAll.BackgroundStyle.Class = "";
            resources.ApplyResources(this.chkAll, "chkAll");
            this.chkAll.Name = "chkAll";
            this.chkAll.CheckedChanged += new System.EventHandler(this.chkAll_CheckedChanged);
            // 
            // btnRefuse
            // 
            this.btnRefuse.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.btnRefuse, "btnRefuse");
            this.btnRefuse.Name = "btnRefuse";
            this.btnRefuse.Click += new System.EventHandler(this.btnRefuse_Click);
            // 
            // btnCheckTrans
            // 
            this.btnCheckTrans.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.btnCheckTrans, "btnCheckTrans");
            this.btnCheckTrans.Name = "btnCheckTrans";
            this.btnCheckTrans.Click += new System.EventHandler(this.btnCheckTrans_Click);
            // 
            // ucShow1
            // 
            resources.ApplyResources(this.ucShow1, "ucShow1");
            this.ucShow1.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.ucShow1.CausesValidation = false;
            this.ucShow1.DataSource = null;
            this.ucShow1.IsShowDetail = true;
            this.ucShow1.KeyColumnName = null;
            this.ucShow1.Name = "ucShow1";
            this.ucShow1.SelectedIndex = -1;
            this.ucShow1.SetColumnSize = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ucShow1.TransCode = "CQLT11";
            this.ucShow1.VerticalLayout = true;
            // 
            // btnDetail
            // 
            this.btnDetail.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.btnDetail, "btnDetail");
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            // 
            // btnSeq
            // 
            this.btnSeq.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.btnSeq, "btnSeq");
            this.btnSeq.Name = "btnSeq";
            this.btnSeq.Click += new System.EventHandler(this.btnSeq_Click);
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.lxSelAmt);
            this.panelEx1.Controls.Add(this.lxTotalCnt);
            this.panelEx1.Controls.Add(this.lxTotalAmt);
            this.panelEx1.Controls.Add(this.lxSelCnt);
            this.panelEx1.Controls.Add(this.labelX6);
            this.panelEx1.Controls.Add(this.labelX4);
            this.panelEx1.Controls.Add(this.labelX5);
            this.panelEx1.Controls.Add(this.labelX3);
            resources.ApplyResources(this.panelEx1, "panelEx1");
            this.panelEx1.Name = "panelEx1";
            // 
            // 
            // 
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.Alpha = ((byte)(0));
            this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelEx1.Style.BackColor2.Alpha = ((byte)(0));
            this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.Transparent;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            // 
            // lxSelAmt
            // 
            resources.ApplyResources(this.lxSelAmt, "lxSelAmt");
            // 
            // 
            // 
            this.lxSelAmt.BackgroundStyle.Class = "";
            this.lxSelAmt.Name = "lxSelAmt";
            // 
            // lxTotalCnt
            // 
            resources.ApplyResources(this.lxTotalCnt, "lxTotalCnt");
            // 
            // 
            // 
            this.lxTotalCnt.BackgroundStyle.Class = "";
            this.lxTotalCnt.Name = "lxTotalCnt";
            // 
            // lxTotalAmt
            // 
            resources.ApplyResources(this.lxTotalAmt, "lxTotalAmt");
            // 
            // 
            // 
            this.lxTotalAmt.BackgroundStyle.Class = "";
            this.lxTotalAmt.Name = "lxTotalAmt";
            // 
            // lxSelCnt
            // 
            resources.ApplyResources(this.lxSelCnt, "lxSelCnt");
            // 
            // 
            // 
            this.lxSelCnt.BackgroundStyle.Class = "";
            this.lxSelCnt.Name = "lxSelCnt";
            // 
            // labelX6
            // 
            resources.ApplyResources(this.labelX6, "labelX6");
            // 
            // 
            // 
            this.labelX6.BackgroundStyle.Class = "";
            this.labelX6.Name = "labelX6";
            // 
            // labelX4
            // 
            resources.ApplyResources(this.labelX4, "labelX4");
            // 
            // 
            // 
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.Name = "labelX4";
            // 
            // labelX5
            // 
            resources.ApplyResources(this.labelX5, "labelX5");
            // 
            // 
            // 
            this.labelX5.BackgroundStyle.Class = "";
            this.labelX5.Name = "labelX5";
            // 
            // labelX3
            // 
            resources.ApplyResources(this.labelX3, "labelX3");
            // 
            // 
            // 
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.Name = "labelX3";
            // 
            // panelEx2
            // 
            this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx2.Controls.Add(this.btnDetail);
            this.panelEx2.Controls.Add(this.btnSeq);
            this.panelEx2.Controls.Add(this.btnCheckTrans);
            this.panelEx2.Controls.Add(this.btnRefuse);
            this.panelEx2.Controls.Add(this.buttonX2);
            this.panelEx2.Controls.Add(this.chkAll);
            resources.ApplyResources(this.panelEx2, "panelEx2");
            this.panelEx2.Name = "panelEx2";
            // 
            // 
            // 
            this.panelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx2.Style.BackColor1.Alpha = ((byte)(0));
            this.panelEx2.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelEx2.Style.BackColor2.Alpha = ((byte)(0));
            this.panelEx2.Style.BackColor2.Color = System.Drawing.Color.Transparent;
            this.panelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx2.Style.GradientAngle = 90;
            // 
            // cmbOperator
            // 
            this.cmbOperator.DisplayMember = "Text";
            this.cmbOperator.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOperator.FormattingEnabled = true;
            resources.ApplyResources(this.cmbOperator, "cmbOperator");
            this.cmbOperator.Name = "cmbOperator";
            this.cmbOperator.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.cmbOperator.SelectedIndexChanged += new System.EventHandler(this.cmbOperator_SelectedIndexChanged);
            // 
            // labelX7
            // 
            resources.ApplyResources(this.labelX7, "labelX7");
            // 
            // 
            // 
            this.labelX7.BackgroundStyle.Class = "";
            this.labelX7.Name = "labelX7";
            // 
            // FrmGrpCheckTrans
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "FrmGrpCheckTrans";
            this.Load += new System.EventHandler(this.FrmGrpCheckTrans_Load);
            this.groupPanel2.ResumeLayout(false);
            this.groupPanel1.ResumeLayout(false);
            this.groupPanel1.PerformLayout();
            this.GroupPanelList.ResumeLayout(false);
            this.ribbonClient.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            this.panelEx2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private IContainer components = null;
        #region 窗体初始化事件
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmGrpCheckTrans()
        {
            // Builds the controls and wires the handlers; the Load handler then calls Init.
            InitializeComponent();
        }
        #endregion

        #region 类属性
        /// <summary>
        /// 获取流水待复核列表
        /// </summary>
        private csDataImport QryData
        {
            // Item 0 of cmbOperator is "全部" (all), added by ShowRecvMsg, so both 0 and -1 (no
            // selection, as after a new reply clears the list) return the full reply. Any higher
            // index returns the set filtered by cmbOperator_SelectedIndexChanged.
            get
            {
                //如果没有选择操作员，表示查询全部记录
                if (cmbOperator.SelectedIndex <= 0)
                {
                    return _QryDataObj;
                }
                else
                {
                    return this.filteredData;
                }
            }
        } 
        #endregion

        #region 打包
        /// <summary>
        /// 打包
        /// </summary>
        /// <returns></returns>
        protected override bool MakePackage()
        {
            // The same code CQLT11 is also set in Init, btnSubmit_Click and the grid's TransCode,
            // and is used to read the reply columns in DoDataBind.
            TransCode = "CQLT11";
            //调用父类的MakePackage函数
            base.MakePackage();

            //设置报文体
            OperXmlObj.updateXmlNode("/ap/CCTransCode", "CQLT11");
            // After the transaction code is written into the request, a CheckFlag node with value
            // "1" is inserted at /ap/Cme. The method returns true whatever the base call produced.
            OperXmlObj.insertXmlNode("/ap/Cme/CheckFlag", "1", OperClass.InsertModeType.GoToNextOneNode);
            return true;
        }
        #endregion

        #region 初始化窗体(这个实现为基类FrmQryDateInherit的虚拟函数的实现)
        /// <summary>
        /// 初始化窗体
        /// </summary>
        public override void Init()
        {
            // The code is assigned before base.Init so that the base sees CQLT11 and not an
            // earlier value.
            TransCode = "CQLT11";
            base.Init();

        }
        #endregion

        #region 接受返回数据，解包
        /// <summary>
        /// 接受返回数据，解包
        /// </summary>
        /// <returns></returns>
        protected override bool ShowRecvMsg()
        {
            // The reply becomes the unfiltered set, and the approve and refuse buttons are enabled
            // again, after an approval disabled them.
            this._QryDataObj = CsDataImportObj;
            this.btnCheckTrans.Enabled = true;
            this.btnRefuse.Enabled = true;
            this.cmbOperator.Enabled = true;
            // The list is rebuilt as "全部" followed by each distinct OpNo in order of first
            // appearance; for OpNo values A, B, A the items are 全部, A, B.
            cmbOperator.Items.Clear();
            cmbOperator.Items.Add("全部");
            for (int i = 0; i < CsDataImportObj.iRecordCounts; i++)
            {
                string operID = CsDataImportObj.GetFieldByNames("OpNo",i);
                if (cmbOperator.Items.Contains(operID)) continue;
                cmbOperator.Items.Add(operID);
            }
            // A new reply is always shown unfiltered, matching QryData, which returns the full set
            // while nothing is selected.
            this.DoDataBind(CsDataImportObj);
            return true;
        }
        #endregion

        #region 私有方法(绑定数据到GridView上, 统计总记录数和总额)
        /// <summary>
        /// 绑定数据到GridView上
        /// 统计总记录数和总额
        /// </summary>
        /// <param name="data"></param>
        private void DoDataBind(csDataImport data)
        {
            // Both selection counters are reset to 0 and 0.00 on every bind. The total count and
            // the total amount always describe the set that is passed in, whether it is full or
            // filtered.
            ucShow1.ClearRows();
            ucShow1.BindDatatoGrid(data.dtIccData, TransCode);
            this.lxSelCnt.Text = "0";
            this.lxSelAmt.Text = "0.00";
            this.lxTotalCnt.Text = data.dtIccData.Rows.Count.ToString();
            double dAmt = 0;
            foreach (DataRow dr in data.dtIccData.Rows)
            {
                // Each Amt value is summed as a double; for rows of 1000.5 and 20 the label shows
                // 1,020.50, with separators that follow the current culture.
                dAmt += Convert.ToDouble(dr["Amt"]);
            }
            this.lxTotalAmt.Text = dAmt.ToString("N");
        } 
        #endregion

        /// <summary>
        /// 重写查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void btnSubmit_Click(object sender, EventArgs e)
        {
            // The code is reset before submitting. If the query succeeds but returns no rows, a
            // warning is shown, and the grid binding comes from ShowRecvMsg.
            this.TransCode = "CQLT11";
            if (base.SubmitTrans())
            {
                if (CsDataImportObj.dtIccData.Rows.Count == 0)
                {
                    base.PubDialog.ShowDlgForm(Properties.Resources.NoCheckRecord, pubDlgInfo.mt_Warning);
                }
            }
        }

        #region 业务复核函数
        /// <summary>
        /// 业务复核函数
        /// </summary>
        /// <param name="serialNo"></param>
        /// <param name="checkTransCode"></param>
        /// <returns></returns>
        private CheckTransBO CheckTrans(string serialNo, string checkTransCode, string batchFlag)
        {
            // Sends a single review request under code CDLT01 for one record. The outcome is not
            // checked here, and the caller shows ResponseInfo in the grid.
            CheckTransBO checkTransBO = new CheckTransBO();
            checkTransBO.TransCode = "CDLT01";
            checkTransBO.SerialNo = serialNo;
            checkTransBO.CheckTransCode = checkTransCode;
            checkTransBO.BatchFlag = batchFlag;
            //业务复核不返回数据集
            checkTransBO.Execute();
            return checkTransBO;
        } 
        #endregion

        #region 提交流水复核请求
        /// <summary>
        /// 提交流水复核请求
        /// </summary>
        /// <returns></returns>
        private bool SubmitCheckTrans()
        {
            // The checked row numbers are used both as grid row indexes and as record indexes into
            // QryData, so the grid must still be bound to that same set.
            List<int> indexList = this.ucShow1.GetSelectedRowNum();
            if (indexList == null || indexList.Count == 0)
            {
                base.PubDialog.ShowDlgForm(Properties.Resources.PlsChooseCheckTrans, pubDlgInfo.mt_Information);
                return false;
            }
            //遍历选中的流水复核项，进行复核处理
            foreach (int itemIndex in indexList)
            {
                // Serial number and transaction code are read from field positions 0 and 1; the
                // batch flag comes from the Reserve2 column.
                _SerialNo = this.QryData.GetFields(0, itemIndex);
                _TransCode = this.QryData.GetFields(1, itemIndex);
                sBatchFlag = this.QryData.GetFieldByNames("Reserve2", itemIndex);
                //调用单笔复核接口
                CheckTransBO checkTransBO = CheckTrans(_SerialNo, _TransCode, sBatchFlag);
                //在界面的处理结果列输出响应信息
                this.ucShow1.dgvSimeple.Rows[itemIndex].Cells["result"].Value = checkTransBO.ResponseInfo;
            }

            // After every checked row is processed, the unchecked rows are removed so that only
            // rows with a result remain. The loop runs from the last row to the first so that
            // RemoveAt never shifts a row not yet visited. With rowIndex values 0 to 3 and {1,3}
            // checked, rows 2 and 0 are removed. The method returns true even when single requests
            // fail.
            int totalRowCount = this.ucShow1.dgvSimeple.Rows.Count;
            Dictionary<int, int> map = GetIndexToRowIndexMap();
            //遍历所有行，删掉未选中的行
            for (int i = totalRowCount - 1; i > -1; i--)
            {
                int rowIndex = map[i];
                if (!indexList.Contains(rowIndex))
                {
                    this.ucShow1.dgvSimeple.Rows.RemoveAt(i);
                }
            }
            return true;
        }
        #endregion

        #region 获取index--ui行索引的映射
        /// <summary>
        /// 获取index--ui行索引的映射
        /// </summary>
        /// <returns></returns>
        private Dictionary<int, int> GetIndexToRowIndexMap()
        {
            // Maps each grid position to the integer stored in that row's "rowIndex" cell. It is
            // built before any rows are removed.
            Dictionary<int, int> map = new Dictionary<int, int>();
            for (int i = 0; i < this.ucShow1.dgvSimeple.Rows.Count; i++)
            {
                int rowIndex = int.Parse(this.ucShow1.dgvSimeple.Rows[i].Cells["rowIndex"].Value.ToString());
                map.Add(i, rowIndex);
            }
            return map;
        } 
        #endregion

        /// <summary>
        /// 复核交易事件处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCheckTrans_Click(object sender, EventArgs e)
        {
            // The guard needs a current row, but the rows actually processed are the checked ones
            // from GetSelectedRowNum.
            if (this.ucShow1.SelectedIndex == -1)
            {

                base.PubDialog.ShowDlgForm(Properties.Resources.PlsChooseCheckSerial, pubDlgInfo.mt_Information);
                return;
            }
            //弹出信息复核对话框
            if (base.PubDialog.ShowDlgForm(Properties.Resources.IsSureCheckTrans, pubDlgInfo.mt_Agree, "", pubDlgInfo.mt_Dlg_ButtonSet.mdb_CANCEL_OK) == DialogResult.OK)
            {
                //提交复核请求
                this.btnCheckTrans.Enabled = false;
                // Both buttons stay disabled until the next query reply runs ShowRecvMsg, even
                // when SubmitCheckTrans returns false because no row was checked.
                this.btnRefuse.Enabled = false;
                SubmitCheckTrans();
            }
            else
            {
                return;
            }

        }

        /// <summary>
        /// 拒绝复核函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefuse_Click(object sender, EventArgs e)
        {
            //获取用户所选择的交易
            List<int> indexList = this.ucShow1.GetSelectedRowNum();
            // Refusal takes exactly one checked row; zero rows and several rows each get their own
            // message.
            if (indexList == null || indexList.Count == 0)
            {
                base.PubDialog.ShowDlgForm(Properties.Resources.PlsChooseRefuseTrans, pubDlgInfo.mt_Information);
                return;
            }
            //拒绝交易一次只允许拒绝一条
            else if (indexList.Count > 1)
            {
                base.PubDialog.ShowDlgForm(Properties.Resources.ChooseOneTransToRefuse, pubDlgInfo.mt_Warning);
                return;
            }

            //记录该交易的信息
            int itemIndex = indexList[0];
            // The serial number and code are stored in fields because RefuseTrans reads them from
            // there. The batch flag is not used for a refusal.
            _SerialNo = this.QryData.GetFields(0, itemIndex);
            _TransCode = this.QryData.GetFields(1, itemIndex);
            //弹出拒绝原因窗口
            FrmRefuseTrans frmRefuseTrans = new FrmRefuseTrans();
            // Only OK submits the refusal. Cancelling leaves isRefuseSuccess false, which also
            // shows the failure message. The refused row stays in the grid.
            frmRefuseTrans.ShowDialog();
            bool isRefuseSuccess = false;
            if (frmRefuseTrans.DialogResult == DialogResult.OK)
            {
                _RefuseReason = frmRefuseTrans.StrRefuseTransReason;
                //提交拒绝请求
                isRefuseSuccess = RefuseTrans();
            }

            if (!isRefuseSuccess)
            {
                base.PubDialog.ShowDlgForm(Properties.Resources.FailToRefuseTrans, pubDlgInfo.mt_Information);
            }
            else
            {
                base.PubDialog.ShowDlgForm(Properties.Resources.SucceedToRefuseTrans, pubDlgInfo.mt_Information);
            }
        }

        /// <summary>
        /// 拒绝复核
        /// </summary>
        /// <returns></returns>
        private bool RefuseTrans()
        {
            // This must run after btnRefuse_Click has set _SerialNo, _TransCode and _RefuseReason.
            // It sends code CDLT02 and returns the result of Execute.
            RefuseTransBO refuseTransBO = new RefuseTransBO();
            refuseTransBO.TransCode = "CDLT02";
            refuseTransBO.SerialNo = _SerialNo;
            refuseTransBO.CheckTransCode = _TransCode;
            refuseTransBO.RefuseReason = _RefuseReason;
            return refuseTransBO.Execute();
        }

        /// <summary>
        /// 交易流程查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSeq_Click(object sender, EventArgs e)
        {

            // Uses the current row, not the check marks, as the index into QryData.
            int itemIndex = this.ucShow1.SelectedIndex;
            if (itemIndex < 0)
            {
                base.PubDialog.ShowDlgForm(Properties.Resources.PlsChooseQryTrans, pubDlgInfo.mt_Information);
                return;
            }
            string serialNo = this.QryData.GetFields(0, itemIndex);

            QryTransProcessBO qryTransProcessBO = new QryTransProcessBO();
            qryTransProcessBO.TransCode = "CQLT14";
            qryTransProcessBO.SerialNo = serialNo;
            // The process window opens only when the CQLT14 list query succeeds; otherwise this
            // handler shows nothing.
            if (qryTransProcessBO.ExecuteList())
            {
                FrmQryProcess frm = new FrmQryProcess(qryTransProcessBO.ResponseData);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// 明细查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDetail_Click(object sender, EventArgs e)
        {
            //获得选中的行
            int itemIndex = this.ucShow1.SelectedIndex;
            if (itemIndex < 0)
            {
                base.PubDialog.ShowDlgForm(Properties.Resources.PlsChooseQryTrans, pubDlgInfo.mt_Information);
                return;
            }
            // The serial number at field 0 of the current row is the only value passed to the
            // detail window.
            string serialNo = this.QryData.GetFields(0, itemIndex);
            //显示清算机构交易详细信息
            FrmQryInterBusDetail frmqrt = new FrmQryInterBusDetail(serialNo);
            frmqrt.ShowDialog();
        }

        /// <summary>
        /// 在窗体显示后，进行初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmGrpCheckTrans_Load(object sender, EventArgs e)
        {
            // Init runs on Load, after the constructor has built the controls.
            this.Init();
        }

        /// <summary>
        /// 按下全选按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkAll_CheckedChanged(object sender, EventArgs e)
        {
            // Checking or clearing the box checks or clears every grid row in one step.
            ucShow1.CheckAll = this.chkAll.Checked;
        }

        private void buttonX2_Click(object sender, EventArgs e)
        {

        }

        private void cmbOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Does nothing while there is no selection or no reply data, for example while
            // ShowRecvMsg is rebuilding the list.
            if (cmbOperator.SelectedIndex == -1 || CsDataImportObj == null || CsDataImportObj.dtIccData == null || CsDataImportObj.dtIccData.Rows.Count == 0)
            {
                return;
            }
            if (cmbOperator.SelectedIndex == 0)//选择全部
            {
                // "全部" rebinds the full reply; QryData returns the same full set for index 0.
                DoDataBind(CsDataImportObj);
                return;
            }
            // Single quotes in the operator id are doubled so the filter stays a literal; ab'c
            // becomes OpNo = 'ab''c'. The result goes to filteredData, which QryData returns for
            // any index above 0.
            CsDataImportObj.select(out this.filteredData, "OpNo = '"+cmbOperator.Text.Trim().Replace("'", "''")+"'");
            if (this.filteredData ==null)
            {
                return;
            }
            DoDataBind(this.filteredData);
        }
    }
}
