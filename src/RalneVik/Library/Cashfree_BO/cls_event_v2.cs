/*
 * Wraps an event payment-link flow around MySQL stored procedures and a payment gateway's orders
 * API. The read methods return DataSets of districts, clubs, members and one member's
 * registration, and AddupdateEventPaymentlinkMemberdetails stores a registration. Create_order
 * posts an order with vendor splits to the gateway. Update_EventPaymentlink_PaymentDetails copies
 * the returned Order onto the registration row named by pk_memberpayment_id, and
 * UpdateMembershipduespaidflag records the payment status against that same row. The nested Root,
 * Order, Settlements and ApplicationError classes are the JSON shapes the gateway response is
 * parsed into, and the class holds no state between calls.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using RalneVik.Library.DBHelper;
using RalneVik.Library.Utilities;
using MySqlHelper = RalneVik.Library.DBHelper.MySqlHelper;

namespace RalneVik.Library.Cashfree_BO
{
    public class cls_event_v2
    {
        /// <summary>
        /// Runs the district-list procedure for one payment link and rewrites the image columns of
        /// the third result table into full paths. Each non-blank purposelogo, purposeeventimage
        /// and Background_image value gets the imgPath app setting plus
        /// Documents/EventPaymentlink_V2/ put in front of it, so a.png becomes imgPath +
        /// Documents/EventPaymentlink_V2/a.png. The procedure must return at least three tables,
        /// because Tables[2] is read without a check.
        /// </summary>
        public static DataSet EventpaymentlinkDistrictlist(int Fk_paymentID)
        {
            DataSet ds = new DataSet();
            try
            {
                MySqlParameter[] spParam = new MySqlParameter[3];
                spParam[0] = new MySqlParameter("?p_Fk_paymentID", Fk_paymentID);

                ds = MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "web_cashfree_event_EventpaymentlinkDistrictlist", spParam);
              
                // The rows are edited in place, so the returned DataSet carries the rewritten
                // values, while tables 0 and 1 come back as the procedure produced them.
                foreach (DataRow dr in ds.Tables[2].Rows)
                {
                    if (!string.IsNullOrWhiteSpace(dr["purposelogo"].ToString()))
                    {
                        dr["purposelogo"] = ConfigurationManager.AppSettings["imgPath"] + "Documents/EventPaymentlink_V2/" + dr["purposelogo"].ToString() + "";
                    }
                    else
                    {
                        // Only the logo falls back to a placeholder path; the event and background
                        // image columns become empty strings when blank.
                        dr["purposelogo"] = "~/images/No_ImagesGallery.png";
                    }
                    if (!string.IsNullOrWhiteSpace(dr["purposeeventimage"].ToString()))
                    {
                        dr["purposeeventimage"] = ConfigurationManager.AppSettings["imgPath"] + "Documents/EventPaymentlink_V2/" + dr["purposeeventimage"].ToString() + "";
                    }
                    else
                    {
                        dr["purposeeventimage"] = "";
                    }
                    if (!string.IsNullOrWhiteSpace(dr["Background_image"].ToString()))
                    {
                        dr["Background_image"] = ConfigurationManager.AppSettings["imgPath"] + "Documents/EventPaymentlink_V2/" + dr["Background_image"].ToString() + "";
                    }
                    else
                    {
                        dr["Background_image"] = "";
                    }
                }

                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the clubs of one district for one payment link exactly as the procedure produces
        /// them, with no post-processing.
        /// </summary>
        public static DataSet EventpaymentlinkBindClublist_new(int Fk_paymentID, int fk_district_master_id)
        {
            DataSet ds = new DataSet();
            try
            {
                MySqlParameter[] spParam = new MySqlParameter[2];
                spParam[0] = new MySqlParameter("?p_Fk_paymentID", Fk_paymentID);
                spParam[1] = new MySqlParameter("?p_fk_district_master_id", fk_district_master_id);

                return MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "web_cashfree_event_paymentlinkBindClublist_new", spParam);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the member list for one payment link, filtered by club, passing the procedure's
        /// DataSet through unchanged.
        /// </summary>
        public static DataSet getEventpaymentlink_memberlist(int Fk_paymentID, int Filter_Fk_club_id)
        {
            DataSet ds = new DataSet();
            try
            {
                MySqlParameter[] spParam = new MySqlParameter[2];
                spParam[0] = new MySqlParameter("?p_Fk_paymentID", Fk_paymentID);
                spParam[1] = new MySqlParameter("?p_Filter_Fk_club_id", Filter_Fk_club_id);
                return MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "web_cashfree_event_getEventpaymentlink_memberlist_v2", spParam);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Looks up the registration details of one member profile on one payment link.
        /// </summary>
        public static DataSet getEventpaymentlinkDetails(int Fk_member_master_profile_id, int fk_payment_id)
        {
            DataSet ds = new DataSet();
            try
            {
                MySqlParameter[] spParam = new MySqlParameter[2];
                spParam[0] = new MySqlParameter("?p_Fk_member_master_profile_id", Fk_member_master_profile_id);
                spParam[1] = new MySqlParameter("?p_fk_payment_id", fk_payment_id);

                return MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "web_cashfree_event_getEventpaymentlinkDetails", spParam);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Saves or updates one member's registration for a payment link. The 23 parameters map one
        /// to one onto the procedure's inputs. A database error is thrown to the caller.
        /// </summary>
        public static DataSet AddupdateEventPaymentlinkMemberdetails(int pk_memberpayment_id, int fk_paymentlink_id, int Fk_member_master_profile_id,string member_name,int fk_countrycode_id, string MobileNumber, string EmailID, int fk_tshirtsize_id, int Fk_foodTypeId, string partnername, int countryid, string partnermobilenumber, string partneremailid, string partnergender, string remark, string DistrictNumber, string Clubname, decimal amount, string remark1, string remark2 ,int fk_designation_id , string transaction_id, int Tfk_registration_type_id)
        {
            DataSet dsuserdetails = new DataSet();
            try
            {
                MySqlParameter[] spParam = new MySqlParameter[23];
                spParam[0] = new MySqlParameter("?p_pk_memberpayment_id", pk_memberpayment_id);
                spParam[1] = new MySqlParameter("?p_fk_paymentlink_id", fk_paymentlink_id);
                spParam[2] = new MySqlParameter("?p_Fk_member_master_profile_id", Fk_member_master_profile_id);
                spParam[3] = new MySqlParameter("?p_member_name", member_name);
                spParam[4] = new MySqlParameter("?p_fk_countrycode_id", fk_countrycode_id);
                spParam[5] = new MySqlParameter("?p_MobileNumber", MobileNumber);
                spParam[6] = new MySqlParameter("?p_EmailID", EmailID);
                spParam[7] = new MySqlParameter("?p_fk_tshirtsize_id", fk_tshirtsize_id);
                spParam[8] = new MySqlParameter("?p_Fk_foodTypeId", Fk_foodTypeId);
                spParam[9] = new MySqlParameter("?p_partnername", partnername);
                spParam[10] = new MySqlParameter("?p_countryid", countryid);
                spParam[11] = new MySqlParameter("?p_partnermobilenumber", partnermobilenumber);
                spParam[12] = new MySqlParameter("?p_partneremailid", partneremailid);
                spParam[13] = new MySqlParameter("?p_partnergender", partnergender);
                spParam[14] = new MySqlParameter("?p_remark", remark);
                spParam[15] = new MySqlParameter("?p_DistrictNumber", DistrictNumber);
                spParam[16] = new MySqlParameter("?p_Clubname", Clubname);
                spParam[17] = new MySqlParameter("?p_amount", amount);
                spParam[18] = new MySqlParameter("?p_remark1", remark1);
                spParam[19] = new MySqlParameter("?p_remark2", remark2);
                spParam[20] = new MySqlParameter("?p_fk_designation_id", @fk_designation_id);
                spParam[21] = new MySqlParameter("?p_transaction_id", @transaction_id);
                spParam[22] = new MySqlParameter("?p_fk_registration_type_id", Tfk_registration_type_id);
                dsuserdetails = MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "web_cashfree_event_AddupdateEventPaymentlinkMemberdetails", spParam);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dsuserdetails;
        }
        /// <summary>
        /// Copies the fields of a gateway Order onto the registration row identified by
        /// pk_memberpayment_id. obj must not be null, but its payments, refunds and settlements
        /// objects may be: each missing one is sent as an empty URL string instead of being
        /// dereferenced.
        /// </summary>
        public static DataSet Update_EventPaymentlink_PaymentDetails(Order obj, int pk_memberpayment_id)
        {
            DataSet dsuserdetails = new DataSet();
            try
            {
                MySqlParameter[] spParam = new MySqlParameter[15];
                spParam[0] = new MySqlParameter("?p_pk_memberpayment_id", pk_memberpayment_id);
                spParam[1] = new MySqlParameter("?p_cf_order_id", obj.cf_order_id);
                spParam[2] = new MySqlParameter("?p_created_at", obj.created_at);
                spParam[3] = new MySqlParameter("?p_entity", obj.entity);
                spParam[4] = new MySqlParameter("?p_order_amount", obj.order_amount);
                spParam[5] = new MySqlParameter("?p_order_currency", obj.order_currency);
                spParam[6] = new MySqlParameter("?p_order_expiry_time", obj.order_expiry_time);
                spParam[7] = new MySqlParameter("?p_order_id", obj.order_id);
                spParam[8] = new MySqlParameter("?p_order_note", obj.order_note);
                spParam[9] = new MySqlParameter("?p_order_status", obj.order_status);
                spParam[10] = new MySqlParameter("?p_order_tags", obj.order_tags);
                spParam[11] = new MySqlParameter("?p_payment_session_id", obj.payment_session_id);
                spParam[12] = new MySqlParameter("?p_payments_url", (obj.payments == null ? "" : obj.payments.url));
                spParam[13] = new MySqlParameter("?p_refunds_url", (obj.refunds == null ? "" : obj.refunds.url));
                spParam[14] = new MySqlParameter("?p_settlements_url", (obj.settlements == null ? "" : obj.settlements.url));
                // This write goes through GlobalVars.strTBWSAppConn, whereas the other database
                // methods here use GlobalVars.strConn, so the two strings may point at different
                // databases.
                dsuserdetails = MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Web_cash_free_Update_EventPaymentlink_PaymentDetails_v2", spParam);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dsuserdetails;
        }
        /// <summary>
        /// Posts a new order to URL + Method. Returns a Root holding either the parsed Order or the
        /// gateway's error, and returns null for any other failure, such as a WebException with no
        /// response.
        /// </summary>
        public static Root Create_order(string URL, string Method, string customer_id_As_MemberID,string customer_phone_As_Memberphone
            , string customer_email_As_Memberemail, string customer_name_As_Membername, decimal order_amount, string order_id,DataTable Dt_VendorDetails,string var_return_url,string var_notify_url)
        {
            string json = "";
            Root order = new Root();
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // URL and Method are joined with no separator, so one of them has to supply the
                // slash between them.
                var httpWebRequest = WebRequest.Create(URL + Method) as HttpWebRequest;
                httpWebRequest.PreAuthenticate = true;
                httpWebRequest.ContentType = "application/json";
                // The client id, secret and API version come from app settings. A missing key
                // makes ToString throw a NullReferenceException, which the general catch turns
                // into a null result.
                httpWebRequest.Headers.Add("x-client-id", ConfigurationManager.AppSettings["cashfree_x_client_id"].ToString());
                httpWebRequest.Headers.Add("x-client-secret", ConfigurationManager.AppSettings["cashfree_x_client_secret"].ToString());
                httpWebRequest.Headers.Add("x-api-version", ConfigurationManager.AppSettings["cashfree_x_api_version"].ToString());
                httpWebRequest.Method = "POST";

                // Builds the items of the order_splits array. A row with a non-blank Amount
                // becomes a vendor_id plus amount pair, and any other row is split by percentage
                // with amount sent as null. Two rows, V1 with Amount 100 and V2 with percentage
                // 10, give {"vendor_id":"V1","amount": 100},{"vendor_id":"V2","amount":
                // null,"percentage": 10}. An empty table gives an empty array.
                StringBuilder vendor = new StringBuilder();
                if (Dt_VendorDetails.Rows.Count > 0)
                {
                    foreach (DataRow dr in Dt_VendorDetails.Rows)
                    {
                        // Amount and percentage are written as raw text, not passed through
                        // JsonText, so their cell text must already be a valid JSON number.
                        if (!string.IsNullOrWhiteSpace(dr["Amount"].ToString()))
                        {
                            vendor.Append("{\"vendor_id\":" + JsonText(dr["vendor"].ToString()) + ",\"amount\": " + dr["Amount"].ToString() + "}");
                            // Every item is followed by a comma; the TrimEnd(',') in the body
                            // below removes the one after the last item.
                            vendor.Append(",");
                        }
                        else
                        {
                            vendor.Append("{\"vendor_id\":" + JsonText(dr["vendor"].ToString()) + ",\"amount\": null,\"percentage\": " + dr["percentage"].ToString() + "}");
                            vendor.Append(",");
                        }
                    }
                }

                // The body is assembled by hand. String values go through JsonText so that quotes
                // and backslashes are escaped, order_amount is written as the decimal's text, and
                // the currency is fixed to INR.
                json = "{\"customer_details\":{\"customer_id\":" + JsonText(customer_id_As_MemberID) + ",\"customer_phone\":" + JsonText(customer_phone_As_Memberphone) + ",\"customer_email\": " + JsonText(customer_email_As_Memberemail) + ",\"customer_name\": " + JsonText(customer_name_As_Membername) + "},\"order_currency\": \"INR\",\"order_amount\": " + order_amount + ",\"order_id\":" + JsonText(order_id) + ",\"order_splits\": [" + vendor.ToString().TrimEnd(',') + "],\"order_meta\":{\"return_url\":" + JsonText(var_return_url) + ",\"notify_url\":" + JsonText(var_notify_url) + "}}";


                // Writing and closing the request stream sends the body, and GetResponse then
                // waits for the gateway's answer. A non-success status raises a WebException,
                // which is handled by the catches below.
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(json);
                    streamWriter.Flush();
                    streamWriter.Close();

                    var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (var stream = httpResponse.GetResponseStream())
                    {
                        string successresult = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                        order.Order = JsonConvert.DeserializeObject<Order>(successresult);
                        // A success body that parses but carries no order_status is taken as an
                        // error payload. In that case Order is cleared and the same text is parsed
                        // again as ApplicationError.
                        if (string.IsNullOrWhiteSpace(order.Order.order_status))
                        {
                            order.Order = null;
                            order.ApplicationError = JsonConvert.DeserializeObject<ApplicationError>(successresult);
                        }
                    }
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // Reached only when the gateway answered with an error status and a body. Order
                // stays null and ApplicationError is filled, so a caller can tell the outcomes
                // apart by which property is set.
                using (WebResponse response = ex.Response)
                {
                    HttpWebResponse httpResponse = (HttpWebResponse)response;
                    // The HTTP status code goes only to the console and is not stored on the
                    // returned Root.
                    Console.WriteLine("Error code: {0}", httpResponse.StatusCode);
                    using (Stream data = response.GetResponseStream())
                    {
                        string errorresult = new StreamReader(data, Encoding.UTF8).ReadToEnd();
                        order.Order = null;
                        order.ApplicationError = JsonConvert.DeserializeObject<ApplicationError>(errorresult);
                    }
                }


            }
            catch (Exception ex)
            {
                // Any other exception lands here and discards the partly filled Root. This
                // includes a null vendor table, a missing Amount, vendor or percentage column, or
                // a response body that cannot be parsed.
                order = null;
            }
            return order;
        }
        /// <summary>
        /// Quotes and escapes a value as a JSON string literal, turning null into an empty string
        /// so an absent field is sent as "" rather than JSON null. For example, the text A"B
        /// becomes "A\"B".
        /// </summary>
        private static string JsonText(string value)
        {
            return JsonConvert.ToString(value ?? "");
        }
        /// <summary>
        /// Records the payment status against the member payment row and both order IDs. A
        /// database error is thrown to the caller.
        /// </summary>
        public static DataSet UpdateMembershipduespaidflag(int fk_memberpayment_id, string cf_order_id, string payment_status, string order_id)
        {
            DataSet ds1 = new DataSet();
            try
            {

                MySqlParameter[] spParam = new MySqlParameter[4];
                spParam[0] = new MySqlParameter("?p_fk_memberpayment_id", fk_memberpayment_id);
                spParam[1] = new MySqlParameter("?p_cf_order_id", cf_order_id);
                spParam[2] = new MySqlParameter("?p_payment_status", payment_status);
                spParam[3] = new MySqlParameter("?p_order_id", order_id);

                // Uses GlobalVars.strConn, like the registration insert, and not the
                // strTBWSAppConn used when storing order details.
                ds1 = MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_cashfree_Update_event_paymentlink_paidflag_v2", spParam);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ds1;
        }
        /// <summary>
        /// Result of Create_order. On success it holds Order and leaves ApplicationError null; on a
        /// gateway error it holds ApplicationError with Order null.
        /// </summary>
        public class Root
        {
            public Order Order { get; set; }
            public ApplicationError ApplicationError { get; set; }
        }
        /// <summary>
        /// Gateway order deserialized by Json.NET, whose property names here match the JSON field
        /// names directly. Customer details, meta, splits, payments and refunds reuse
        /// cls_membershipdues types, while settlements uses the local Settlements class. order_note
        /// and order_tags are typed object and passed to the database unconverted.
        /// </summary>
        public class Order
        {
            public long cf_order_id { get; set; }
            public DateTime created_at { get; set; }
            public cls_membershipdues.CustomerDetails customer_details { get; set; }
            public string entity { get; set; }
            public double order_amount { get; set; }
            public string order_currency { get; set; }
            public DateTime order_expiry_time { get; set; }
            public string order_id { get; set; }
            public cls_membershipdues.OrderMeta order_meta { get; set; }
            public object order_note { get; set; }
            public List<cls_membershipdues.OrderSplit> order_splits { get; set; }

            public string order_status { get; set; }
            public object order_tags { get; set; }
            public string payment_session_id { get; set; }
            public cls_membershipdues.Payments payments { get; set; }
            public cls_membershipdues.Refunds refunds { get; set; }
            public Settlements settlements { get; set; }

        }
        public class Settlements
        {
            public string url { get; set; }
        }
        /// <summary>
        /// Error body from the gateway. It is filled either from a response with an error status,
        /// or from a success body that has no order_status.
        /// </summary>
        public class ApplicationError
        {
            public string message { get; set; }
            public string code { get; set; }
            public string type { get; set; }
        }
    }
}
