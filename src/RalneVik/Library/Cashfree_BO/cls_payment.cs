/*
 * Reads payment master data through a stored procedure and defines the gateway's order JSON shapes
 * for general payments. GetMaster_Data passes a transaction type and session id to the procedure
 * and returns its tables unchanged, rethrowing errors. The nested classes mirror JSON key names
 * for Json.NET. Unlike the dues classes, Root here is the order itself, with cf_order_id as a
 * string and a cart_details field.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using RalneVik.Library.DBHelper;
using RalneVik.Library.Utilities;
using MySqlHelper = RalneVik.Library.DBHelper.MySqlHelper;

namespace RalneVik.Library.Cashfree_BO
{
    public class cls_payment
    {
        /// <summary>
        /// Runs on GlobalVars.strConn; the "?p_" names must match the procedure's parameters, which
        /// MySQL binds by name.
        /// </summary>
        public static System.Data.DataSet GetMaster_Data(int TransactionType, string SessionID)
        {
            DataSet ds_profileData = new DataSet();
            try
            {
                MySqlParameter[] mySqlParams = new MySqlParameter[2];

                mySqlParams[0] = new MySqlParameter("?p_TransactionType", TransactionType);
                mySqlParams[1] = new MySqlParameter("?p_SessionID", SessionID);

                return MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_cashfree_Payment_GetMaster_Data", mySqlParams);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Customer block with typed string contact fields; the bank fields are object so a null or
        /// any other JSON value deserializes without error.
        /// </summary>
        public class CustomerDetails
        {
            public string customer_id { get; set; }
            public string customer_email { get; set; }
            public string customer_phone { get; set; }
            public string customer_name { get; set; }
            public object customer_bank_account_number { get; set; }
            public object customer_bank_ifsc { get; set; }
            public object customer_bank_code { get; set; }
            public object customer_uid { get; set; }
        }

        public class OrderMeta
        {
            public string return_url { get; set; }
            public object notify_url { get; set; }
            public object payment_methods { get; set; }
        }

        public class OrderSplit
        {
            public string vendor_id { get; set; }
            public object amount { get; set; }
            public object percentage { get; set; }
            public object tags { get; set; }
        }

        /// <summary>
        /// The order body itself rather than a wrapper, so an error reply must be detected by the
        /// caller, for example by a missing order_status. The DateTime fields throw on unparseable
        /// date strings.
        /// </summary>
        public class Root
        {
            public string cf_order_id { get; set; }
            public string order_id { get; set; }
            public string entity { get; set; }
            public string order_currency { get; set; }
            public double order_amount { get; set; }
            public string order_status { get; set; }
            public string payment_session_id { get; set; }
            public DateTime order_expiry_time { get; set; }
            public object order_note { get; set; }
            public DateTime created_at { get; set; }
            public List<OrderSplit> order_splits { get; set; }
            public CustomerDetails customer_details { get; set; }
            public OrderMeta order_meta { get; set; }
            public object order_tags { get; set; }
            public object cart_details { get; set; }
        }
    }
}
