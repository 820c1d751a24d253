/*
 * Base form for date-range queries. SubmitTrans checks the dates and creates a transaction for
 * TransCode stamped with the operator. It hands that transaction the virtual MakePackage, which
 * builds the header and adds both dates. Subclasses override MakePackage to add body fields and
 * ShowRecvMsg to display the rows. On success the rows replace CsDataImportObj; on failure the old
 * rows stay and, when IsShowDialog is set, the response text is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CLNewStrQuery;
using CLPubFunction;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using OperClass;
using pubField;
using TransStrategy;

namespace ICCPubForm
{
    /// <summary>
    /// 按日期范围查询的交易窗体的基类：查询条件、查询按钮与结果区，提交查询交易并交给子类显示
    /// </summary>
    public class FrmQryDateInherit : FrmBaseInherit
    {
        protected DateTimePicker txtStartDate;
        protected DateTimePicker txtEndDate;
        protected LabelX labelX1;
        protected LabelX labelX2;
        protected ListBox lstRecv;
        protected GroupPanel groupPanel1;
        protected GroupPanel groupPanel2;
        protected GroupPanel GroupPanelList;
        protected ButtonX btnImport;
        protected ButtonX btnReport;
        protected ButtonX btnSubmit;
        protected RibbonClientPanel ribbonClient;

        /// <summary>
        /// Replaced on every SubmitTrans that passes CheckData and kept afterwards, so OperXmlObj
        /// holds the last response.
        /// </summary>
        private TransStrategyClass trans;
        private readonly csDataImport dataImportDefault = new csDataImport();
        private readonly CSPubDialog pubDialog = new CSPubDialog();
        private readonly CSPubFuntion csPubFuntion = new CSPubFuntion();

        public FrmQryDateInherit()
        {
            InitializeComponent();
            IsShowDialog = true;
            // Starts with the empty default set, so CsDataImportObj is never null before the first
            // query.
            CsDataImportObj = DataImportDefault;
        }

        /// <summary>
        /// 查询交易的交易码
        /// </summary>
        public string TransCode { get; set; }

        /// <summary>
        /// 组包时是请求报文，提交后是应答报文
        /// </summary>
        public OperXml OperXmlObj
        {
            get { return trans == null ? null : trans.OperXmlObj; }
        }

        /// <summary>
        /// 当前显示的查询结果
        /// </summary>
        public csDataImport CsDataImportObj { get; set; }

        public csDataImport DataImportDefault
        {
            get { return dataImportDefault; }
        }

        public CSPubDialog PubDialog
        {
            get { return pubDialog; }
        }

        public CSPubFuntion CSPubFuntionObj
        {
            get { return csPubFuntion; }
        }

        /// <summary>
        /// 存管模式，取自程序设置 IsCme
        /// </summary>
        public bool IsCme
        {
            get { return pubSetting.IsCme; }
        }

        /// <summary>
        /// 查询失败时是否弹出前置机的应答信息
        /// </summary>
        public bool IsShowDialog { get; set; }

        /// <summary>
        /// 最近一次操作的时间
        /// </summary>
        public DateTime LastEventTime { get; private set; }

        public virtual void Init()
        {
            // The constructor does not call Init; a caller must run it to reset both dates to
            // today.
            txtStartDate.Value = txtEndDate.Value = DateTime.Today;
        }

        /// <summary>
        /// 组装查询报文：标准报文头，报文体中放查询的起止日期
        /// </summary>
        protected virtual bool MakePackage()
        {
            trans.TransCode = TransCode;
            // trans.MakePackage replaces the document, so the dates must be inserted after it;
            // they go under /ap/Cme as yyyyMMdd.
            trans.MakePackage();
            OperXmlObj.insertXmlNode("/ap/Cme/StartDate", txtStartDate.Value.ToString("yyyyMMdd"), InsertModeType.InsertAsLastChild);
            OperXmlObj.insertXmlNode("/ap/Cme/EndDate", txtEndDate.Value.ToString("yyyyMMdd"), InsertModeType.InsertAsLastChild);
            return true;
        }

        /// <summary>
        /// 显示应答，子类实现
        /// </summary>
        protected virtual bool ShowRecvMsg()
        {
            return true;
        }

        protected virtual void btnSubmit_Click(object sender, EventArgs e)
        {
            SubmitTrans();
        }

        /// <summary>
        /// 校验查询条件并提交查询交易，成功时把结果放入 CsDataImportObj 并显示
        /// </summary>
        public bool SubmitTrans()
        {
            if (!CheckData())
                return false;
            trans = CreateTransStrategyInstance(TransCode);
            InitTransAttribute(trans);
            // Submit calls this form's virtual MakePackage, so a subclass override builds the
            // request.
            trans.DegMakePackage = MakePackage;
            if (!trans.Submit())
            {
                if (IsShowDialog)
                    PubDialog.ShowDlgForm(trans.RespInfo, pubDlgInfo.mt_Warning);
                return false;
            }
            CsDataImportObj = trans.CsDataImportObj;
            return ShowRecvMsg();
        }

        /// <summary>
        /// 起始日期不能晚于终止日期
        /// </summary>
        public bool CheckData()
        {
            // Only the date parts are compared, so the same day passes whatever the times.
            if (txtStartDate.Value.Date > txtEndDate.Value.Date)
            {
                PubDialog.ShowDlgForm("起始日期不能晚于终止日期！", pubDlgInfo.mt_Warning);
                return false;
            }
            return true;
        }

        public void ResetEvent()
        {
            LastEventTime = DateTime.Now;
        }

        /// <summary>
        /// Builds the controls in code: a top panel with the dates and the query button, and a fill
        /// panel holding the list area, with lstRecv, btnImport and btnReport hidden. groupPanel2
        /// is added before groupPanel1 because docking runs in reverse z-order, so the Top panel
        /// takes its strip first and the Fill panel gets the rest. The Click handler forwards to
        /// the virtual btnSubmit_Click, so an override runs.
        /// </summary>
        private void InitializeComponent()
        {
            ribbonClient = new RibbonClientPanel();
            groupPanel1 = new GroupPanel();
            groupPanel2 = new GroupPanel();
            GroupPanelList = new GroupPanel();
            labelX1 = new LabelX();
            labelX2 = new LabelX();
            txtStartDate = new DateTimePicker();
            txtEndDate = new DateTimePicker();
            btnSubmit = new ButtonX();
            btnImport = new ButtonX();
            btnReport = new ButtonX();
            lstRecv = new ListBox();
            SuspendLayout();

            ribbonClient.Name = "ribbonClient";
            ribbonClient.Dock = DockStyle.Fill;
            ribbonClient.Controls.Add(groupPanel2);
            ribbonClient.Controls.Add(groupPanel1);

            groupPanel1.Name = "groupPanel1";
            groupPanel1.Text = "查询条件";
            groupPanel1.Dock = DockStyle.Top;
            groupPanel1.Height = 64;
            labelX1.Name = "labelX1";
            labelX1.Text = "起始日期";
            labelX1.SetBounds(8, 22, 64, 23);
            txtStartDate.Name = "txtStartDate";
            txtStartDate.Format = DateTimePickerFormat.Short;
            txtStartDate.SetBounds(76, 20, 120, 23);
            labelX2.Name = "labelX2";
            labelX2.Text = "终止日期";
            labelX2.SetBounds(210, 22, 64, 23);
            txtEndDate.Name = "txtEndDate";
            txtEndDate.Format = DateTimePickerFormat.Short;
            txtEndDate.SetBounds(278, 20, 120, 23);
            btnSubmit.Name = "btnSubmit";
            btnSubmit.Text = "查询";
            btnSubmit.SetBounds(420, 19, 75, 25);
            btnSubmit.Click += new EventHandler(delegate(object sender, EventArgs e) { btnSubmit_Click(sender, e); });
            groupPanel1.Controls.AddRange(new Control[] { labelX1, txtStartDate, labelX2, txtEndDate, btnSubmit });

            groupPanel2.Name = "groupPanel2";
            groupPanel2.Dock = DockStyle.Fill;
            btnImport.Name = "btnImport";
            btnImport.Text = "导入";
            btnImport.Visible = false;
            btnReport.Name = "btnReport";
            btnReport.Text = "报表";
            btnReport.Visible = false;
            GroupPanelList.Name = "GroupPanelList";
            GroupPanelList.Text = "待复核业务";
            GroupPanelList.Dock = DockStyle.Fill;
            lstRecv.Name = "lstRecv";
            lstRecv.Dock = DockStyle.Fill;
            lstRecv.Visible = false;
            GroupPanelList.Controls.Add(lstRecv);
            groupPanel2.Controls.AddRange(new Control[] { GroupPanelList, btnImport, btnReport });

            ClientSize = new Size(900, 560);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(ribbonClient);
            ResumeLayout(false);
        }
    }
}
