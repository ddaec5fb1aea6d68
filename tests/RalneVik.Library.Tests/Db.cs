/*
 * Gives the tests direct SQL access to the library's database through GlobalVars.strConn, opening
 * one connection per call. Insert builds a parameterised INSERT from name/value pairs and returns
 * the auto-increment id. The Club, Member, Link, Registration, Dues and Fee helpers use Insert to
 * create linked rows with fixed sample values. The assembly attribute runs the test classes one
 * after another, since they write to one shared database.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;
using RalneVik.Library.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalneVik.Library.Tests
{
    /// <summary>Plain SQL for the tests' own rows, on the library's connection string.</summary>
    static class Db
    {
        // imgPath and BaseUrl of App.config: the static file server of tests/run.sh.
        public const string Url = "http://127.0.0.1:8765/";

        public static DataTable Query(string sql, params object[] values)
        {
            using var conn = new MySqlConnection(GlobalVars.strConn);
            using var cmd = Command(conn, sql, values);
            var table = new DataTable();
            // Fill with a DataTable loads only the first result set.
            new MySqlDataAdapter(cmd).Fill(table);
            return table;
        }

        public static string[] Column(DataTable table, string name) => table.Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToArray();

        /// <summary>
        /// Rows[0][0] throws when the query returns no rows.
        /// </summary>
        public static object Scalar(string sql, params object[] values) => Query(sql, values).Rows[0][0];

        // Insert("group_master", "group_name", "A", ...) adds one row and returns its new id.
        public static int Insert(string table, params object[] namesAndValues)
        {
            var names = new List<string>();
            var values = new List<object>();
            // Arguments alternate name and value, and an odd count makes namesAndValues[i + 1]
            // throw. For example, ("group_master", "group_name", "Club", "fk_district_master_id",
            // 7) gives INSERT INTO group_master (group_name,fk_district_master_id) VALUES
            // (@p0,@p1).
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                names.Add((string)namesAndValues[i]);
                values.Add(namesAndValues[i + 1]);
            }
            var marks = string.Join(",", values.Select((v, i) => "@p" + i));
            using var conn = new MySqlConnection(GlobalVars.strConn);
            // Only the values become parameters; the table and column names go into the SQL text
            // as given.
            using var cmd = Command(conn, $"INSERT INTO {table} ({string.Join(",", names)}) VALUES ({marks})", values.ToArray());
            cmd.ExecuteNonQuery();
            // LastInsertedId is the id MySQL assigned on this connection, and the cast assumes it
            // fits in an int.
            return (int)cmd.LastInsertedId;
        }

        // The club year the library computes, July to June: "2024-2025".
        public static string ClubYear
        {
            get
            {
                // From July to December the club year starts in the current calendar year, and
                // from January to June in the previous one: March 2025 gives 2024-2025, and August
                // 2025 gives 2025-2026.
                int from = System.DateTime.Now.Month >= 7 ? System.DateTime.Now.Year : System.DateTime.Now.Year - 1;
                return from + "-" + (from + 1);
            }
        }

        public static int Club(int district, string image = "") =>
            Insert("group_master", "group_name", "Club", "club_image", image, "fk_district_master_id", district);

        public static int Member(int club) =>
            Insert("member_master_profile", "fk_group_master_id", club, "member_name", "Asha", "MobileNumber", "9000000001", "EmailID", "asha@example.org");

        /// <summary>
        /// Fk_userID 42, amount 500 and the image names are fixed sample values; the tests pass
        /// isEvent 1 for links that the event-link lists must find.
        /// </summary>
        public static int Link(int club, string year, string logo = "logo.png", int isEvent = 0) =>
            Insert("paymentlink", "fk_groupmaster_id", club, "Fk_userID", 42, "purpose", "Picnic", "amount", 500, "purposelogo", logo,
                "purposeeventimage", "ev.png", "Background_image", "", "SelectedYear", year, "is_event", isEvent);

        public static int Registration(int link, int member, int paid = 0) =>
            Insert("memberpayment", "fk_payment_id", link, "Fk_member_master_profile_id", member, "member_name", "Asha", "is_paid", paid);

        public static int Dues(int club, string logo = "dues.png") =>
            Insert("membershipdues", "fk_group_master_id", club, "purpose", "Dues", "purposelogo", logo, "purposeeventimage", "", "Background_image", "bg.png", "SelectedYear", ClubYear);

        public static int Fee(int dues, int member, int feestype = 1) =>
            Insert("membership_member_fees", "fk_membershipdues_id", dues, "fk_member_master_profile_id", member, "Feestype", feestype, "amount", 1200);

        /// <summary>
        /// The table and key names go into the SQL as given, and Rows[0] throws when no row has
        /// that id.
        /// </summary>
        public static DataRow Row(string table, string key, int id) => Query($"SELECT * FROM {table} WHERE {key} = @p0", id).Rows[0];

        public static DataRow FeeRow(int id) => Row("membership_member_fees", "Pk_membership_member_fees_id", id);

        static MySqlCommand Command(MySqlConnection conn, string sql, object[] values)
        {
            conn.Open();
            var cmd = new MySqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            return cmd;
        }
    }
}
