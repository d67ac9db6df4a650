namespace WPFExcelReport
{
    /// <summary>One line of the WGGSUM summary; the order-progress query does not fill it.</summary>
    public class WGSummary
    {
    }
}
