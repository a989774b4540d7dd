/*
 * Plain data holder for a given flag, a number, a decimal requested amount, a mobile number, an
 * operator name and a date string.
 */
namespace FenvaTra.Model
{
    class PaytmModel
    {
        public bool IsGiven { get; set; }
        public string No { get; set; }
        public decimal ReqstAmt { get; set; }
        public string mobileno { get; set; }
        public string OpName { get; set; }
        public string Date { get; set; }
    }
}
