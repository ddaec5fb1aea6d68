/*
 * Static data-access methods for payment links, membership dues and district dues. Nearly every
 * method packs its arguments into named MySQL parameters, runs one stored procedure through
 * DBHelper.MySqlHelper, and returns a DataSet, an int read from an output parameter, or the
 * helper's own return value. Several read methods then walk one fixed result table and turn stored
 * image file names into full addresses built from the imgPath app setting. For club_image
 * thumbnails they also send an HTTP probe through CheckFile. Most methods rethrow database
 * failures, while a few catch them and return an empty DataSet or zero.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using MySql.Data.MySqlClient;
using RalneVik.Library.DBHelper;
using RalneVik.Library.Utilities;

namespace RalneVik.Library.ValvaVio_BO
{
    /// <summary>
    /// Combines instance properties shaped like a settlement record with static methods that never
    /// touch those properties, so every data-access call is made on the class itself without
    /// creating an object.
    /// </summary>
    public class cls_marketplace
    {

        #region Members

        /// <summary>
        /// The eight backing-field properties below carry the same names and types as the
        /// auto-properties of the nested sattlement class; amount is the only numeric one, and
        /// created is kept as a string, so no date parsing happens in this class.
        /// </summary>
        private string _settlement_id;
        public string settlement_id
        {
            get { return _settlement_id; }
            set { _settlement_id = value; }
        }
        private string _submerchant;
        public string submerchant
        {
            get { return _submerchant; }
            set { _submerchant = value; }
        }
        private string _created;
        public string created
        {
            get { return _created; }
            set { _created = value; }
        }
        /// <summary>
        /// Held as decimal rather than double, so an amount such as 10.10 keeps its exact decimal
        /// digits when copied into a MySqlParameter, as UpdateSettlementDetails does with its own
        /// amount argument.
        /// </summary>
        private decimal _amount;
        public decimal amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        private string _type;
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// success and message together form the outcome pair; a new instance starts with false and
        /// null until a caller sets them.
        /// </summary>
        private bool _success;
        public bool success
        {
            get { return _success; }
            set { _success = value; }
        }
        private string _message;
        public string message
        {
            get { return _message; }
            set { _message = value; }
        }
        /// <summary>
        /// Stored as a plain string property with no masking or clearing, so whatever token a
        /// caller assigns stays readable through the getter for the object's lifetime.
        /// </summary>
        private string _access_token;
        public string access_token
        {
            get { return _access_token; }
            set { _access_token = value; }
        }

        /// <summary>
        /// Auto-property twin of the outer class's settlement members, with the same eight names
        /// and types; from other code it is reached as cls_marketplace.sattlement.
        /// </summary>
        public class sattlement
        {

            #region Members

            public string settlement_id { get; set; }
            public string submerchant { get; set; }
            public string created { get; set; }
            public decimal amount { get; set; }
            public string type { get; set; }
            public bool success { get; set; }
            public string message { get; set; }
            public string access_token { get; set; }
            #endregion Members
        }

        /// <summary>
        /// Three-member result holder; a freshly constructed instance has fulfil and success both
        /// false and message null, so a caller that forgets to set them reports a negative outcome.
        /// </summary>
        public class Make_Fulfil_payment
        {
            #region Members
            public bool fulfil { get; set; }
            public bool success { get; set; }
            public string message { get; set; }
            #endregion Members
        }

        /// <summary>
        /// Flat holder for one payment record. Money fields such as amount, fees and total_taxes
        /// are strings, the two timestamps are DateTime and failure is an untyped object. Any
        /// numeric work on the money fields needs an explicit parse by the caller.
        /// </summary>
        public class PaymentDetails
        {
            #region Members
            public string id { get; set; }
            public bool status { get; set; }
            public string seller { get; set; }
            public string currency { get; set; }
            public string amount { get; set; }
            public string name { get; set; }
            public string email { get; set; }
            public string phone { get; set; }
            public string fees { get; set; }
            public string total_taxes { get; set; }
            public string instrument_type { get; set; }
            public string billing_instrument { get; set; }
            public string payout { get; set; }
            /// <summary>
            /// Typed as object so any shape, including null, can be stored without conversion;
            /// readers must cast or inspect it themselves.
            /// </summary>
            public object failure { get; set; }
            /// <summary>
            /// A DateTime property that is never assigned holds DateTime.MinValue rather than null,
            /// so "not set" and "set" can only be told apart by comparing against that value.
            /// </summary>
            public DateTime created_at { get; set; }
            public DateTime updated_at { get; set; }
            public string resource_uri { get; set; }
            /// <summary>
            /// success and message repeat the outcome pair used by the other holders in this class.
            /// </summary>
            public bool success { get; set; }
            public string message { get; set; }
            #endregion Members 
        }


        #endregion

        #region Get All Data For Lorvatia
        /// <summary>
        /// Get All data for instamojo link with sql query
        /// </summary>
        /// <returns></returns>
        public static DataSet getalllink(int fk_groupmaster_id)
        {
            // Replaced by the procedure's DataSet, so this empty instance is never what the caller
            // receives on the success path.
            DataSet dsGetAllData = new DataSet();
            try
            {
                // DateTime.Now is the server's local clock, so the year label below follows the
                // web server's time zone, not the database's.
                DateTime Cudate = Convert.ToDateTime(DateTime.Now);
                // July is the first month of the span. In a calendar year Y, July to December give
                // YearEnd Y+1 and YearStart Y. January to June of Y+1 give the same pair, so one
                // July-to-June span always maps to one label.
                int YearEnd = Cudate.Month >= 7 ? (Cudate.Year + 1) : Cudate.Year;
                int YearStart = (Cudate.Month >= 7 ? Cudate.Year + 1 : Cudate.Year) - 1;
                // Joined as "start-end" with a plain hyphen and no padding, for example "Y-(Y+1)"
                // written out as two four-digit years; the procedure receives it as p_SelectedYear
                // and must expect that exact format.
                string Selectedyearpassvariable = YearStart + "-" + YearEnd;
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_fk_groupmaster_id",fk_groupmaster_id),
                    new MySqlParameter("?p_SelectedYear",Selectedyearpassvariable),
                };

                // The loop below reads Tables[0] and the purposelogo, Fk_userID and club_image
                // columns. If the procedure returns no table or lacks one of those columns, the
                // indexer throws and the catch rethrows it.
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_getalllink", param);

                #region root -profile_image 

                // Cells are overwritten in place on the returned DataSet, so each touched row ends
                // in the Modified state; AcceptChanges is not called here.
                foreach (DataRow dr in dsGetAllData.Tables[0].Rows)
                {
                    // A database NULL arrives as DBNull, whose ToString() is "", so a NULL logo
                    // takes the same placeholder branch as an empty or blank one.
                    if (!String.IsNullOrWhiteSpace(dr["purposelogo"].ToString()))
                    {
                        // The address is imgPath + "Documents/Paymentlink/user" + Fk_userID + "/"
                        // + file. With Fk_userID 12 and file "a.png" this gives
                        // "<imgPath>Documents/Paymentlink/user12/a.png". No separator is inserted
                        // after imgPath, and a missing setting concatenates as "", leaving a
                        // relative path.
                        dr["purposelogo"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["purposelogo"].ToString();
                    }
                    else
                    {
                        // This fallback is an app-relative "~/" path, not an address under
                        // imgPath, so consumers of this column receive two different kinds of
                        // path.
                        dr["purposelogo"] = "~/images/No_ImagesGallery.png";
                    }
                    string strProfilePath = dr["club_image"].ToString();
                    // "nogroupimg.png" is treated like an empty value. The comparison is exact and
                    // case-sensitive, so a value such as "NoGroupImg.png" goes on to the
                    // address-building branch and to the HTTP probe.
                    if (strProfilePath == "" || strProfilePath == "nogroupimg.png" || string.IsNullOrWhiteSpace(strProfilePath))
                    {
                        dr["club_image"] = "";
                    }
                    else
                    {
                        // Club thumbnails live in one shared Documents/Group/thumb/ folder with no
                        // per-user subfolder, unlike the purpose images above.
                        dr["club_image"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Group/thumb/" + strProfilePath;
                        // Each row with a club image costs one blocking HEAD request before the
                        // next row is processed, so a list of N such rows waits for up to N round
                        // trips. Any failed probe, including one for a relative address when
                        // imgPath is unset, blanks the column.
                        if (!CheckFile(Convert.ToString(dr["club_image"])))
                        {
                            dr["club_image"] = "";
                        }
                    }
                }

                #endregion



                // Returned from inside the try, so callers only ever see a fully rewritten
                // DataSet; a failure part-way through the loop discards it.
                return dsGetAllData;
            }
            catch (Exception ex)
            {
                // Every failure, whether from the procedure, a missing table or a missing column,
                // reaches the caller; CheckFile itself never throws into this loop because it
                // catches everything.
                throw ex;
            }
        }

        #endregion

        /// <summary>
        /// Tests whether a URL answers an HTTP HEAD request. It returns true only when GetResponse
        /// completes without throwing, which happens for statuses the framework does not treat as
        /// errors, after any redirects it follows. Every exception gives false, including
        /// UriFormatException for a relative or malformed address and NotSupportedException for an
        /// unknown scheme.
        /// </summary>
        public static bool CheckFile(string url)
        {
            bool fileexist = false;
            System.Net.HttpWebResponse response = null;

            try
            {
                // No Timeout is set, so the framework default of 100 seconds applies to each
                // probe, and a slow image host can stall the calling list method for that long per
                // row.
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                // HEAD asks for headers only, so the image body is not downloaded just to learn
                // whether it exists.
                request.Method = "HEAD";

                response = (System.Net.HttpWebResponse)request.GetResponse();
                // Reached only when GetResponse returned, so true always comes with a response
                // object that the finally block will close.
                fileexist = true;
            }
            catch (Exception ex)
            {
                // An error status's response is closed too, so its connection goes back to the pool.
                (ex as System.Net.WebException)?.Response?.Close();
                // Any failure, from a 404 status to a DNS error, maps to the same false; callers
                // cannot tell a missing file from an unreachable server.
                fileexist = false;
            }
            finally
            {
                // Closing the successful response returns its connection for reuse; without this,
                // later probes to the same host could wait for a free connection.
                if (response != null)
                {
                    response.Close();
                }
            }
            // The result depends only on the HTTP exchange; nothing is cached, so the same URL is
            // probed again on every call.
            return fileexist;
        }


        #region members against which club link

        /// <summary>
        /// Same rewriting as getalllink, applied to Tables[0], plus the purposeeventimage and
        /// Background_image columns. Filter_Fk_club_id goes to the procedure unchanged, so whatever
        /// value means "no filter" is decided there, not here.
        /// </summary>
        public static DataSet getallmembersagainstlink(int Fk_paymentID,int fk_group_id,int Filter_Fk_club_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_paymentID",Fk_paymentID),
                    new MySqlParameter("?p_fk_group_id",fk_group_id),
                    new MySqlParameter("?p_Filter_Fk_club_id",Filter_Fk_club_id)
                };
                // Rows must carry purposelogo, purposeeventimage, club_image, Background_image and
                // Fk_userID, since the loop indexes all five by name.
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_getallmembersagainstlink", param);

                #region root -profile_image 

                foreach (DataRow dr in dsGetAllData.Tables[0].Rows)
                {
                    // A blank logo gets the "~/" placeholder, while a blank event or background
                    // image below becomes "", so only the logo column is never empty after this
                    // loop.
                    if (!String.IsNullOrWhiteSpace(dr["purposelogo"].ToString()))
                    {
                        dr["purposelogo"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["purposelogo"].ToString();
                    }
                    else
                    {
                        dr["purposelogo"] = "~/images/No_ImagesGallery.png";
                    }

                    // The event image sits in the same per-user folder as the logo. For Fk_userID
                    // 7 and "e.jpg" the result is "<imgPath>Documents/Paymentlink/user7/e.jpg".
                    if (!String.IsNullOrWhiteSpace(dr["purposeeventimage"].ToString()))
                    {
                        dr["purposeeventimage"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["purposeeventimage"].ToString();
                    }
                    else
                    {
                        dr["purposeeventimage"] = "";
                    }

                    // The original file name is captured before the cell is overwritten, because
                    // the address below is built from it and the cell then holds the full address.
                    string strProRFile = dr["club_image"].ToString();
                    if (strProRFile == "" || strProRFile == "nogroupimg.png" || string.IsNullOrWhiteSpace(dr["club_image"].ToString()))
                    {
                        dr["club_image"] = "";
                    }
                    else
                    {
                        dr["club_image"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Group/thumb/" + strProRFile;
                        // Same per-row HEAD probe as in getalllink; a club thumbnail that does not
                        // answer is cleared to "" rather than given a placeholder.
                        if (!CheckFile(Convert.ToString(dr["club_image"])))
                        {
                            dr["club_image"] = "";
                        }
                    }

                    // Background images use the per-user folder too; a blank value becomes "" like
                    // the event image.
                    if (!String.IsNullOrWhiteSpace(dr["Background_image"].ToString()))
                    {
                        dr["Background_image"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["Background_image"].ToString();
                    }
                    else
                    {
                        dr["Background_image"] = "";
                    }
                }
                #endregion
                // Only Tables[0] is rewritten; any further result sets the procedure returns pass
                // through unchanged.
                return dsGetAllData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the procedure's DataSet untouched: no address building and no CheckFile calls,
        /// so image columns, if present, still hold stored file names. Unlike the method above, it
        /// takes no group id.
        /// </summary>
        public static DataSet getallmembersagainstlink_new(int Fk_paymentID, int Filter_Fk_club_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_paymentID",Fk_paymentID),
                    new MySqlParameter("?p_Filter_Fk_club_id",Filter_Fk_club_id)
                };
                return DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_getallmembersagainstlink_new", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region bind district list
        /// <summary>
        /// Rewrites the third result set, Tables[2], so the procedure must return at least three
        /// tables. The first two reach the caller unchanged, and club_image is not examined here,
        /// so no HTTP probes are made.
        /// </summary>
        public static DataSet BindDistrictlist (int Fk_paymentID)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[3];
                param[0] = new MySqlParameter("?p_Fk_paymentID",Fk_paymentID);
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_BindDistrictlist", param);

                #region root -profile_image 

                // Rows of this third table need purposelogo, purposeeventimage, Background_image
                // and Fk_userID columns for the lookups below to succeed.
                foreach (DataRow dr in dsGetAllData.Tables[2].Rows)
                {
                    if (!String.IsNullOrWhiteSpace(dr["purposelogo"].ToString()))
                    {
                        dr["purposelogo"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["purposelogo"].ToString();
                    }
                    else
                    {
                        dr["purposelogo"] = "~/images/No_ImagesGallery.png";
                    }

                    if (!String.IsNullOrWhiteSpace(dr["purposeeventimage"].ToString()))
                    {
                        dr["purposeeventimage"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["purposeeventimage"].ToString();
                    }
                    else
                    {
                        dr["purposeeventimage"] = "";
                    }

                    if (!String.IsNullOrWhiteSpace(dr["Background_image"].ToString()))
                    {
                        dr["Background_image"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["Background_image"].ToString();
                    }
                    else
                    {
                        dr["Background_image"] = "";
                    }
                }
                #endregion
                // The returned DataSet holds all result sets from the procedure, with only
                // Tables[2] altered.
                return dsGetAllData;

            }
           catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion


        #region  bind club list

        /// <summary>
        /// Rewrites the second result set, Tables[1], including the club_image probe, so the
        /// procedure must return at least two tables; Tables[0] passes through as the procedure
        /// produced it.
        /// </summary>
        public static DataSet BindClublist(int Fk_paymentID,int fk_group_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_paymentID",Fk_paymentID),
                    new MySqlParameter("?p_fk_group_id",fk_group_id)
                };
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_getBindClublist", param);

                #region root -profile_image 

                // Each row may trigger a HEAD request through CheckFile, so the cost of this call
                // grows with the number of clubs that have a thumbnail.
                foreach (DataRow dr in dsGetAllData.Tables[1].Rows)
                {
                    if (!String.IsNullOrWhiteSpace(dr["purposelogo"].ToString()))
                    {
                        dr["purposelogo"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["purposelogo"].ToString();
                    }
                    else
                    {
                        dr["purposelogo"] = "~/images/No_ImagesGallery.png";
                    }

                    if (!String.IsNullOrWhiteSpace(dr["purposeeventimage"].ToString()))
                    {
                        dr["purposeeventimage"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["purposeeventimage"].ToString();
                    }
                    else
                    {
                        dr["purposeeventimage"] = "";
                    }

                    string strProfilePath = dr["club_image"].ToString();
                    // The blank test reads the cell again rather than the local copy; both hold
                    // the same value at this point, so the outcome is unchanged.
                    if (strProfilePath == "" || strProfilePath == "nogroupimg.png" || string.IsNullOrWhiteSpace(dr["club_image"].ToString()))
                    {
                        dr["club_image"] = "";
                    }
                    else
                    {
                        dr["club_image"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Group/thumb/" + strProfilePath;
                        if (!CheckFile(Convert.ToString(dr["club_image"])))
                        {
                            dr["club_image"] = "";
                        }
                    }

                    if (!String.IsNullOrWhiteSpace(dr["Background_image"].ToString()))
                    {
                        dr["Background_image"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["Background_image"].ToString();
                    }
                    else
                    {
                        dr["Background_image"] = "";
                    }
                }
                #endregion
                // Tables[1] now carries full addresses or "" and placeholders; any other result
                // set is unchanged.
                return dsGetAllData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Keyed by district instead of group, and it returns the raw DataSet with no image
        /// rewriting or HTTP probes.
        /// </summary>
        public static DataSet BindClublist_new(int Fk_paymentID, int fk_district_master_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_paymentID",Fk_paymentID),
                    new MySqlParameter("?p_fk_district_master_id",fk_district_master_id)
                };
                return DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_getBindClublist_new", param);
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion


        #region link deatils based on member

        /// <summary>
        /// Looks up details by a single member-payment key and returns the procedure's DataSet as
        /// is.
        /// </summary>
        public static DataSet getlinkDetails(int pk_memberpayment_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_pk_memberpayment_id",pk_memberpayment_id)
                };
                // Returning directly from the try means the empty DataSet created above is never
                // returned.
                return DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_getlinkDetails", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same purpose as getlinkDetails, but identifies the row by member profile plus payment
        /// link rather than by the member-payment key.
        /// </summary>
        public static DataSet getlinkDetails_new(int Fk_member_master_profile_id, int fk_payment_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_member_master_profile_id",Fk_member_master_profile_id),
                    new MySqlParameter("?p_fk_payment_id",fk_payment_id)
                };
                return DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_getlinkDetails_new", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion


        #region Membershipdues payment

        /// <summary>
        /// Passes the member profile and membership-dues ids straight through and returns the raw
        /// DataSet; no image columns are rewritten here.
        /// </summary>
        public static DataSet getMembershipduesMemberDetails(int Fk_member_master_profile_id, int fk_Membershipdues_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_member_master_profile_id",Fk_member_master_profile_id),
                    new MySqlParameter("?p_fk_Membershipdues_id",fk_Membershipdues_id)
                };
                return DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_getMembershipduesMemberDetails", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Same arguments as getMembershipduesMemberDetails but a different procedure; which one a
        /// caller uses is chosen only by the method name.
        /// </summary>
        public static DataSet getMembershipduesMemberDetails_V1(int Fk_member_master_profile_id, int fk_Membershipdues_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_member_master_profile_id",Fk_member_master_profile_id),
                    new MySqlParameter("?p_fk_Membershipdues_id",fk_Membershipdues_id)
                };
                return DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_getMembershipduesMemberDetails_V1", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The argument named pk_DistrictDues_id is sent as ?p_fk_DistrictDues_id, so the procedure
        /// sees it under the foreign-key name.
        /// </summary>
        public static DataSet getDistrictduesClubDetails(int fk_group_master_id, int pk_DistrictDues_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_fk_group_master_id",fk_group_master_id),
                    new MySqlParameter("?p_fk_DistrictDues_id",pk_DistrictDues_id)
                };
                return DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_getDistrictduesClubDetails", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion 

        #region after success Update  status paid unpaid

        #region Addupdate Memberonlineonlineentry for member

        /// <summary>
        /// Sends the link id, profile id and three payment strings, the payment id, a status and a
        /// request id, exactly as given. No mapping or validation of the status text happens here,
        /// so the procedure alone interprets it.
        /// </summary>
        public static DataSet AddUpdateMemberonlineonlineentry(int fk_payment_id, int profile_id, string Instamojopayment_id, string payment_status, string payment_request_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                   new MySqlParameter("?p_fk_payment_id",fk_payment_id),
                    new MySqlParameter("?p_profile_id",profile_id),
                    new MySqlParameter("?p_Instamojopayment_id",Instamojopayment_id),
                    new MySqlParameter("?p_payment_status",payment_status),
                    new MySqlParameter("?p_payment_request_id",payment_request_id)
                };
                // A failure is thrown to the caller.
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_AddUpdateMemberonlineonlineentry", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Whatever the procedure selects comes back; the method adds nothing, so callers must
            // know its result layout.
            return dsGetAllData;
        }

        /// <summary>
        /// Adds pk_memberpayment_id to the parameter set sent by the method above, so the procedure
        /// receives the member-payment key alongside the link and profile ids.
        /// </summary>
        public static DataSet AddUpdateMemberonlineonlineentry_New(int fk_payment_id, int profile_id, int pk_memberpayment_id, string Instamojopayment_id, string payment_status, string payment_request_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                   new MySqlParameter("?p_fk_payment_id",fk_payment_id),
                    new MySqlParameter("?p_profile_id",profile_id),
                     new MySqlParameter("?p_pk_memberpayment_id",pk_memberpayment_id),
                    new MySqlParameter("?p_Instamojopayment_id",Instamojopayment_id),
                    new MySqlParameter("?p_payment_status",payment_status),
                    new MySqlParameter("?p_payment_request_id",payment_request_id)
                };
                // As in the method above, a failed call is thrown to the caller.
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_AddUpdateMemberonlineonlineentry_New", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Same return contract as the method above: the procedure's DataSet, or an exception.
            return dsGetAllData;

        }

        #endregion


        #region update for membershipdues


        /// <summary>
        /// Seven parameters sent unchanged. Feestype is a bare int whose meaning is defined by the
        /// procedure, and a status string is passed without interpretation.
        /// </summary>
        public static DataSet UpdateMembershipduespaidflag(int Fk_membershipdues_id, int Pk_membership_member_fees_id, int fk_membership_member_id, int Feestype, string Instamojopayment_id, string payment_status, string payment_request_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_membershipdues_id",Fk_membershipdues_id),
                    new MySqlParameter("?p_Pk_membership_member_fees_id",Pk_membership_member_fees_id),
                    new MySqlParameter("?p_fk_membership_member_id",fk_membership_member_id),
                    new MySqlParameter("?p_Feestype",Feestype),
                    new MySqlParameter("?p_Instamojopayment_id",Instamojopayment_id),
                    new MySqlParameter("?p_payment_status",payment_status),
                    new MySqlParameter("?p_payment_request_id",payment_request_id)
                };
                // Runs on strConn like the read methods, while the "After Success" writes further
                // down use strTBWSAppConn.
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_UpdateMembershipduespaidflag", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsGetAllData;

        }


        /// <summary>
        /// Identical signature and parameter names to UpdateMembershipduespaidflag; only the
        /// procedure name differs, so callers pick the behaviour by choosing the method.
        /// </summary>
        public static DataSet UpdateMembershipduespaidflag_V1(int Fk_membershipdues_id, int Pk_membership_member_fees_id, int fk_membership_member_id, int Feestype, string Instamojopayment_id, string payment_status, string payment_request_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_membershipdues_id",Fk_membershipdues_id),
                    new MySqlParameter("?p_Pk_membership_member_fees_id",Pk_membership_member_fees_id),
                    new MySqlParameter("?p_fk_membership_member_id",fk_membership_member_id),
                    new MySqlParameter("?p_Feestype",Feestype),
                    new MySqlParameter("?p_Instamojopayment_id",Instamojopayment_id),
                    new MySqlParameter("?p_payment_status",payment_status),
                    new MySqlParameter("?p_payment_request_id",payment_request_id)
                };
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_UpdateMembershipduespaidflag_V1", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsGetAllData;

        }

        #endregion


        #region update District Dues Payment

        /// <summary>
        /// District counterpart of the membership-dues flag update. The fees-row key, club-member
        /// id and Feestype go through unchanged with the payment id, status and request id.
        /// </summary>
        public static DataSet UpdateDistrictduespaidflag(int fk_District_Dues_id, int Pk_DistrictDues_club_member_fees_id, int fk_DistrictDues_Club_member_id, int Feestype, string Instamojopayment_id, string payment_status, string payment_request_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_fk_District_Dues_id",fk_District_Dues_id),
                    new MySqlParameter("?p_Pk_DistrictDues_club_member_fees_id",Pk_DistrictDues_club_member_fees_id),
                    new MySqlParameter("?p_fk_DistrictDues_Club_member_id",fk_DistrictDues_Club_member_id),
                    new MySqlParameter("?p_Feestype",Feestype),
                    new MySqlParameter("?p_Instamojopayment_id",Instamojopayment_id),
                    new MySqlParameter("?p_payment_status",payment_status),
                    new MySqlParameter("?p_payment_request_id",payment_request_id)
                };
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_UpdateDistrictduespaidflag", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsGetAllData;

        }

        #endregion


        #region common for all (membership ,district dues,member)

        /// <summary>
        /// Returns the id the procedure writes into the first parameter. If the procedure sets it
        /// to 42, the call returns 42. If it leaves it NULL, Convert.ToInt32 on DBNull throws
        /// InvalidCastException, the catch swallows it and 0 is returned. So 0 means either no id
        /// or any failure, and the two cannot be told apart.
        /// </summary>
        public static int UpdateSettlementDetails(int Pk_combine_id, string settlement_id, string submerchant, decimal amount, string type, bool success, string message, int ProfileID, int group_id, int fk_payment_id)
        {
            int result = 0;
            try
            {
                // Same July-based year label as in getalllink; the two copies must change together
                // or the label stored here will not match the one used for listing.
                DateTime Cudate = Convert.ToDateTime(DateTime.Now);
                int YearEnd = Cudate.Month >= 7 ? (Cudate.Year + 1) : Cudate.Year;
                int YearStart = (Cudate.Month >= 7 ? Cudate.Year + 1 : Cudate.Year) - 1;
                string Selectedyearpassvariable = YearStart + "-" + YearEnd;

                // Parameter 0 is declared only by name and type, with no initial value, because
                // the procedure fills it.
                MySqlParameter[] paramSttlment = new MySqlParameter[]
                   {
                    new MySqlParameter("?p_Pk_combine_Out_id", MySqlDbType.Decimal),
                    new MySqlParameter("?p_Pk_combine_id",Pk_combine_id),
                    new MySqlParameter("?p_settlement_id",settlement_id),
                    new MySqlParameter("?p_submerchant",submerchant),
                    new MySqlParameter("?p_amount",amount),
                    new MySqlParameter("?p_type",type),
                    new MySqlParameter("?p_success",success ? 1 : 0),
                    new MySqlParameter("?p_message",message),
                    new MySqlParameter("?p_ProfileID",ProfileID),
                    new MySqlParameter("?p_SelectedYear",Selectedyearpassvariable),
                    new MySqlParameter("?p_fk_payment_id",fk_payment_id),
                    new MySqlParameter("?p_group_id",group_id)
                   };
                // Without InputOutput the provider would not copy the procedure's value back, and
                // Value would still be empty when read below.
                paramSttlment[0].Direction = ParameterDirection.InputOutput;

                DBHelper.MySqlHelper.ExecuteNonQuery(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_UpdateSettlementDetails", paramSttlment);
                // The value arrives boxed as decimal; Convert.ToInt32 rounds it to the nearest
                // whole number with ties to even, so 42.0 gives 42.
                result = Convert.ToInt32(paramSttlment[0].Value);
            }
            catch (Exception ex)
            {

            }
            // Nothing is logged or rethrown on failure; callers that need to react to errors have
            // only the 0 result to go on.
            return result;
        }
        #endregion

        #endregion

        #region email and watsup
        /// <summary>
        /// The group id is sent as a string, so no numeric check happens before the call.
        /// </summary>
        public static DataSet GetWhatsAPPEmailCount(string GroupMasterID)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_fk_groupmaster_id",GroupMasterID),
                };
                // The procedure's result layout defines what balance figures come back; this
                // method only forwards the group id.
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "getwhatsappemailbalance", param);

            }
            catch (Exception ex)
            {

            }
            // After a failure this is the empty DataSet created at the start, with no tables, so a
            // caller reading Tables[0] gets an exception at that point instead of here.
            return dsGetAllData;

        }


        /// <summary>
        /// Returns "" when the message is handed to the server, "ServerError" when sending fails,
        /// and a prefixed message on the outer path. Setup errors such as a bad address or a
        /// missing setting are not caught and propagate.
        /// </summary>
        public static string SendEmailWithNoReply(string FromMailID, string ToMailID, string CCMailID, string MsgSubject, string MsgBody)
        {
            try
            {
                // The |= keeps any protocols already enabled and adds TLS 1.1 and 1.2.
                // ServicePointManager is process-wide, so this also affects every later outgoing
                // connection in the application, not just this mail.
                System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                using System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient();
                using System.Net.Mail.MailMessage mailobj = new System.Net.Mail.MailMessage();
                // An invalid FromMailID throws FormatException here; the outer catch handles only
                // SmtpFailedRecipientsException, so that error reaches the caller.
                System.Net.Mail.MailAddress fromAddress = new System.Net.Mail.MailAddress(FromMailID);
                // A missing setting makes ToString() run on null and throw NullReferenceException,
                // which also propagates.
                client.Host = System.Configuration.ConfigurationManager.AppSettings["smtpservernorply"].ToString();
                // The port setting must parse as an int, otherwise Convert.ToInt32 throws
                // FormatException to the caller.
                client.Port = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["portnorply"].ToString());
                client.EnableSsl = true;
                // Setting Credentials further down replaces these default credentials, so the
                // configured sender account is what the server sees.
                client.UseDefaultCredentials = true;
                mailobj.From = fromAddress;
                // MailAddressCollection.Add accepts a comma-separated list, so several recipients
                // can be passed in one string; an empty or malformed ToMailID throws before
                // anything is sent.
                mailobj.To.Add(ToMailID);
                // Guarded because adding an empty string to CC would throw; a blank CC simply
                // means no copy recipients.
                if (!string.IsNullOrWhiteSpace(CCMailID))
                {
                    mailobj.CC.Add(CCMailID);
                }
                mailobj.Subject = MsgSubject;
                // The body is sent as HTML, so any markup in MsgBody is rendered by mail clients.
                mailobj.IsBodyHtml = true;
                mailobj.Body = MsgBody;
                // The user name and password come from two more app settings read on every call;
                // either one missing throws NullReferenceException before the send is attempted.
                System.Net.NetworkCredential SMTPUserInfo = new System.Net.NetworkCredential(System.Configuration.ConfigurationManager.AppSettings["frommailnorply"].ToString(), System.Configuration.ConfigurationManager.AppSettings["passnorply"].ToString());
                client.Credentials = SMTPUserInfo;
                try
                {
                    // Blocking send: the request thread waits until the server accepts or rejects
                    // the message.
                    client.Send(mailobj);
                }
                catch (Exception ex)
                {
                    // Every send failure, recipient failures included, lands here first, and the
                    // exception detail is dropped, so callers only learn that sending failed.
                    return "ServerError";
                }
                // An empty string signals success, so callers test for String.Empty rather than
                // for a positive value.
                return String.Empty;
            }
            catch (System.Net.Mail.SmtpFailedRecipientsException ex)
            {
                // Catches only SmtpFailedRecipientsException raised outside the inner try; since
                // the inner handler catches all send failures, other setup exceptions pass
                // straight through to the caller.
                return "Error to send mail: " + ex.Message;
            }

        }


        /// <summary>
        /// Builds a string of PasswordLength characters from a 61-character set: 10 digits, 25
        /// upper-case letters with "I" left out, and 26 lower-case letters. Each character comes
        /// from a fresh 32-bit random number taken modulo 61. For example, 100 gives index 39,
        /// which is the fifth lower-case letter, "e". A length of 0 returns ""; a negative length
        /// throws OverflowException when the array is created.
        /// </summary>
        public static string CreateRandomPassword(int PasswordLength)
        {
            String _allowedChars = "0123456789ABCDEFGHJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            char[] chars = new char[PasswordLength];
            int allowedCharCount = _allowedChars.Length;

            // RandomNumberGenerator is the cryptographic generator, not System.Random; the using
            // block disposes it once all characters are drawn.
            using (RandomNumberGenerator randNum = RandomNumberGenerator.Create())
            {
                // One 4-byte buffer is reused; GetBytes overwrites all four bytes on each pass, so
                // no value carries over between characters.
                byte[] buffer = new byte[4];
                for (int i = 0; i < PasswordLength; i++)
                {
                    randNum.GetBytes(buffer);
                    // BitConverter reads the four bytes as an unsigned 32-bit value, and the cast
                    // to uint for the modulo keeps the index within 0 to 60.
                    chars[i] = _allowedChars[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)allowedCharCount)];
                }
            }
            return new string(chars);
        }
        #endregion

        #region Segregation - Paymentlink
        /// <summary>
        /// Forwards the payment link and profile ids and returns the procedure's DataSet. On any
        /// failure the exception is swallowed and an empty DataSet with no tables comes back.
        /// </summary>
        public static DataSet GetSegregationListofpaymentlink(int fk_payment_id, int profile_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                   new MySqlParameter("?p_fk_payment_id",fk_payment_id),
                   new MySqlParameter("?p_profile_id",profile_id),
                };
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_GetSegregationListofpaymentlink", param);
            }
            catch (Exception ex)
            {

            }
            // Callers cannot tell "no rows" from "the call failed" except by checking whether any
            // table exists.
            return dsGetAllData;
        }
        #endregion

        #region Update Member
        /// <summary>
        /// Returns the member-payment id the procedure writes into the first parameter, or 0 when
        /// it writes NULL or anything fails. Food type is sent here as a string, while
        /// UpdatememberDetails_New sends an id.
        /// </summary>
        public static int UpdatememberDetails(int pk_memberpayment_id, int fk_tshirtsize_id, string foodtype, string partnername, int countryid, string partnermobilenumber, string partneremailid, string partnergender, string remark)
        {
            int result = 0;
            try
            {


                MySqlParameter[] param = new MySqlParameter[]
                {
                new MySqlParameter("?p_pk_memberpayment_out_id",MySqlDbType.Decimal),
                new MySqlParameter("?p_pk_memberpayment_id",pk_memberpayment_id),
                    new MySqlParameter("?p_fk_tshirtsize_id",fk_tshirtsize_id),
                    new MySqlParameter("?p_foodtype",foodtype),
                    new MySqlParameter("?p_partnername",partnername),
                    new MySqlParameter("?p_countryid",countryid),
                    new MySqlParameter("?p_partnermobilenumber",partnermobilenumber),
                    new MySqlParameter("?p_partneremailid",partneremailid),
                    new MySqlParameter("?p_partnergender",partnergender),
                    new MySqlParameter("?p_remark",remark)
                };
                // Must come before the call, otherwise the procedure's output is never copied back
                // into param[0].
                param[0].Direction = ParameterDirection.InputOutput;

                DBHelper.MySqlHelper.ExecuteNonQuery(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_UpdatememberDetails", param);
                // Convert.ToInt32 on a NULL output throws InvalidCastException, which the empty
                // catch turns into the 0 result.
                result = Convert.ToInt32(param[0].Value);
            }
            catch (Exception ex)
            {

            }
            return result;
        }


        /// <summary>
        /// Sends 18 named parameters and returns the procedure's DataSet. Unlike
        /// UpdatememberDetails it rethrows failures and takes the food type as an id; amount is a
        /// string, so its format is parsed by the procedure.
        /// </summary>
        public static DataSet UpdatememberDetails_New(int pk_memberpayment_id, int fk_paymentlink_id, int Fk_member_master_profile_id, string member_name, int fk_countrycode_id, string MobileNumber, string EmailID, int fk_tshirtsize_id, int Fk_foodTypeId, string partnername, int countryid, string partnermobilenumber, string partneremailid, string partnergender, string remark, string DistrictNumber, string Clubname, string amount)
        {
            DataSet result = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                new MySqlParameter("?p_pk_memberpayment_id",pk_memberpayment_id),
                   new MySqlParameter("?p_fk_paymentlink_id",fk_paymentlink_id),
                    new MySqlParameter("?p_Fk_member_master_profile_id",Fk_member_master_profile_id),
                    new MySqlParameter("?p_member_name",member_name),
                    new MySqlParameter("?p_fk_countrycode_id",fk_countrycode_id),
                    new MySqlParameter("?p_MobileNumber",MobileNumber),
                    new MySqlParameter("?p_EmailID",EmailID),
                    new MySqlParameter("?p_fk_tshirtsize_id",fk_tshirtsize_id),
                    new MySqlParameter("?p_Fk_foodTypeId",Fk_foodTypeId),
                    new MySqlParameter("?p_partnername",partnername),
                    new MySqlParameter("?p_countryid",countryid),
                    new MySqlParameter("?p_partnermobilenumber",partnermobilenumber),
                    new MySqlParameter("?p_partneremailid",partneremailid),
                    new MySqlParameter("?p_partnergender",partnergender),
                    new MySqlParameter("?p_remark",remark),
                    new MySqlParameter("?p_DistrictNumber",DistrictNumber),
                    new MySqlParameter("?p_Clubname",Clubname),
                    new MySqlParameter("?p_amount",amount)
                };

                // The result layout, including any id of the saved row, is whatever the procedure
                // selects.
                result = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_UpdatememberDetails_new", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
        #endregion

        #region  After Success
        /// <summary>
        /// Copies a cls_Instamojo object's payment fields into 25 parameters.
        /// TFk_member_master_profile_id is sent twice, once as the member and once as Modifiedby.
        /// Blank pscheduled_at and pexpires_at values are sent as null instead of empty strings, so
        /// the procedure sees no value rather than "".
        /// </summary>
        public static DataSet Paymentlin_addupdatepaymentlindetails(cls_Instamojo obj)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Tpk_memberpayment_id",obj.Tpk_memberpayment_id),
                    new MySqlParameter("?p_TFk_payment_id",obj.TFk_payment_id),
                    new MySqlParameter("?p_TFk_member_master_profile_id",obj.TFk_member_master_profile_id),
                    new MySqlParameter("?p_Modifiedby",obj.TFk_member_master_profile_id),
                    new MySqlParameter("?p_pid",obj.pid),
                    new MySqlParameter("?p_puser",obj.puser),
                    new MySqlParameter("?p_pphone",obj.pphone),
                    new MySqlParameter("?p_pemail",obj.pemail),
                    new MySqlParameter("?p_pbuyer_name",obj.pbuyer_name),
                    new MySqlParameter("?p_pamount",obj.pamount),
                    new MySqlParameter("?p_ppurpose",obj.ppurpose),
                    new MySqlParameter("?p_pstatus",obj.pstatus),
                    new MySqlParameter("?p_psend_sms",obj.psend_sms),
                    new MySqlParameter("?p_psend_email",obj.psend_email),
                    new MySqlParameter("?p_psms_status",obj.psms_status),
                    new MySqlParameter("?p_pemail_status",obj.pemail_status),
                    new MySqlParameter("?p_pshorturl",obj.pshorturl),
                    new MySqlParameter("?p_plongurl",obj.plongurl),
                    new MySqlParameter("?p_predirect_url",obj.predirect_url),
                    new MySqlParameter("?p_pwebhook",obj.pwebhook),
                    new MySqlParameter("?p_pscheduled_at",!string.IsNullOrWhiteSpace(obj.pscheduled_at)?obj.pscheduled_at:null),
                    new MySqlParameter("?p_pexpires_at",!string.IsNullOrWhiteSpace(obj.pexpires_at)?obj.pexpires_at:null),
                    new MySqlParameter("?p_pallow_repeated_payments",obj.pallow_repeated_payments),
                    new MySqlParameter("?p_pmark_fulfilled",obj.pmark_fulfilled),
                    new MySqlParameter("?p_presource_uri",obj.presource_uri)
                };
                // Runs on GlobalVars.strTBWSAppConn, not strConn; every write in this "After
                // Success" region uses that connection string.
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Web_Instamojo_Paymentlin_addupdatepaymentlindetails_new", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsGetAllData;
        }

        /// <summary>
        /// Same payment fields as the method above, but keyed by membership fee row and dues id
        /// instead of member-payment and link ids, with Feestypeflag added at the end.
        /// </summary>
        public static DataSet Update_MembershipDues_PaymentDetails(cls_Instamojo obj)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Pk_membership_member_fees_id",obj.Pk_membership_member_fees_id),
                    new MySqlParameter("?p_Fk_membershipdues_id",obj.Fk_membershipdues_id),
                    new MySqlParameter("?p_TFk_member_master_profile_id",obj.TFk_member_master_profile_id),
                    new MySqlParameter("?p_Modifiedby",obj.TFk_member_master_profile_id),
                    new MySqlParameter("?p_pid",obj.pid),
                    new MySqlParameter("?p_puser",obj.puser),
                    new MySqlParameter("?p_pphone",obj.pphone),
                    new MySqlParameter("?p_pemail",obj.pemail),
                    new MySqlParameter("?p_pbuyer_name",obj.pbuyer_name),
                    new MySqlParameter("?p_pamount",obj.pamount),
                    new MySqlParameter("?p_ppurpose",obj.ppurpose),
                    new MySqlParameter("?p_pstatus",obj.pstatus),
                    new MySqlParameter("?p_psend_sms",obj.psend_sms),
                    new MySqlParameter("?p_psend_email",obj.psend_email),
                    new MySqlParameter("?p_psms_status",obj.psms_status),
                    new MySqlParameter("?p_pemail_status",obj.pemail_status),
                    new MySqlParameter("?p_pshorturl",obj.pshorturl),
                    new MySqlParameter("?p_plongurl",obj.plongurl),
                    new MySqlParameter("?p_predirect_url",obj.predirect_url),
                    new MySqlParameter("?p_pwebhook",obj.pwebhook),
                    new MySqlParameter("?p_pscheduled_at",!string.IsNullOrWhiteSpace(obj.pscheduled_at)?obj.pscheduled_at:null),
                    new MySqlParameter("?p_pexpires_at",!string.IsNullOrWhiteSpace(obj.pexpires_at)?obj.pexpires_at:null),
                    new MySqlParameter("?p_pallow_repeated_payments",obj.pallow_repeated_payments),
                    new MySqlParameter("?p_pmark_fulfilled",obj.pmark_fulfilled),
                    new MySqlParameter("?p_presource_uri",obj.presource_uri),
                     new MySqlParameter("?p_Feestypeflag",obj.Feestypeflag)
                };
                // A failure here is rethrown just like the other writes in this region, so a
                // caller must handle it to avoid losing the payment data it was saving.
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Web_Update_MembershipDues_PaymentDetails", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsGetAllData;
        }

        /// <summary>
        /// Narrow update that sends only the two keys, the modifier's profile id, a transaction id
        /// (as ?p_pid) and the redirect and webhook addresses.
        /// </summary>
        public static DataSet Update_MembershipDues_PaymentDetails_V1(int Pk_membership_member_fees_id, int Fk_membershipdues_id, int fk_member_master_profile_id, string transaction_id, string predirect_url, string pwebhook)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Pk_membership_member_fees_id",Pk_membership_member_fees_id),
                    new MySqlParameter("?p_Fk_membershipdues_id",Fk_membershipdues_id),
                    new MySqlParameter("?p_Modifiedby",fk_member_master_profile_id),
                    new MySqlParameter("?p_pid",transaction_id),
                    new MySqlParameter("?p_predirect_url",predirect_url),
                    new MySqlParameter("?p_pwebhook",pwebhook)
                 };
                // Same connection string as the other after-success writes; the returned DataSet
                // is whatever the procedure selects.
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Web_Update_MembershipDues_PaymentDetails_V1", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsGetAllData;
        }

        /// <summary>
        /// District counterpart of Update_MembershipDues_PaymentDetails_V1, with the same
        /// six-parameter shape keyed by the district fees row and district dues id.
        /// </summary>
        public static DataSet Update_DistrictDues_PaymentDetails(int Pk_DistrictDues_club_member_fees_id, int fk_District_Dues_id, int fk_member_master_profile_id, string transaction_id, string predirect_url, string pwebhook)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Pk_DistrictDues_club_member_fees_id",Pk_DistrictDues_club_member_fees_id),
                    new MySqlParameter("?p_fk_District_Dues_id",fk_District_Dues_id),
                    new MySqlParameter("?p_Modifiedby",fk_member_master_profile_id),
                    new MySqlParameter("?p_pid",transaction_id),
                    new MySqlParameter("?p_predirect_url",predirect_url),
                    new MySqlParameter("?p_pwebhook",pwebhook)
                 };
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Web_Update_DistrictDues_PaymentDetails", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsGetAllData;
        }

        /// <summary>
        /// Records an offline or manual payment. isonoffline and Paymenttype are bare ints
        /// interpreted by the procedure. paymentdate is a string, so its format is left for the
        /// procedure to parse. photo is passed as given, with no file handling here.
        /// </summary>
        public static DataSet Update_MembershipDues_PaymentDetails_foroffline_V1(int Pk_membership_member_fees_id, int Fk_membershipdues_id, int fk_member_master_profile_id, string transaction_id, int isonoffline, int Paymenttype, string bankname, string chequnumber, string photo, string givento, string BankTransactionID, string paymentdate, string remark)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Pk_membership_member_fees_id",Pk_membership_member_fees_id),
                    new MySqlParameter("?p_Fk_membershipdues_id",Fk_membershipdues_id),
                    new MySqlParameter("?p_Modifiedby",fk_member_master_profile_id),
                    new MySqlParameter("?p_pid",transaction_id),
                    new MySqlParameter("?p_isonoffline",isonoffline),
                    new MySqlParameter("?p_Paymenttype",Paymenttype),
                    new MySqlParameter("?p_bankname",bankname),
                    new MySqlParameter("?p_chequnumber",chequnumber),
                    new MySqlParameter("?p_photo",photo),
                    new MySqlParameter("?p_givento",givento),
                    new MySqlParameter("?p_BankTransactionID",BankTransactionID),
                    new MySqlParameter("?p_paymentdate",paymentdate),
                    new MySqlParameter("?p_remark",remark)
                 };
                // Any conversion failure inside the procedure, such as an unparseable date, comes
                // back as an exception that is rethrown to the caller.
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Web_Update_MembershipDues_PaymentDetails_foroffline_V1", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsGetAllData;
        }

        /// <summary>
        /// District counterpart of the offline update. The argument named pk_DistrictDues_id is
        /// sent as ?p_fk_DistrictDues_id, matching the foreign-key name used by the procedure.
        /// </summary>
        public static DataSet Update_DistrictDues_PaymentDetails_foroffline(int Pk_DistrictDues_club_member_fees_id, int pk_DistrictDues_id, int fk_member_master_profile_id, string transaction_id, int isonoffline, int Paymenttype, string bankname, string chequnumber, string photo, string givento, string BankTransactionID, string paymentdate, string remark)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Pk_DistrictDues_club_member_fees_id",Pk_DistrictDues_club_member_fees_id),
                    new MySqlParameter("?p_fk_DistrictDues_id",pk_DistrictDues_id),
                    new MySqlParameter("?p_Modifiedby",fk_member_master_profile_id),
                    new MySqlParameter("?p_pid",transaction_id),
                    new MySqlParameter("?p_isonoffline",isonoffline),
                    new MySqlParameter("?p_Paymenttype",Paymenttype),
                    new MySqlParameter("?p_bankname",bankname),
                    new MySqlParameter("?p_chequnumber",chequnumber),
                    new MySqlParameter("?p_photo",photo),
                    new MySqlParameter("?p_givento",givento),
                    new MySqlParameter("?p_BankTransactionID",BankTransactionID),
                    new MySqlParameter("?p_paymentdate",paymentdate),
                    new MySqlParameter("?p_remark",remark)
                 };
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Web_Update_DistrictDues_PaymentDetails_foroffline", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsGetAllData;
        }
        #endregion

        #region After success email and sms getMember IDs

        /// <summary>
        /// Takes the payment id as a string and returns the procedure's rows. On any failure it
        /// returns an empty DataSet with no tables instead of throwing.
        /// </summary>
        public static DataSet GetmemberIDs(string Var_PaymentID)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                   new MySqlParameter("?p_Var_PaymentID",Var_PaymentID),
                };
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Get_Instamojo_memberIDs", param);
            }
            catch (Exception ex)
            {

            }
            return dsGetAllData;
        }
        #endregion

        #region orignal

        #region Membershipdues payment
        /// <summary>
        /// Rewrites the second result set, Tables[1], so the procedure must return at least two
        /// tables. Files here sit directly in "Documents/Paymentlink/user/" with no per-user
        /// subfolder, so "a.png" becomes "&lt;imgPath&gt;Documents/Paymentlink/user/a.png".
        /// Fk_userID is not read, so rows need not carry it.
        /// </summary>
        public static DataSet GetMembershipDuesMemberlistAndDetails(int pk_Membershipdues_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_Membershipdues_id",pk_Membershipdues_id)
                };
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_membershpdues_GetMembershipDuesMemberlistAndDetails", param);

                #region root -profile_image 

                // Only purposelogo, purposeeventimage and Background_image are touched; no club
                // image is probed, so this loop makes no network calls.
                foreach (DataRow dr in dsGetAllData.Tables[1].Rows)
                {
                    if (!String.IsNullOrWhiteSpace(dr["purposelogo"].ToString()))
                    {
                        dr["purposelogo"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user/" + dr["purposelogo"].ToString();
                    }
                    else
                    {
                        dr["purposelogo"] = "~/images/No_ImagesGallery.png";
                    }

                    if (!String.IsNullOrWhiteSpace(dr["purposeeventimage"].ToString()))
                    {
                        dr["purposeeventimage"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user/" + dr["purposeeventimage"].ToString();
                    }
                    else
                    {
                        dr["purposeeventimage"] = "";
                    }

                    if (!String.IsNullOrWhiteSpace(dr["Background_image"].ToString()))
                    {
                        dr["Background_image"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user/" + dr["Background_image"].ToString();
                    }
                    else
                    {
                        dr["Background_image"] = "";
                    }
                }
                #endregion
                return dsGetAllData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same rewriting and folder as GetMembershipDuesMemberlistAndDetails, against a different
        /// procedure; both must change together if the folder layout changes.
        /// </summary>
        public static DataSet GetMembershipDuesMemberlistAndDetails_V1(int pk_Membershipdues_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_Membershipdues_id",pk_Membershipdues_id)
                };
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_membershpdues_GetMembershipDuesMemberlistAndDetails_V1", param);

                #region root -profile_image 

                foreach (DataRow dr in dsGetAllData.Tables[1].Rows)
                {
                    if (!String.IsNullOrWhiteSpace(dr["purposelogo"].ToString()))
                    {
                        dr["purposelogo"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user/" + dr["purposelogo"].ToString();
                    }
                    else
                    {
                        dr["purposelogo"] = "~/images/No_ImagesGallery.png";
                    }

                    if (!String.IsNullOrWhiteSpace(dr["purposeeventimage"].ToString()))
                    {
                        dr["purposeeventimage"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user/" + dr["purposeeventimage"].ToString();
                    }
                    else
                    {
                        dr["purposeeventimage"] = "";
                    }

                    if (!String.IsNullOrWhiteSpace(dr["Background_image"].ToString()))
                    {
                        dr["Background_image"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user/" + dr["Background_image"].ToString();
                    }
                    else
                    {
                        dr["Background_image"] = "";
                    }
                }
                #endregion
                return dsGetAllData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// District version: images live under "Documents/DistrictDues/DistrictDuesdocument/" with
        /// no per-user part, so "d.png" becomes
        /// "&lt;imgPath&gt;Documents/DistrictDues/DistrictDuesdocument/d.png".
        /// </summary>
        public static DataSet GetDistrictDuesClublistAndDetails(int pk_DistrictDues_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_pk_DistrictDues_id",pk_DistrictDues_id)
                };
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Districtdues_GetDistrictDuesClublistAndDetails", param);

                #region root -profile_image 

                // Tables[1] must exist and carry the three image columns, or the indexer throws
                // and the catch rethrows.
                foreach (DataRow dr in dsGetAllData.Tables[1].Rows)
                {
                    if (!String.IsNullOrWhiteSpace(dr["purposelogo"].ToString()))
                    {
                        dr["purposelogo"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/DistrictDues/DistrictDuesdocument/" + dr["purposelogo"].ToString();
                    }
                    else
                    {
                        dr["purposelogo"] = "~/images/No_ImagesGallery.png";
                    }

                    if (!String.IsNullOrWhiteSpace(dr["purposeeventimage"].ToString()))
                    {
                        dr["purposeeventimage"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/DistrictDues/DistrictDuesdocument/" + dr["purposeeventimage"].ToString();
                    }
                    else
                    {
                        dr["purposeeventimage"] = "";
                    }

                    if (!String.IsNullOrWhiteSpace(dr["Background_image"].ToString()))
                    {
                        dr["Background_image"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/DistrictDues/DistrictDuesdocument/" + dr["Background_image"].ToString();
                    }
                    else
                    {
                        dr["Background_image"] = "";
                    }
                }
                #endregion
                return dsGetAllData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Eventlink copy

        #region  bind district list
        /// <summary>
        /// Same shape as BindDistrictlist against a different procedure. It rewrites only the third
        /// result set, Tables[2], using per-user folders keyed by Fk_userID, and makes no HTTP
        /// probes.
        /// </summary>
        public static DataSet EventpaymentlinkDistrictlist(int Fk_paymentID)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[3];
                param[0] = new MySqlParameter("?p_Fk_paymentID",Fk_paymentID);
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_EventpaymentlinkDistrictlist", param);

                #region root -profile_image 

                // The first two tables are returned as the procedure produced them; only rows of
                // this third table change.
                foreach (DataRow dr in dsGetAllData.Tables[2].Rows)
                {
                    if (!String.IsNullOrWhiteSpace(dr["purposelogo"].ToString()))
                    {
                        dr["purposelogo"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["purposelogo"].ToString();
                    }
                    else
                    {
                        dr["purposelogo"] = "~/images/No_ImagesGallery.png";
                    }

                    if (!String.IsNullOrWhiteSpace(dr["purposeeventimage"].ToString()))
                    {
                        dr["purposeeventimage"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["purposeeventimage"].ToString();
                    }
                    else
                    {
                        dr["purposeeventimage"] = "";
                    }

                    if (!String.IsNullOrWhiteSpace(dr["Background_image"].ToString()))
                    {
                        dr["Background_image"] = System.Configuration.ConfigurationManager.AppSettings["imgPath"] + "Documents/Paymentlink/user" + dr["Fk_userID"].ToString() + "/" + dr["Background_image"].ToString();
                    }
                    else
                    {
                        dr["Background_image"] = "";
                    }
                }
                #endregion
                return dsGetAllData;

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion


        /// <summary>
        /// Returns the procedure's DataSet for one link and district unchanged, with no image
        /// rewriting.
        /// </summary>
        public static DataSet EventpaymentlinkBindClublist_new(int Fk_paymentID, int fk_district_master_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_paymentID",Fk_paymentID),
                    new MySqlParameter("?p_fk_district_master_id",fk_district_master_id)
                };
                return DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_EventpaymentlinkBindClublist_new", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Member list area copy
        /// <summary>
        /// Raw member list for a link, optionally narrowed by club; the meaning of the club filter
        /// value is decided by the procedure.
        /// </summary>
        public static DataSet getEventpaymentlink_memberlist(int Fk_paymentID, int Filter_Fk_club_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_paymentID",Fk_paymentID),
                    new MySqlParameter("?p_Filter_Fk_club_id",Filter_Fk_club_id)
                };
                return DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_getEventpaymentlink_memberlist", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion


        #region Membership dues and Event payment editable
        /// <summary>
        /// Adds or updates a member's event-link entry. A failure is thrown to the caller.
        /// </summary>
        public static DataSet AddupdateEventPaymentlinkMemberdetails(int pk_memberpayment_id, int fk_paymentlink_id, int Fk_member_master_profile_id, string member_name, int fk_countrycode_id, string MobileNumber, string EmailID, int fk_tshirtsize_id, int Fk_foodTypeId, string partnername, int countryid, string partnermobilenumber, string partneremailid, string partnergender, string remark, string DistrictNumber, string Clubname, string amount,string remark1,string remark2,int fk_designation_id,string transaction_id)
        {
            // Twenty-two named parameters are sent, extending UpdatememberDetails_New's set with
            // two extra remarks, a designation id and a transaction id; amount stays a string.
            DataSet result = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                new MySqlParameter("?p_pk_memberpayment_id",pk_memberpayment_id),
                   new MySqlParameter("?p_fk_paymentlink_id",fk_paymentlink_id),
                    new MySqlParameter("?p_Fk_member_master_profile_id",Fk_member_master_profile_id),
                    new MySqlParameter("?p_member_name",member_name),
                    new MySqlParameter("?p_fk_countrycode_id",fk_countrycode_id),
                    new MySqlParameter("?p_MobileNumber",MobileNumber),
                    new MySqlParameter("?p_EmailID",EmailID),
                    new MySqlParameter("?p_fk_tshirtsize_id",fk_tshirtsize_id),
                    new MySqlParameter("?p_Fk_foodTypeId",Fk_foodTypeId),
                    new MySqlParameter("?p_partnername",partnername),
                    new MySqlParameter("?p_countryid",countryid),
                    new MySqlParameter("?p_partnermobilenumber",partnermobilenumber),
                    new MySqlParameter("?p_partneremailid",partneremailid),
                    new MySqlParameter("?p_partnergender",partnergender),
                    new MySqlParameter("?p_remark",remark),
                      new MySqlParameter("?p_DistrictNumber",DistrictNumber),
                    new MySqlParameter("?p_Clubname",Clubname),
                    new MySqlParameter("?p_amount",amount),
                    new MySqlParameter("?p_remark1",remark1),
                    new MySqlParameter("?p_remark2",remark2),
                    new MySqlParameter("?p_fk_designation_id",fk_designation_id),
                    new MySqlParameter("?p_transaction_id",transaction_id)
                    
                };

                // Whatever the procedure selects, such as the saved row, is returned as is.
                result = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_AddupdateEventPaymentlinkMemberdetails", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Looks up one member's entry for one link by profile and payment ids and returns the raw
        /// DataSet.
        /// </summary>
        public static DataSet getEventpaymentlinkDetails(int Fk_member_master_profile_id,int fk_payment_id)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                    new MySqlParameter("?p_Fk_member_master_profile_id",Fk_member_master_profile_id),
                    new MySqlParameter("?p_fk_payment_id",fk_payment_id)
                };
                return DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_getEventpaymentlinkDetails", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Returns whatever DBHelper.MySqlHelper.ExecuteNonQuery returns, not an output parameter,
        /// unlike the two request-id updates below. The argument named p_pk_memberpayment_out_id is
        /// sent as the input ?p_pk_memberpayment_id.
        /// </summary>
        public static int UpdateEventPayment_RequestID(string InstamojoPaymentID, int p_pk_memberpayment_out_id,string redirect_url,string webhook_url)
        {
            int ID = 0;
            // Built before the try; MySqlParameter construction with these plain values does not
            // touch the database, so nothing here needs the handler.
            MySqlParameter[] param = new MySqlParameter[]
            {
                    new MySqlParameter("?p_InstamojoPaymentID",InstamojoPaymentID),
                    new MySqlParameter("?p_pk_memberpayment_id",p_pk_memberpayment_out_id),
                    new MySqlParameter("?p_redirect_url",redirect_url),
                    new MySqlParameter("?p_webhook_url",webhook_url)
            };

            string sp_name = "WEB_Instamojo_UpdateEventPayment_RequestID";
            try
            {

                // The helper's return value is passed straight back; no output parameter exists in
                // this call to read.
                ID = DBHelper.MySqlHelper.ExecuteNonQuery(GlobalVars.strConn, CommandType.StoredProcedure, sp_name, param);
            }
            catch (Exception ex)
            {
                // Like the update methods, this one rethrows, so the caller sees database
                // failures.
                throw ex;
            }
            return ID;
        }

        /// <summary>
        /// Returns the id the procedure writes into ?p_out_id after storing the payment id against
        /// a membership fee row.
        /// </summary>
        public static int UpdateMembershipDues_InstamojoPayment_RequestID_V1(string InstamojoPaymentID, int Pk_membership_member_fees_id, int Fk_membershipDues_ID)
        {
            int ID = 0;
            MySqlParameter[] param = new MySqlParameter[]
            {
                new MySqlParameter("?p_out_id", MySqlDbType.Decimal),
                    new MySqlParameter("?p_InstamojoPaymentID",InstamojoPaymentID),
                    new MySqlParameter("?p_Pk_membership_member_fees_id",Pk_membership_member_fees_id),
                    new MySqlParameter("?p_Fk_membershipDues_ID",Fk_membershipDues_ID)
            };
            // Without InputOutput the procedure's value would not be copied back, and the read
            // below would find no value.
            param[0].Direction = ParameterDirection.InputOutput;
            string sp_name = "WEB_UpdateMembershipDues_InstamojoPayment_RequestID_V1";
            try
            {
                DBHelper.MySqlHelper.ExecuteNonQuery(GlobalVars.strConn, CommandType.StoredProcedure, sp_name, param);
                // A NULL output makes Convert.ToInt32 throw InvalidCastException, and here it is
                // rethrown, unlike UpdateSettlementDetails, which turns the same case into 0.
                ID = Convert.ToInt32(param[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ID;
        }

        /// <summary>
        /// District counterpart of the method above, with the same output-parameter pattern keyed
        /// by the district fees row and district dues id.
        /// </summary>
        public static int UpdateDistrictDues_InstamojoPayment_RequestID(string InstamojoPaymentID, int Pk_DistrictDues_club_member_fees_id, int fk_District_Dues_id)
        {
            int ID = 0;
            MySqlParameter[] param = new MySqlParameter[]
            {
                new MySqlParameter("?p_out_id", MySqlDbType.Decimal),
                    new MySqlParameter("?p_InstamojoPaymentID",InstamojoPaymentID),
                    new MySqlParameter("?p_Pk_DistrictDues_club_member_fees_id",Pk_DistrictDues_club_member_fees_id),
                    new MySqlParameter("?p_fk_District_Dues_id",fk_District_Dues_id)
            };
            param[0].Direction = ParameterDirection.InputOutput;
            string sp_name = "WEB_UpdateDistrictDues_InstamojoPayment_RequestID";
            try
            {
                DBHelper.MySqlHelper.ExecuteNonQuery(GlobalVars.strConn, CommandType.StoredProcedure, sp_name, param);
                // As above, a NULL output throws to the caller rather than yielding 0.
                ID = Convert.ToInt32(param[0].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ID;
        }

        /// <summary>
        /// Uses the same procedure name as AddUpdateMemberonlineonlineentry_New but sends a
        /// different set of named parameters. The event-link id and a Paymentgatewaytype int are
        /// sent, and no profile id is included.
        /// </summary>
        public static DataSet Update_IPaidunpaidEventpaymentlinkflag(int pk_eventpaymentlink_id, int pk_memberpayment_id, string Instamojopayment_id, string payment_status, string payment_request_id, int Paymentgatewaytype)
        {
            DataSet dsGetAllData = new DataSet();
            try
            {
                MySqlParameter[] param = new MySqlParameter[]
                {
                   new MySqlParameter("?p_pk_eventpaymentlink_id",pk_eventpaymentlink_id),
                    new MySqlParameter("?p_pk_memberpayment_id",pk_memberpayment_id),
                    new MySqlParameter("?p_Instamojopayment_id",Instamojopayment_id),
                    new MySqlParameter("?p_payment_status",payment_status),
                    new MySqlParameter("?p_payment_request_id",payment_request_id),
                    new MySqlParameter("?p_Paymentgatewaytype",Paymentgatewaytype)
                };
                // Runs on strConn like the other status updates, not on the after-success
                // connection string.
                dsGetAllData = DBHelper.MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "Web_Instamojo_AddUpdateMemberonlineonlineentry_New", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Returns the procedure's DataSet; any failure has already been rethrown above.
            return dsGetAllData;
        }
        #endregion

        #endregion
    }
}
