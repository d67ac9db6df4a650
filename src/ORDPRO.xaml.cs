/*
 * Drives a WPF screen that queries order-progress rows by article, customer and delivery-date
 * range, shows them in a grid, and hands them to an Excel report. SetUp takes the Oracle
 * connection and service proxy from the parameter dictionary, builds the ORDPROData query helper
 * and the parameter table, and fills the date boxes with today. Window_Loaded then creates the
 * detached row that btnQuery_Click fills with the filter values. The query result is merged into
 * the setUI data set, whose ORDPRO table feeds both the grid and GenerateReport. A query needs
 * tableUI and m_Data from SetUp and dwUI from Window_Loaded to already exist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Diagnostics;
using System.Data.OracleClient;


using ReflectionStudio.Core.Events;
using ReflectionStudio.Components.UserControls;

using ReflectionStudio.Core.Helpers;

using ExcelX.ExcelLib;


    
namespace WPFExcelReport
    {
    public partial class ORDPRO : ReflectionStudio.Components.UserControls.DocumentBase
    {
        /// <summary>
        /// Resolved through TryFindResource on every get rather than cached; a missing resource key
        /// yields null, and btnQuery_Click then fails at setUI.Clear and only logs the exception.
        /// </summary>
        public INTEXDataSet setUI
        {
            get
            {
                return (INTEXDataSet)this.TryFindResource("iNTEXDataSet");
            }
        }
        private int ThreadCount = 0;
        public OracleConnection OracleDB;
        public OracleCommand orlReadCommand = new OracleCommand();
        private DataSet setANINFOR = new DataSet();
        public IntexReptServBLClient proxy;
        private System.Collections.Generic.Dictionary<string, Object> dicParameter;
        /// <summary>
        /// Query helper built once in SetUp and reused for every query.
        /// </summary>
        private ORDPROData m_Data;
        /// <summary>
        /// Rebuilt on each GenerateReport call; it is used only for its Excel agent.
        /// </summary>
        private ORDPROData m_DataX;
        public DataSet setResult;
        private int finishedcount = 0;
        private int totalrecord = 0;
        /// <summary>
        /// Detached row of tableUI that carries the four filter values to ORDPROData.GetRawData,
        /// which reads them back by column name.
        /// </summary>
        private DataRow dwUI;
        private ORDPROReport m_rpt;
        /// <summary>
        /// True only while btnRegenerateLastInv_Click runs its query; false otherwise.
        /// </summary>
        private bool flagRegenerateLastMonthData;

        private ExcelX.ExcelLib.ExcelAgent m_exAgent;
        private DataTable tableUI;
        private string LASTINVDATE;
        private DatePicker dateChooser;


        public ORDPRO()
        {
            this.InitializeComponent();
            this.Name = "生产货期跟进";
            this.Title = "生产货期跟进";
            
        }

        /// <summary>
        /// The "OracleDB" and "proxy" entries must exist with those types. Otherwise the indexer or
        /// cast throws, the catch below only logs it, and the later fields stay unset, so every
        /// query fails too.
        /// </summary>
        public override void SetUp(System.Collections.Generic.Dictionary<string, Object> dicParameter)
        {
            try
            {
                 base.SetUp(dicParameter);
                InitializeComponent();
                this.dicParameter = dicParameter;
                OracleDB = (OracleConnection)dicParameter["OracleDB"];
                proxy = (IntexReptServBLClient)dicParameter["proxy"];
                orlReadCommand = OracleDB.CreateCommand();
                
                orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";

                m_Data = new ORDPROData();
                m_Data.OracleDB = OracleDB;
                m_Data.proxy = proxy;

                // These column names must match the names GetRawData reads from the row it
                // receives.
                this.tableUI = new DataTable("UIData");
                tableUI.Columns.Add("ARTICLE", typeof(System.String));
                tableUI.Columns.Add("CUSTOMER", typeof(System.String));
                tableUI.Columns.Add("WBSRTDATE", typeof(System.String));
                tableUI.Columns.Add("WBENTDATE", typeof(System.String));


                // Begin and end both default to today. The month is padded here, but the day is
                // left as typed because btnQuery_Click pads it at query time.
                txtBMONTH.Text = m_Data.Right("00" + DateTime.Now.Month.ToString() , 2);
                txtBYEAR.Text = DateTime.Now.Year.ToString();
                txtBDAY.Text = DateTime.Now.Day.ToString();

                txtEMONTH.Text = m_Data.Right("00" + DateTime.Now.Month.ToString(), 2);
                txtEYEAR.Text = DateTime.Now.Year.ToString();
                txtEDAY.Text = DateTime.Now.Day.ToString();


                this.flagRegenerateLastMonthData = false;


            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }


        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.finishedcount = 0;

                // Clearing first keeps the Merge below from adding this query's rows to the
                // previous ones; AcceptChanges leaves no pending deletions behind.
                setUI.Clear();
                setUI.AcceptChanges();

                // Pads the customer to eight characters, taking Right as keeping the trailing
                // characters: "123" becomes "00000123". A blank box gives eight zeros, which the
                // WHERE clause in GetRawData accepts as matching every customer.
                string CustomerNo = m_Data.Right("00000000" + this.txtCustomer.Text.Trim() , 8);
                string ARTICLE = this.txtArticle.Text.Trim();
                string BYEAR = this.txtBYEAR.Text;
                string BMONTH = m_Data.Right("00" + this.txtBMONTH.Text, 2);
                string BDAY = m_Data.Right("00" + this.txtBDAY.Text, 2);

                string EYEAR = this.txtEYEAR.Text;
                string EMONTH = m_Data.Right("00" + this.txtEMONTH.Text, 2);
                string EDAY = m_Data.Right("00" + txtEDAY.Text, 2);

                // Builds the year-month-day text. A month of "3" and a day of "7" give the year
                // followed by "0307", and padding an already two-digit value again leaves it
                // unchanged. The year is not padded, and the bounds are compared as text, so order
                // holds only for four-digit years.
                string WBSRTDATE = BYEAR + m_Data.Right("00"+BMONTH,2) + m_Data.Right("00" + BDAY, 2);
                string WBENTDATE = EYEAR + m_Data.Right("00" + EMONTH , 2) + m_Data.Right("00" + EDAY, 2);

                this.dwUI["ARTICLE"] = ARTICLE;
                this.dwUI["CUSTOMER"] = CustomerNo;

                this.dwUI["WBSRTDATE"] = WBSRTDATE;
                this.dwUI["WBENTDATE"] = WBENTDATE;

                // Hands the flag to the helper for this one query.
                this.m_Data.flagRegenerateLastMonthData = this.flagRegenerateLastMonthData;

                using (new LongOperation(this, @"读取符合条件的记录"))
                {
                    
                    // BuildBABST catches its own errors and then returns an empty DataSet, so a
                    // failed query shows an empty grid here rather than reaching the catch below.
                    setResult = m_Data.BuildBABST(this.dwUI);

                    setUI.Merge(setResult);
                    totalrecord = setUI.ABPOS.Rows.Count;
                    
                    // The grid binds to the table by the name ORDPRO, which GetRawData gives the
                    // query result.
                    MasterDg.DataContext = setUI.Tables["ORDPRO"];
                   
                }
               

            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           

           
            try
            {

                dateChooser = (DatePicker)this.FindName("DateChooser");
                // NewRow gives a row with tableUI's schema without adding it to the table, so the
                // row is only a value holder.
                this.dwUI = this.tableUI.NewRow();

                if (setUI != null)
                {
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }
       
        /// <summary>
        /// Takes the first newly selected item as a DataRowView; `as` gives null for any other item
        /// type. A sender that is not an ItemsControl makes the next call throw, which the catch
        /// only logs.
        /// </summary>
        public void ItemsControls_SelectionChanged(object sender,SelectionChangedEventArgs e)
        {
            System.Data.DataRowView dwMaster=null;
            try
            {
                System.Windows.Controls.ItemsControl myComboBox = sender as System.Windows.Controls.ItemsControl;

                ICollectionView view = System.Windows.Data.CollectionViewSource.GetDefaultView(myComboBox.ItemsSource);
                if (e.AddedItems.Count > 0)
                {
                    dwMaster = e.AddedItems[0] as System.Data.DataRowView;
                    
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void Date_GotFocus(object sender, RoutedEventArgs e)
        {
            
        }

        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // The strings "JustExcel", "DirectPrint" and "OpenExcel" from the three buttons
                // reach the report as its PrintType.
                GenerateReport("JustExcel");

                
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Unlike btnReport_Click, this handler and btnPrintPreview_Click have no try/catch, so
            // an exception from GenerateReport leaves the handler.
            GenerateReport("DirectPrint");
        }

        private void btnPrintPreview_Click(object sender, RoutedEventArgs e)
        {
            GenerateReport("OpenExcel");
        }

        /// <summary>
        /// Each call builds a fresh helper and report, so every report gets its own Excel agent,
        /// kept invisible while it fills. The report reads setUI, which holds whatever the last
        /// query merged.
        /// </summary>
        public void GenerateReport(string PrintType)
        {
            Process[] excelproc = Process.GetProcessesByName("EXCEL");

            using (new LongOperation(this, @"读取符合条件的记录"))
            {

                m_DataX = new ORDPROData(this.dicParameter);
                this.m_DataX.exAgent._app.Visible = false;
                m_DataX.OracleDB = OracleDB;
                m_DataX.proxy = proxy;


                this.m_rpt = new ORDPROReport(this.dicParameter);
                this.m_rpt.dsSource = setUI;
                this.m_rpt.PrintType = PrintType;
                this.m_rpt.exAgent = m_DataX.exAgent;
                // "EXCEL" is passed as the fileType, and the output mode travels separately in
                // PrintType.
                this.m_rpt.WriteExcelReport("EXCEL");

            }
        }

        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txt = sender as TextBox;
        }

        private void btnRegenerateLastInv_Click(object sender, RoutedEventArgs e)
        {
            // Raises the flag only around one query. btnQuery_Click catches its own exceptions, so
            // the reset below runs even when the query fails.
            this.flagRegenerateLastMonthData = true;

            btnQuery_Click(null, null);

            this.flagRegenerateLastMonthData = false;


        }

        private void SUMDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }
    }
}
