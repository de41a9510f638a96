/*
 * Mutable holder for one warning: plain strings, with issue and expiry times kept as text, plus a
 * FormattedString summary.
 */
using Xamarin.Forms;

namespace PrileBex.Ui.Models
{
    public class WarningModel
    {
        public string Code { get; set; }
        public string ShortDescription { get; set; }
        public string IssueDateTime { get; set; }
        public string ExpireDateTime { get; set; }
        public string WarningTypeName { get; set; }
        public string LongHtmlDescription { get; set; }
        public FormattedString WarningSummary { get; set; }
    }
}
