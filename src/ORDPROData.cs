/*
 * Runs the order-progress query for the ORDPRO screen and reshapes its rows. BuildBABST wraps
 * GetRawData with status messages and turns any failure into an empty DataSet. GetRawData reads
 * four filter values from the caller's row and sends a parameterized Oracle SELECT through
 * Connect2Proxy. It then renames the result table ORDPRO, re-decodes Chinese text columns, and
 * replaces the article-group digit with a group label. The parameterless constructor also builds a
 * list of signed stock transaction codes and an empty summary table schema.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Collections;
using System.Windows;
using System.Data.OracleClient;



using ReflectionStudio.Core.Helpers;
using ReflectionStudio.Core.Events;

using ExcelX.ExcelLib;


namespace WPFExcelReport
{
    /// <summary>
    /// OracleDB, proxy, Connect2Proxy and SetDefault are not declared here and come from the base
    /// class chain.
    /// </summary>
    public class ORDPROData:BaseFunction
    {

        /// <summary>
        /// The window copies its own flag into this field before each query.
        /// </summary>
        public bool flagRegenerateLastMonthData;
        private List<WGSummary> ListWGSummary ;
        /// <summary>
        /// Holds TrisType entries, each a transaction code, a "+" or "-" sign and a label, in the
        /// order BuildTrisList adds them.
        /// </summary>
        private ArrayList ListTris=new ArrayList();
        /// <summary>
        /// Semicolon-separated transaction codes, set by BuildTrisList.
        /// </summary>
        private string TrisInclude="";

        public int ThreadCount;
        
        private string OrderNum;
        
       
        private DataTable tbWGSummary ;

        /// <summary>
        /// Used by the window's SetUp for querying; it prepares the code list and the WGGSUM
        /// schema.
        /// </summary>
        public ORDPROData()
        {
            BuildTrisList();

            // Schema only: five columns with article, part and factory as text, the metre amount
            // as double and the piece count as Int32. No rows are added here.
            this.tbWGSummary = new DataTable("WGGSUM");

            tbWGSummary.Columns.Add("ARTICLE", typeof(System.String));
            tbWGSummary.Columns.Add("WBBDPART", typeof(System.String));
            tbWGSummary.Columns.Add("FACTORY", typeof(System.String));
            tbWGSummary.Columns.Add("WBEWMTR", typeof(System.Double));
            tbWGSummary.Columns.Add("PCNUM", typeof(System.Int32));

        }
        /// <summary>
        /// Used by GenerateReport for its Excel agent. It skips BuildTrisList and the table setup,
        /// so ListTris stays the empty list from its initializer and tbWGSummary stays null.
        /// </summary>
        public ORDPROData(System.Collections.Generic.Dictionary<string, Object> DicGlobalPara):base(DicGlobalPara)
        {
            
        }

        private void BuildTrisList()
        {
            
            // A fresh list on each call, so calling it again does not duplicate entries.
            ListTris = new ArrayList();

            TrisType TrisX = null;
           
            // Seven codes, each of which is added below with a "+" sign; every code, the last
            // included, is followed by a semicolon.
            TrisInclude = "01;10;11;13;21;27;32;";

            // Twenty-nine entries are added in this order. Codes 10 and 11 share one label, and
            // "IN", the last, is the only code that is not two digits.
            TrisX = new TrisType("01", "+", "净长");
            ListTris.Add(TrisX);


            TrisX = new TrisType("10", "+", "货物收入");
            ListTris.Add(TrisX);

            TrisX = new TrisType("11", "+", "货物收入");
            ListTris.Add(TrisX);

            // Entries with "-", such as 12, 20, 26, 31 and 36, carry the opposite sign from the
            // "+" entries.
            TrisX = new TrisType("12", "-", "销售返回");
            ListTris.Add(TrisX);

            TrisX = new TrisType("13", "+", "产品录入");
            ListTris.Add(TrisX);

            TrisX = new TrisType("20", "-", "货物发出");
            ListTris.Add(TrisX);

            TrisX = new TrisType("21", "+", "货物进入");
            ListTris.Add(TrisX);

            TrisX = new TrisType("26", "-", "旧布卷减少");
            ListTris.Add(TrisX);

            TrisX = new TrisType("27", "+", "新布卷增加");
            ListTris.Add(TrisX);

            TrisX = new TrisType("31", "-", "发货");
            ListTris.Add(TrisX);

            TrisX = new TrisType("32", "+", "退货");
            ListTris.Add(TrisX);

            TrisX = new TrisType("36", "-", "生产消耗");
            ListTris.Add(TrisX);

            TrisX = new TrisType("40", "-", "等级修改减少");
            ListTris.Add(TrisX);

            TrisX = new TrisType("41", "-", "等级修改增加");
            ListTris.Add(TrisX);

            TrisX = new TrisType("42", "+", "库存修正减少");
            ListTris.Add(TrisX);

            TrisX = new TrisType("43", "+", "库存修正增加");
            ListTris.Add(TrisX);

            TrisX = new TrisType("48", "-", "生产差异-");
            ListTris.Add(TrisX);

            TrisX = new TrisType("49", "+", "生产差异+");
            ListTris.Add(TrisX);

            TrisX = new TrisType("51", "+", "消耗差异");
            ListTris.Add(TrisX);

            TrisX = new TrisType("61", "-", "留位");
            ListTris.Add(TrisX);

            TrisX = new TrisType("62", "+", "取消留位");
            ListTris.Add(TrisX);

            TrisX = new TrisType("64", "+", "留位剪布");
            ListTris.Add(TrisX);

            TrisX = new TrisType("65", "+", "锁定");
            ListTris.Add(TrisX);
            
            TrisX = new TrisType("66", "+", "解锁");
            ListTris.Add(TrisX);

            TrisX = new TrisType("69", "+", "其他修正");
            ListTris.Add(TrisX);

            TrisX = new TrisType("80", "+", "发票数量");
            ListTris.Add(TrisX);

            TrisX = new TrisType("88", "-", "价值更改-");
            ListTris.Add(TrisX);

            TrisX = new TrisType("89", "+", "价值更改");
            ListTris.Add(TrisX);

            TrisX = new TrisType("IN", "+", "系统自动调节");
            ListTris.Add(TrisX); 
        }

        //Construct Source Data
        public DataSet GetRawData(DataRow dwABPOS)
        {
            // Returns setABPOS, which holds the ORDPRO table when the query returns at least one
            // table and is empty otherwise. Errors are logged and rethrown, so BuildBABST decides
            // what the caller sees.
            DataSet setSourceInfor = new DataSet();
            DataSet setABPOS = new DataSet();
            DataSet setBABST = new DataSet();
            DataSet setODPRTL = new DataSet();

            DataTable tableX = null;

            Byte[] encodedBytes;
            string decodedString;
            // Reads the filter values by the column names of the window's tableUI; a DBNull gives
            // "" through ToString, and Trim drops padding.
            string ARTICLE = dwABPOS["ARTICLE"].ToString().Trim();
            string CustomerNo = dwABPOS["CUSTOMER"].ToString().Trim();
            string WBSRTDATE;
            string WBENTDATE;
            WBSRTDATE = dwABPOS["WBSRTDATE"].ToString().Trim();
            WBENTDATE = dwABPOS["WBENTDATE"].ToString().Trim();


            try
            {

               

                OracleCommand orlCommand = OracleDB.CreateCommand();
              
                // ARTICLE is matched with wildcards on both sides, so an empty article matches any
                // non-null ARTICLE. The customer test passes every row when the bound value is
                // eight zeros. Both delivery-date bounds are inclusive and are bound as VarChar.
                // ARTICLEGROUP is the second character of VKARTICLE.
                orlCommand.CommandText = @"SELECT A.VKDELDATE,A.DIFFDATE,A.CUSTOMER,A.VKOPENDATE,A.CO,A.VKARTICLE,A.COQTY,
                                        substr(A.VKARTICLE,2,1) AS ARTICLEGROUP,
                                        A.ARTICLE,A.AMORDER,A.AMSTATUS,A.AMPROCESS,A.AMLASTDATE,A.AMFACTORY,A.AMARTICLE,
                                        A.AMSTARTDATE,A.AMACTSTARTDATE,A.AMENDDATE,A.AMACTENDDATE,
                                        A.VAORDER,A.VASTATUS,A.VAPROCESS,A.VALASTDATE,A.VAFACTORY,A.VAARTICLE,
                                        A.VASTARTDATE,A.VAACTSTARTDATE,A.VAENDDATE,A.VAACTENDDATE,
                                        A.VFORDER,A.VFSTATUS,A.VFPROCESS,A.VFLASTDATE,A.VFFACTORY,A.VFARTICLE,
                                        A.VFSTARTDATE,A.VFACTSTARTDATE,A.VFENDDATE,A.VFACTENDDATE,
                                        A.DIORDER,A.DISTATUS,A.DIPROCESS,A.DILASTDATE,A.DIFACTORY,A.DIARTICLE,
                                        A.DISTARTDATE,A.DIACTSTARTDATE,A.DIENDDATE,A.DIACTENDDATE,
                                        A.VWORDER,A.VWSTATUS,A.VWPROCESS,A.VWLASTDATE,A.VWFACTORY,A.VWARTICLE,
                                        A.VWSTARTDATE,A.VWACTSTARTDATE,A.VWENDDATE,A.VWACTENDDATE,
                                        A.DBORDER,A.DBSTATUS,A.DBPROCESS,A.DBLASTDATE,A.DBFACTORY,A.DBARTICLE,
                                        A.DBSTARTDATE,A.DBACTSTARTDATE,A.DBENDDATE,A.DBACTENDDATE,
                                        A.CBORDER,A.CBSTATUS,A.CBPROCESS,A.CBLASTDATE,A.CBFACTORY,A.CBARTICLE,
                                        A.CBSTARTDATE,A.CBACTSTARTDATE,A.CBENDDATE,A.CBACTENDDATE
                                        FROM ICC_ORDER_PROCESS A
                                        WHERE A.ARTICLE LIKE '%' || :ARTICLE || '%' AND (CODE = :CUSTOMERNO OR :CUSTOMERNO = '00000000') "
                                        + " AND VKDELDATE>= :WBSRTDATE AND VKDELDATE<= :WBENTDATE";
                // Parameters are bound by name; CUSTOMERNO appears twice in the SQL but is added
                // once and serves both placeholders.
                orlCommand.Parameters.Add("ARTICLE", OracleType.VarChar).Value = ARTICLE;
                orlCommand.Parameters.Add("CUSTOMERNO", OracleType.VarChar).Value = CustomerNo;
                orlCommand.Parameters.Add("WBSRTDATE", OracleType.VarChar).Value = WBSRTDATE;
                orlCommand.Parameters.Add("WBENTDATE", OracleType.VarChar).Value = WBENTDATE;
                               

                    setSourceInfor = this.Connect2Proxy(orlCommand);
                    if (setSourceInfor.Tables.Count > 0)
                    {
                        tableX = setSourceInfor.Tables[0];
                        // The name ORDPRO is what the window's grid and
                        // ORDPROReport.FillInExcelData look up, so renaming it breaks both.
                        tableX.TableName = "ORDPRO";
                        SetDefault(tableX);




                        string decodedString1 = "";
                        string FieldName = "";
                        foreach(DataRow dwX in tableX.Rows)
                        {

                            FieldName = "CUSTOMER";
                            // Text arrives as Latin-1 characters that each stand for one raw byte.
                            // Encoding them as ISO-8859-1 recovers those bytes one-to-one, and
                            // decoding them as GB2312 rebuilds the Chinese text, so two such
                            // characters can become one Chinese character. A DBNull field gives ""
                            // and stays empty.
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);  
                            dwX[FieldName] = decodedString1;

                            // The same round trip is repeated for the process and factory columns
                            // of the stages AM, VA, VF, DI, VW, DB and CB.
                            FieldName = "AMPROCESS";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            FieldName = "AMFACTORY";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;

                            // AMARTICLE is the only stage article column converted; VAARTICLE and
                            // the other stage article columns keep their text as read.
                            FieldName = "AMARTICLE";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;

                            FieldName = "VAPROCESS";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            FieldName = "VAFACTORY";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            FieldName = "VFPROCESS";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            FieldName = "VFFACTORY";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            FieldName = "DIPROCESS";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            FieldName = "DIFACTORY";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            FieldName = "VWPROCESS";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            FieldName = "VWFACTORY";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            FieldName = "DBPROCESS";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            FieldName = "DBFACTORY";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            FieldName = "CBPROCESS";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            FieldName = "CBFACTORY";
                            encodedBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwX[FieldName].ToString().Trim());
                            decodedString1 = System.Text.Encoding.GetEncoding("gb2312").GetString(encodedBytes);
                            dwX[FieldName] = decodedString1;


                            #region COMPANY
                            // Maps the second character of VKARTICLE to a group label: "1", "2" or
                            // "4", "3", and "6" each get their own label. Any other value,
                            // including empty when VKARTICLE is shorter than two characters, gets
                            // 新塘. For example, an article whose second character is "4" gets the
                            // same label as "2".
                            FieldName = "ARTICLEGROUP";
                            decodedString = dwX[FieldName].ToString().Trim();
                            if (decodedString == "1")
                            {
                                dwX[FieldName] = "市场组";
                            }
                            else if(decodedString == "2" || decodedString == "4")
                            {
                                dwX[FieldName] = "色织组"; 
                            }
                            else if (decodedString == "3"  )
                            {
                                dwX[FieldName] = "高档组"; 
                            }
                            else if (decodedString == "6" )
                            {
                                dwX[FieldName] = "差异化组"; 
                            }
                            else
                            {
                                dwX[FieldName] = "新塘";
                            }

                            #endregion
                        }
                        // The merge copies the whole set, so the caller receives the ORDPRO table
                        // with the converted values.
                        setABPOS.Merge(setSourceInfor);
                    }

                    

                    

                   
                
            }
            catch(Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
                // Rethrowing after logging lets BuildBABST catch the error and return its empty
                // result.
                throw;
            }
            return setABPOS;
        }

        
        //Construct BABST
        public DataSet BuildBABST(DataRow dwUI)
        {
            // Returns the merged GetRawData result, or an empty DataSet after logging when
            // anything throws, so callers never see an exception from this method.
            string strMessage = "查询完成";
            DataSet setBaseInfor = new DataSet();
            DataSet setY=new DataSet();
            try
            {
                
                // A Loading status is raised first and a Process status only after success, so a
                // failed query leaves the Loading status as the last one raised here.
                EventDispatcher.Instance.RaiseStatus("查询开始", StatusEventType.Loading);

                setY = GetRawData(dwUI);

                // Merging into a new set gives the caller its own DataSet rather than the one
                // GetRawData built.
                setBaseInfor.Merge(setY);

                EventDispatcher.Instance.RaiseStatus("查询完成", StatusEventType.Process);


            }
            catch (Exception ex)
            {
                Tracer.Error(ABPOS + ex.StackTrace, ex);

            }
            return setBaseInfor;


        }


     

       


        



    }
}
