using System.Data;

namespace WPFExcelReport
{
    /// <summary>
    /// The screen's shared dataset: the ABPOS table, and whatever tables a query merges in.
    /// </summary>
    public class INTEXDataSet : DataSet
    {
        public INTEXDataSet()
        {
            this.Tables.Add("ABPOS");
        }

        public DataTable ABPOS
        {
            get { return this.Tables["ABPOS"]; }
        }
    }
}
