/*
 * Runs one membership-fee payment end to end against the local Cashfree gateway at CashfreeUrl. It
 * prints the club years and the member's fee rows, creates an order for the first fee row, stores
 * the returned order on that row, and reads the row back by its payment_session_id. Each step
 * feeds the next: the fee row supplies the customer details and amount, and the order's
 * payment_session_id is the key of the final lookup. When the gateway gives no order, the run
 * stops before anything is stored.
 */
using System;
using System.Data;
using RalneVik.Library.Cashfree_BO;
using RalneVik.Library.ValvaVio_BO;

namespace RalneVik.Example
{
    // Pays the sample member's membership fee through the Cashfree stand-in (see README).
    class Program
    {
        const string CashfreeUrl = "http://127.0.0.1:8766/pg/";
        const int MemberID = 1, DuesID = 1;

        static void Main()
        {
            Console.WriteLine("Club years:");
            Print(cls_Master.getyearlistnew().Tables[0], "FinanceYear", "is_selected");

            Console.WriteLine("Fee rows of member " + MemberID + ":");
            DataTable fees = cls_membershipdues.getMembershipduesMemberDetails(MemberID, DuesID).Tables[0];
            Print(fees, "Pk_membership_member_fees_id", "purpose", "amount", "is_paid");
            // Precondition: the member has at least one fee row for DuesID, or Rows[0] throws;
            // only this first row is paid, even when there are several.
            DataRow fee = fees.Rows[0];

            // It has the column layout that the tests pass to Create_order, but no rows.
            DataTable vendors = new DataTable();
            vendors.Columns.Add("vendor_id");
            vendors.Columns.Add("Amount");
            vendors.Columns.Add("percentage");
            cls_membershipdues.Root root = cls_membershipdues.Create_order(CashfreeUrl, "orders", MemberID.ToString(), Convert.ToString(fee["MobileNumber"]),
                Convert.ToString(fee["EmailID"]), Convert.ToString(fee["member_name"]), Convert.ToDecimal(fee["amount"]),
                "DUES-" + DateTime.Now.ToString("yyyyMMddHHmmss"), vendors, "http://127.0.0.1/return", "http://127.0.0.1/notify");
            // A null root means no answer came; the tests show this for a port where nothing
            // listens. A root without an Order carries the gateway's error in ApplicationError.
            if (root == null || root.Order == null)
            {
                Console.WriteLine("Order refused: " + (root == null ? "no answer" : root.ApplicationError.message));
                return;
            }
            cls_membershipdues.Order order = root.Order;
            // Storing the order on the fee row is what lets GetMaster_Data find that row by
            // payment_session_id below.
            cls_membershipdues.Update_MembershipDues_PaymentDetails(order, Convert.ToInt32(fee["Pk_membership_member_fees_id"]), 1, DuesID, MemberID);
            Console.WriteLine("New order: " + order.order_id + ", amount " + order.order_amount + ", payment_session_id " + order.payment_session_id);

            Console.WriteLine("Fee row of that order:");
            // Type 1 looks up membership-fee rows; the tests use 2 for event registrations.
            Print(cls_payment.GetMaster_Data(1, order.payment_session_id).Tables[0], "Pk_membership_member_fees_id", "member_name", "amount", "cf_order_id", "order_id");
        }

        /// <summary>
        /// Prints one line per row with the named columns only; a name that is not a column of the
        /// table makes the row indexer throw.
        /// </summary>
        static void Print(DataTable table, params string[] columns)
        {
            foreach (DataRow dr in table.Rows)
            {
                foreach (string column in columns)
                    Console.Write("  " + column + "=" + dr[column]);
                Console.WriteLine();
            }
        }
    }
}
