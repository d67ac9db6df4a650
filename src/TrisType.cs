namespace WPFExcelReport
{
    /// <summary>A stock transaction type: its code, the sign it counts with, and its name.</summary>
    public class TrisType
    {
        public string code;
        public string sign;
        public string text;

        public TrisType(string code, string sign, string text)
        {
            this.code = code;
            this.sign = sign;
            this.text = text;
        }
    }
}
