/*
 * Describes one installment payment record: ids, plan and subscription codes, installment number,
 * amounts, tax, status, validity, invoice details and dates. Every field is a string, so amounts
 * and dates are parsed before arithmetic or comparison.
 */
namespace WelneNia.Models
{
    public class Get_EMI_Installment_Payments
    {
        public string id { get; set; }
        public string txn_id { get; set; }
        public string plan_id { get; set; }
        public string subscription_code { get; set; }
        public string emi_no { get; set; }
        public string emi_mrp { get; set; }
        public string emi_tax { get; set; }
        public string txn_status { get; set; }
        public string emi_validity { get; set; }
        public string invoice_url { get; set; }
        public string invoice_no { get; set; }
        public string total_mrp { get; set; }
        public string creation_date { get; set; }
        public string created { get; set; }
        public string emi_status { get; set; }
    }

}
