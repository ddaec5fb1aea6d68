/*
 * Wraps MySQL stored procedures as static methods that each return a DataSet: weblink child lists,
 * upcoming events, activity details, completed-activity albums and a year list. Each method fills
 * a MySqlParameter array, runs one procedure through MySqlHelper.ExecuteDataset, and rethrows any
 * exception from its catch. The event and gallery methods then rewrite image columns in place. A
 * non-blank file name becomes a URL under the BaseUrl app setting, and a blank one becomes a fixed
 * no-image path. The methods share no state beyond the GlobalVars connection strings and the
 * configuration, so they can be called in any order.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Data;
using System.Web;
using RalneVik.Library.DBHelper;
using RalneVik.Library.Utilities;
using MySqlHelper = RalneVik.Library.DBHelper.MySqlHelper;

namespace RalneVik.Library.ValvaVio_BO
{
    public class cls_Master
    {
        /// <summary>
        /// Reads the first-level child list for one weblink id from RI_GetWeblinkChildlist1. It
        /// uses the strConn connection, while the event and activity methods below use
        /// strTBWSAppConn.
        /// </summary>
        public static DataSet getweblinkchild1(int Fk_weblink_ID)
        {
            try
            {
                DataSet dsDesignationList = new DataSet();
                MySqlParameter[] param = new MySqlParameter[7];
                { param[0] = new MySqlParameter("@p_Fk_weblink_ID", Fk_weblink_ID); }
                return MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "RI_GetWeblinkChildlist1", param);
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        /// <summary>
        /// Reads the second level of the weblink tree, keyed by a first-level child id, through
        /// RI_GetWeblinkChildlist2 on strConn, and returns the DataSet unchanged.
        /// </summary>
        public static DataSet getweblinkchild2(int Fk_weblinkchild1_ID)
        {
            try
            {
                DataSet dsDesignationList = new DataSet();
                MySqlParameter[] param = new MySqlParameter[7];
                { param[0] = new MySqlParameter("@p_Fk_weblinkchild1_ID", Fk_weblinkchild1_ID); }
                return MySqlHelper.ExecuteDataset(GlobalVars.strConn, CommandType.StoredProcedure, "RI_GetWeblinkChildlist2", param);
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        /// <summary>
        /// Passes eight filter values through to the procedure, then turns each row's event_img
        /// file name into a full URL before returning the same DataSet.
        /// </summary>
        public static DataSet GetUpcomingEventlist(int Fk_MainID, int Fk_ZoneID, int Fk_chapterID, int Fk_ladieswingID, int Fk_youthwingID, int MonthNumber, string txtSearch, int fk_projectID)
        {
            try
            {
                DataSet dsDesignationList = new DataSet();
                MySqlParameter[] param = new MySqlParameter[8];
                {
                    // Slot order must match indexes 0 to 7 because the array is sized to exactly
                    // eight; a ninth filter needs both a larger array and a new slot.
                    param[0] = new MySqlParameter("@P_Fk_MainID", Fk_MainID);
                    param[1] = new MySqlParameter("@P_Fk_ZoneID", Fk_ZoneID);
                    param[2] = new MySqlParameter("@P_Fk_chapterID", Fk_chapterID);
                    param[3] = new MySqlParameter("@P_Fk_ladieswingID", Fk_ladieswingID);
                    param[4] = new MySqlParameter("@P_Fk_youthwingID", Fk_youthwingID);
                    param[5] = new MySqlParameter("@P_MonthNumber", MonthNumber);
                    param[6] = new MySqlParameter("@P_txtSearch", txtSearch);
                    param[7] = new MySqlParameter("@P_fk_projectID", fk_projectID);
                }
                dsDesignationList = MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Apex_WeblinkGetUpcomingEventlist", param);

                // Tables[0] must exist. A result with no tables throws here, and that exception
                // reaches the caller through the catch.
                foreach (DataRow dr in dsDesignationList.Tables[0].Rows)
                {
                    // DBNull.ToString() gives an empty string, so null, empty and whitespace-only
                    // values all take the placeholder branch.
                    if (string.IsNullOrEmpty(dr["event_img"].ToString().Trim()))
                    {
                        dr["event_img"] = ConfigurationManager.AppSettings["BaseUrl"] + "Images/Torsatia_noimage.png";
                    }
                    else
                    {
                        // With BaseUrl B, fk_group_master_id 12 and event_img a.jpg, the value
                        // becomes B + "Documents/Event/Group12/a.jpg". B needs a trailing slash to
                        // form a path, and a missing setting concatenates as an empty string.
                        dr["event_img"] = ConfigurationManager.AppSettings["BaseUrl"] + "Documents/Event/Group" + Convert.ToString(dr["fk_group_master_id"]) + "/" + Convert.ToString(dr["event_img"]);
                    }
                }
                return dsDesignationList;
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        /// <summary>
        /// Fetches one activity within a group and applies the same event_img rewrite as
        /// GetUpcomingEventlist. Its rows therefore need event_img and fk_group_master_id columns.
        /// </summary>
        public static DataSet upcomingActivityDetails(int Fk_ActivityID, int grpid)
        {
            try
            {
                DataSet dsDesignationList = new DataSet();

                MySqlParameter[] param = new MySqlParameter[2];
                {
                    param[0] = new MySqlParameter("@P_Fk_ActivityID", Fk_ActivityID);
                    param[1] = new MySqlParameter("@P_grpid", grpid);
                }
                dsDesignationList = MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Apex_upcomingActivityDetails", param);

                foreach (DataRow dr in dsDesignationList.Tables[0].Rows)
                {
                    if (string.IsNullOrEmpty(dr["event_img"].ToString().Trim()))
                    {
                        dr["event_img"] = ConfigurationManager.AppSettings["BaseUrl"] + "Images/Torsatia_noimage.png";
                    }
                    else
                    {
                        dr["event_img"] = ConfigurationManager.AppSettings["BaseUrl"] + "Documents/Event/Group" + Convert.ToString(dr["fk_group_master_id"]) + "/" + Convert.ToString(dr["event_img"]);
                    }
                }
                return dsDesignationList;
            }
            catch (Exception x)
            {
                throw x;
            }
        }


        /// <summary>
        /// Builds the current July-to-June year span as "From-To" and passes it as the selected
        /// year to Apex_getyearlistnew.
        /// </summary>
        public static DataSet getyearlistnew()
        {

            string currentYear = "";
            DateTime now = Convert.ToDateTime(DateTime.Now);
            // The span turns over in July. A month of 7 or later in year Y gives "Y-(Y+1)", and a
            // month of 1 to 6 gives "(Y-1)-Y".
            int ToYear = (now.Month >= 7) ? now.Year + 1 : now.Year;
            int FromYear = (now.Month >= 7) ? now.Year : now.Year - 1;

            currentYear = FromYear + "-" + ToYear;
            MySqlParameter[] param = new MySqlParameter[1];
            param[0] = new MySqlParameter("p_SelectedYear", currentYear);
            try
            {
                DataSet obj_dsEventaList = new DataSet();
                obj_dsEventaList = MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Apex_getyearlistnew", param);
                return obj_dsEventaList;

            }
            catch (Exception x)
            {
                throw x;
            }
        }
        /// <summary>
        /// Same filter pattern as GetUpcomingEventlist plus a year filter string. Rows are gallery
        /// albums, so album_image is rewritten instead of event_img.
        /// </summary>
        public static DataSet GetCompletedactivitylist(int Fk_MainID, int Fk_ZoneID, int Fk_chapterID, int Fk_LadieswingID, int Fk_YouthwingID, int MonthNumber, string txtSearch, string yearfilter, int fk_projectID)
        {
            try
            {
                DataSet dsDesignationList = new DataSet();
                MySqlParameter[] param = new MySqlParameter[9];
                {
                    param[0] = new MySqlParameter("@P_Fk_MainID", Fk_MainID);
                    param[1] = new MySqlParameter("@P_Fk_ZoneID", Fk_ZoneID);
                    param[2] = new MySqlParameter("@P_Fk_chapterID", Fk_chapterID);
                    param[3] = new MySqlParameter("@P_Fk_LadieswingID", Fk_LadieswingID);
                    param[4] = new MySqlParameter("@P_Fk_YouthwingID", Fk_YouthwingID);
                    param[5] = new MySqlParameter("@P_MonthNumber", MonthNumber);
                    param[6] = new MySqlParameter("@P_txtSearch", txtSearch);
                    param[7] = new MySqlParameter("@P_yearfilter", yearfilter);
                    param[8] = new MySqlParameter("@P_fk_projectID", fk_projectID);
                }
                dsDesignationList = MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Apex_weblinkGetCompletedactivitylist_new", param);
                foreach (DataRow dr in dsDesignationList.Tables[0].Rows)
                {
                    // The blank test runs before the path join, so a blank name never yields a
                    // bare folder URL.
                    if (string.IsNullOrEmpty(dr["album_image"].ToString().Trim()))
                    {
                        dr["album_image"] = ConfigurationManager.AppSettings["BaseUrl"] + "Images/Torsatia_noimage.png";
                    }
                    else
                    {
                        // The path nests group then album. For group_id 5, pk_gallery_id 40 and
                        // album_image c.jpg, the result is BaseUrl +
                        // "Documents/gallery/Group5/Album40/c.jpg".
                        dr["album_image"] = ConfigurationManager.AppSettings["BaseUrl"] + "Documents/gallery/Group" + Convert.ToString(dr["group_id"]) + "/Album" + Convert.ToString(dr["pk_gallery_id"]) + "/" + Convert.ToString(dr["album_image"]);
                    }
                }
                return dsDesignationList;
            }
            catch (Exception x)
            {
                throw x;
            }
        }
        /// <summary>
        /// Expects at least two result tables. Table 0 holds album rows with album_image and
        /// Mediaphoto, and table 1 holds image rows with image_name. Both are rewritten into URLs
        /// before return.
        /// </summary>
        public static DataSet GetActivityDetail(int ProjectID, string FinanceYear, int grpID)
        {
            try
            {
                DataSet dsDesignationList = new DataSet();

                MySqlParameter[] param = new MySqlParameter[3];
                {
                    param[0] = new MySqlParameter("@ProjectId", ProjectID);
                    param[1] = new MySqlParameter("@p_FinanceYear", FinanceYear);
                    param[2] = new MySqlParameter("@p_grpID", grpID);
                }
                dsDesignationList = MySqlHelper.ExecuteDataset(GlobalVars.strTBWSAppConn, CommandType.StoredProcedure, "Apex_GetActivityDetail", param);
                foreach (DataRow dr in dsDesignationList.Tables[0].Rows)
                {
                    if (string.IsNullOrEmpty(dr["album_image"].ToString().Trim()))
                    {
                        dr["album_image"] = ConfigurationManager.AppSettings["BaseUrl"] + "Images/Torsatia_noimage.png";
                    }
                    else
                    {
                        // This group segment reads pk_group_master_id, whereas the table-1 loop
                        // below reads fk_group_master_id. Each table must supply its own column
                        // name.
                        dr["album_image"] = ConfigurationManager.AppSettings["BaseUrl"] + "Documents/gallery//Group" + Convert.ToString(dr["pk_group_master_id"]) + "/Album" + Convert.ToString(dr["pk_gallery_id"]) + "/" + Convert.ToString(dr["album_image"]);
                    }
                    // Mediaphoto is handled independently of album_image, so one row can hold a
                    // real URL in one column and the placeholder in the other.
                    if (string.IsNullOrEmpty(dr["Mediaphoto"].ToString().Trim()))
                    {
                        dr["Mediaphoto"] = ConfigurationManager.AppSettings["BaseUrl"] + "Images/Torsatia_noimage.png";
                    }
                    else
                    {
                        dr["Mediaphoto"] = ConfigurationManager.AppSettings["BaseUrl"] + "Documents/gallery//Group" + Convert.ToString(dr["pk_group_master_id"]) + "/Album" + Convert.ToString(dr["pk_gallery_id"]) + "/" + Convert.ToString(dr["Mediaphoto"]);
                    }
                }
                // Tables[1] must also exist, otherwise this line throws after table 0 has already
                // been rewritten.
                foreach (DataRow dr in dsDesignationList.Tables[1].Rows)
                {
                    if (string.IsNullOrEmpty(dr["image_name"].ToString().Trim()))
                    {
                        dr["image_name"] = ConfigurationManager.AppSettings["BaseUrl"] + "Images/Torsatia_noimage.png";
                    }
                    else
                    {
                        // The album segment here comes from the ProjectID argument rather than a
                        // row column. For ProjectID 9, fk_group_master_id 3 and image_name d.jpg,
                        // the result is BaseUrl + "Documents/gallery//Group3/Album9/d.jpg".
                        dr["image_name"] = ConfigurationManager.AppSettings["BaseUrl"] + "Documents/gallery//Group" + Convert.ToString(dr["fk_group_master_id"]) + "/Album" + Convert.ToString(ProjectID) + "/" + Convert.ToString(dr["image_name"]);
                    }
                }
                return dsDesignationList;
            }
            catch (Exception x)
            {
                throw x;
            }
        }
    }
}
