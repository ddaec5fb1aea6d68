/*
 * Reads and writes membership-dues payment data through MySQL stored procedures, and creates
 * payment orders on an HTTP payment gateway. Create_order posts a JSON order built from member
 * details and a vendor split table. It returns a Root that holds either the parsed Order or the
 * gateway's ApplicationError, or returns null when no gateway reply could be read. A successful
 * Order is what Update_MembershipDues_PaymentDetails writes to the fee row, so it must be non-null
 * there, and UpdateMembershipduespaidflag records a payment status against the same dues and fee
 * ids. Each method picks one of two GlobalVars connection strings.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using RalneVik.Library.DBHelper;
using RalneVik.Library.Utilities;
using MySqlHelper = RalneVik.Library.DBHelper.MySqlHelper;
using Newtonsoft.Json;
using System.Configuration;

namespace RalneVik.Library.Cashfree_BO
{
    /// <summary>
    /// Data access and payment-order helpers for membership dues. Lookups and updates rethrow
    /// their errors.
    /// </summary>
    public class cls_membershipdues
    {
        /// <summary>
        /// Runs the member-details procedure on GlobalVars.strConn with the profile id and dues id,
        /// and returns its tables unchanged; the table layout is whatever the procedure returns.
        /// </summary>
        public static System.Data.DataSet getMembershipduesMemberDetails(int Fk_member_master_profile_id, int fk_Membershipdues_id)
        {
            DataSet ds_profileData = new DataSet();
            try
            {
                MySqlParameter[] mySqlParams = new MySqlParameter[2];

                // The "?p_" names must match the procedure's parameter names, because MySQL binds
                // stored-procedure parameters by name, not by position in this array.
                mySqlParams[0] = new MySqlParameter("?p_Fk_member_master_profile_id", Fk_member_master_profile_id);
                mySqlParams[1] = new MySqlParameter("?p_fk_Membershipdues_id", fk_Membershipdues_id);

                return MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_cashfree_getMembershipduesMemberDetails", mySqlParams);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Customer block of a deserialized gateway order. Fields typed object accept any JSON
        /// value, such as null, a string or a number, without failing deserialization.
        /// </summary>
        public class CustomerDetails
        {
            public string customer_id { get; set; }
            public object customer_name { get; set; }
            public object customer_email { get; set; }
            public string customer_phone { get; set; }
            public object customer_uid { get; set; }
        }

        /// <summary>
        /// Order metadata as returned by the gateway; Create_order sends only return_url and
        /// notify_url in this block.
        /// </summary>
        public class OrderMeta
        {
            public object return_url { get; set; }
            public object notify_url { get; set; }
            public object payment_methods { get; set; }
        }

        /// <summary>
        /// One vendor split as returned by the gateway; Create_order sends either amount or
        /// percentage for each vendor.
        /// </summary>
        public class OrderSplit
        {
            public string vendor_id { get; set; }
            public object amount { get; set; }
            public object percentage { get; set; }
            public object tags { get; set; }
        }

        public class Payments
        {
            public string url { get; set; }
        }

        public class Refunds
        {
            public string url { get; set; }
        }

        /// <summary>
        /// Result of Create_order. On a successful reply Order is set and ApplicationError stays
        /// null; when the gateway answers with an error body, Order is null and ApplicationError is
        /// parsed from that body.
        /// </summary>
        public class Root
        {
            public Order Order { get; set; }
            public ApplicationError ApplicationError { get; set; }
        }

        /// <summary>
        /// Mirrors the gateway's order JSON, so property names must stay exactly as the JSON keys
        /// for Json.NET to fill them. The DateTime fields make deserialization throw if the reply
        /// holds a date string Json.NET cannot parse.
        /// </summary>
        public class Order
        {
            public long cf_order_id { get; set; }
            public DateTime created_at { get; set; }
            public CustomerDetails customer_details { get; set; }
            public string entity { get; set; }
            public double order_amount { get; set; }
            public string order_currency { get; set; }
            public DateTime order_expiry_time { get; set; }
            public string order_id { get; set; }
            public OrderMeta order_meta { get; set; }
            public object order_note { get; set; }
            public List<OrderSplit> order_splits { get; set; }
            public string order_status { get; set; }
            public object order_tags { get; set; }
            public string payment_session_id { get; set; }
            public Payments payments { get; set; }
            public Refunds refunds { get; set; }
            public Settlements settlements { get; set; }
        }

        public class Settlements
        {
            public string url { get; set; }
        }

        /// <summary>
        /// Error body from the gateway. It is filled either from a 2xx reply with no order_status
        /// or from the body of a failed HTTP status.
        /// </summary>
        public class ApplicationError
        {
            public string message { get; set; }
            public string code { get; set; }
            public string type { get; set; }
        }


        /// <summary>
        /// Loads a dues record and its member list on strConn, then turns the image file names in
        /// table 1 into full URLs. The procedure must return at least two tables, or indexing
        /// Tables[1] throws and the error is rethrown.
        /// </summary>
        public static System.Data.DataSet GetMembershipDuesMemberlistAndDetails(int pk_Membershipdues_id)
        {
            DataSet ds = new DataSet();
            try
            {
                MySqlParameter[] mySqlParams = new MySqlParameter[1];
                mySqlParams[0] = new MySqlParameter("?p_Fk_Membershipdues_id", pk_Membershipdues_id);
                ds = MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_cashfree_membershpdues_GetMembershipDuesMemberlistAndDetails", mySqlParams);

                // Only the rows of table 1 are rewritten; the other tables are returned as the
                // procedure produced them.
                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    // DBNull.ToString() gives an empty string, so a NULL column takes the else
                    // branch. Example: with imgPath "X/" and purposelogo "a.png", the value
                    // becomes "X/Documents/Paymentlink/user/a.png"; a blank logo becomes the
                    // placeholder image path.
                    if (!string.IsNullOrWhiteSpace(row["purposelogo"].ToString()))
                        row["purposelogo"] = ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user/" + row["purposelogo"].ToString();
                    else
                        row["purposelogo"] = "~/images/No_ImagesGallery.png";

                    // Unlike the logo, a blank event image becomes an empty string rather than a
                    // placeholder, and the same holds for Background_image below.
                    if (!string.IsNullOrWhiteSpace(row["purposeeventimage"].ToString()))
                        row["purposeeventimage"] = ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user/" + row["purposeeventimage"].ToString();
                    else
                        row["purposeeventimage"] = "";

                    if (!string.IsNullOrWhiteSpace(row["Background_image"].ToString()))
                        row["Background_image"] = ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user/" + row["Background_image"].ToString();
                    else
                        row["Background_image"] = "";
                }

                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Sends a POST to URL + Method with the order as JSON and parses the reply into a Root.
        /// The two strings are joined as given, so any separator between them must already be in
        /// one of them. A missing app setting, a null vendor table or a bad vendor value throws
        /// inside the try, and the method then returns null.
        /// </summary>
        public static Root Create_order(string URL,
                        string Method,
                        string customer_id_As_MemberID,
                        string customer_phone_As_Memberphone,
                        string customer_email_As_Memberemail,
                        string customer_name_As_Membername,
                        decimal order_amount,
                        string order_id,
                        DataTable Dt_VendorDetails,
                        string var_return_url,
                        string var_notify_url
            )
        {
            string json_Param = "";
            Root ObjRoot = new Root();
            try
            {
                // ServicePointManager.SecurityProtocol is process-wide, so this sets TLS 1.2 for
                // every later connection in the process, not just this request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = WebRequest.Create(URL + Method) as HttpWebRequest;
                httpWebRequest.PreAuthenticate = true;
                httpWebRequest.ContentType = "application/json";
                // The client id, secret and API version come from appSettings; if a key is absent,
                // calling ToString() on null throws and the method returns null.
                httpWebRequest.Headers.Add("x-client-id", System.Configuration.ConfigurationManager.AppSettings["cashfree_x_client_id"].ToString());
                httpWebRequest.Headers.Add("x-client-secret", System.Configuration.ConfigurationManager.AppSettings["cashfree_x_client_secret"].ToString());
                httpWebRequest.Headers.Add("x-api-version", System.Configuration.ConfigurationManager.AppSettings["cashfree_x_api_version"].ToString());
                httpWebRequest.Method = "POST";

                List<object> lst_vendordetalis = new List<object>();
                // Builds order_splits from the vendor table: a row with an Amount sends a fixed
                // amount, and a row with a blank Amount sends amount null plus its percentage. An
                // empty table sends an empty array.
                if (Dt_VendorDetails.Rows.Count > 0)
                {
                    foreach (DataRow row in Dt_VendorDetails.Rows)
                    {
                        if (!string.IsNullOrWhiteSpace(row["Amount"].ToString()))
                        {
                            // The two anonymous shapes differ, so the list is typed object to hold
                            // both. Json.NET includes nulls by default, so the percentage rows
                            // carry "amount": null explicitly.
                            lst_vendordetalis.Add(new
                            {
                                vendor_id = row["vendor_id"].ToString(),
                                amount = Convert.ToDecimal(row["Amount"])
                            });
                        }
                        else
                        {
                            // A blank percentage in such a row makes Convert.ToDecimal throw,
                            // which ends the whole call with a null result.
                            lst_vendordetalis.Add(new
                            {
                                vendor_id = row["vendor_id"].ToString(),
                                amount = (decimal?)null,
                                percentage = Convert.ToDecimal(row["percentage"])
                            });
                        }
                    }
                }

                // The JSON keys come from the anonymous member names, so renaming a member changes
                // the request body. The currency is always INR, and order_amount is sent as the
                // decimal passed in.
                json_Param = JsonConvert.SerializeObject(new
                {
                    customer_details = new
                    {
                        customer_id = customer_id_As_MemberID,
                        customer_phone = customer_phone_As_Memberphone,
                        customer_email = customer_email_As_Memberemail,
                        customer_name = customer_name_As_Membername
                    },
                    order_currency = "INR",
                    order_amount = order_amount,
                    order_id = order_id,
                    order_splits = lst_vendordetalis,
                    order_meta = new
                    {
                        return_url = var_return_url,
                        notify_url = var_notify_url
                    }
                });


                // The body has to be written and its stream closed before GetResponse is called.
                // Closing the writer also closes the request stream.
                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(json_Param);
                    streamWriter.Flush();
                    streamWriter.Close();
                    using (Stream stream = (httpWebRequest.GetResponse() as HttpWebResponse).GetResponseStream())
                    {
                        // A 2xx body is first read as an Order. A body without order_status is
                        // treated as an error shape and parsed again as ApplicationError.
                        string text = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                        ObjRoot.Order = JsonConvert.DeserializeObject<Order>(text);
                        // If the body deserializes to null, for example the literal null, reading
                        // order_status throws and the generic catch returns null.
                        if (string.IsNullOrWhiteSpace(ObjRoot.Order.order_status))
                        {
                            ObjRoot.Order = null;
                            ObjRoot.ApplicationError = JsonConvert.DeserializeObject<ApplicationError>(text);
                        }
                    }
                }
            }
            catch (WebException webEx) when (webEx.Response != null)
            {
                // webEx.Response is null for failures with no response, such as DNS or timeout
                // errors. Those go to the generic catch below.
                using (WebResponse response = webEx.Response)
                {
                    // HttpWebRequest raises WebException for non-2xx statuses, with the reply
                    // attached. The status code goes only to the console, and the caller sees just
                    // the parsed error body.
                    HttpWebResponse httpResponse = (HttpWebResponse)response;
                    Console.WriteLine("Error code: {0}", httpResponse.StatusCode);
                    using (Stream stream = response.GetResponseStream())
                    {
                        string text = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                        ObjRoot.Order = null;
                        // An empty error body deserializes to null, which leaves both Order and
                        // ApplicationError null in the returned Root.
                        ObjRoot.ApplicationError = JsonConvert.DeserializeObject<ApplicationError>(text);
                    }
                }

            }
            catch (Exception ex)
            {
                // Every failure without a gateway response, such as a bad config, bad vendor data
                // or no answer, collapses to a null result with no detail.
                ObjRoot = null;
            }
            // A null result comes only from the generic catch; every path that read a gateway
            // reply returns a Root.
            return ObjRoot;
        }


        /// <summary>
        /// Stores the order returned by the service against the member's fee row. A database
        /// error, or a null order, is thrown to the caller.
        /// </summary>
        public static System.Data.DataSet Update_MembershipDues_PaymentDetails(Order obj, 
                                                                                int Pk_membership_member_fees_id,
                                                                          int Feestypeflag,
                                                                          int Fk_membershipdues_id, 
                                                                          int Fk_member_master_profile_id
            )
        {
            DataSet ds = new DataSet();
            try
            {
                // Nineteen parameters: four ids, the fee type flag and the fields of the gateway
                // order. The profile id doubles as the modifier id at index 3.
                MySqlParameter[] mySqlParams = new MySqlParameter[19];
                mySqlParams[0] = new MySqlParameter("?p_Pk_membership_member_fees_id", Pk_membership_member_fees_id);
                mySqlParams[1] = new MySqlParameter("?p_Fk_membershipdues_id", Fk_membershipdues_id);
                mySqlParams[2] = new MySqlParameter("?p_Fk_member_master_profile_id", Fk_member_master_profile_id);
                mySqlParams[3] = new MySqlParameter("?p_Modifiedby", Fk_member_master_profile_id);
                mySqlParams[4] = new MySqlParameter("?p_Feestypeflag", Feestypeflag);
                mySqlParams[5] = new MySqlParameter("?p_cf_order_id", obj.cf_order_id);
                mySqlParams[6] = new MySqlParameter("?p_created_at", obj.created_at);
                mySqlParams[7] = new MySqlParameter("?p_entity", obj.entity);
                mySqlParams[8] = new MySqlParameter("?p_order_amount", obj.order_amount);
                mySqlParams[9] = new MySqlParameter("?p_order_currency", obj.order_currency);
                mySqlParams[10] = new MySqlParameter("?p_order_expiry_time", obj.order_expiry_time);
                mySqlParams[11] = new MySqlParameter("?p_order_id", obj.order_id);
                mySqlParams[12] = new MySqlParameter("?p_order_note", obj.order_note);
                mySqlParams[13] = new MySqlParameter("?p_order_status", obj.order_status);
                mySqlParams[14] = new MySqlParameter("?p_order_tags", obj.order_tags);
                mySqlParams[15] = new MySqlParameter("?p_payment_session_id", obj.payment_session_id);
                // The nested links may be absent from the reply, so a null payments, refunds or
                // settlements object is stored as an empty string instead of throwing.
                mySqlParams[16] = new MySqlParameter("?p_payments_url", obj.payments == null ? "" : obj.payments.url);
                mySqlParams[17] = new MySqlParameter("?p_refunds_url", obj.refunds == null ? "" : obj.refunds.url);
                mySqlParams[18] = new MySqlParameter("?p_settlements_url", obj.settlements == null ? "" : obj.settlements.url);

                // Writes through GlobalVars.strTBWSAppConn, unlike the reads in this class, which
                // use strConn.
                ds = MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Web_cash_free_Update_MembershipDues_PaymentDetails", mySqlParams);
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;

        }


        /// <summary>
        /// Marks a due as paid from an order's payment status. Errors are thrown to the caller.
        /// </summary>
        public static System.Data.DataSet UpdateMembershipduespaidflag(int Fk_membershipdues_id,
                                                                          int Pk_membership_member_fees_id,
                                                                          int fk_membership_member_id, 
                                                                          int Feestype,
                                                                          string cf_order_id,
                                                                          string payment_status,
                                                                          string order_id
            )
        {
            DataSet ds = new DataSet();
            try
            {
                // cf_order_id is a string here while Order.cf_order_id is a long, so callers
                // convert it before passing it in.
                MySqlParameter[] mySqlParams = new MySqlParameter[7];

                mySqlParams[0] = new MySqlParameter("?p_Fk_membershipdues_id", Fk_membershipdues_id);
                mySqlParams[1] = new MySqlParameter("?p_Pk_membership_member_fees_id", Pk_membership_member_fees_id);
                mySqlParams[2] = new MySqlParameter("?p_fk_membership_member_id", fk_membership_member_id);
                mySqlParams[3] = new MySqlParameter("?p_Feestype", Feestype);
                mySqlParams[4] = new MySqlParameter("?p_cf_order_id", cf_order_id);
                mySqlParams[5] = new MySqlParameter("?p_payment_status", payment_status);
                mySqlParams[6] = new MySqlParameter("?p_order_id", order_id);

                // Runs on strConn; the returned tables are whatever the procedure selects after
                // the update.
                ds = MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_cashfree_UpdateMembershipduespaidflag", mySqlParams);
                return ds;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }


        /// <summary>
        /// Records a payment made outside the gateway against a fee row. The transaction id goes in
        /// as p_pid, the profile id as the modifier, and paymentdate is passed as text, so its
        /// format is left to the procedure.
        /// </summary>
        public static System.Data.DataSet Update_MembershipDues_PaymentDetails_foroffline_V2(int Pk_membership_member_fees_id,
                                                                          int Fk_membershipdues_id,
                                                                          int fk_member_master_profile_id,
                                                                          string transaction_id,
                                                                        int isonoffline,
                                                                        int Paymenttype,
                                                                        string bankname,
                                                                        string chequnumber,
                                                                        string photo,
                                                                        string givento, string BankTransactionID, string paymentdate, string remark)
        {
            DataSet ds = new DataSet();
            try
            {
                MySqlParameter[] mySqlParams = new MySqlParameter[13];
                mySqlParams[0] = new MySqlParameter("?p_Pk_membership_member_fees_id", Pk_membership_member_fees_id);
                mySqlParams[1] = new MySqlParameter("?p_Fk_membershipdues_id", Fk_membershipdues_id);
                mySqlParams[2] = new MySqlParameter("?p_Modifiedby", fk_member_master_profile_id);
                mySqlParams[3] = new MySqlParameter("?p_pid", transaction_id);
                mySqlParams[4] = new MySqlParameter("?p_isonoffline", isonoffline);
                mySqlParams[5] = new MySqlParameter("?p_Paymenttype", Paymenttype);
                mySqlParams[6] = new MySqlParameter("?p_bankname", bankname);
                mySqlParams[7] = new MySqlParameter("?p_chequnumber", chequnumber);
                mySqlParams[8] = new MySqlParameter("?p_photo", photo);
                mySqlParams[9] = new MySqlParameter("?p_givento", givento);
                mySqlParams[10] = new MySqlParameter("?p_BankTransactionID", BankTransactionID);
                mySqlParams[11] = new MySqlParameter("?p_paymentdate", paymentdate);
                mySqlParams[12] = new MySqlParameter("?p_remark", remark);

                // Runs on strTBWSAppConn, the same connection as the online payment-details update
                // above.
                ds = MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Web_cashfree_MembershipDues_PaymentDetails_foroffline_V2", mySqlParams);

                return ds;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

    }
}
