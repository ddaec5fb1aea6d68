/*
 * Runs a single MySQL command per call, on a connection that is opened and disposed inside that
 * call. ExecuteDataset fills a new DataSet from the command's result sets, and ExecuteNonQuery
 * returns the affected-row count. Both build the command through PrepareCommand, which opens the
 * connection first, so no connection outlives a call.
 */
using System.Data;
using MySql.Data.MySqlClient;

namespace RalneVik.Library.DBHelper
{
    /// <summary>
    /// Runs one command on a connection of its own. Null entries of the parameter array are
    /// skipped, so callers may size the array larger than the parameters they set.
    /// </summary>
    public sealed class MySqlHelper
    {
        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = PrepareCommand(conn, commandType, commandText, commandParameters))
            using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
            {
                DataSet ds = new DataSet();
                // Fill adds one table per result set, so a procedure that selects twice yields
                // Tables[0] and Tables[1].
                da.Fill(ds);
                return ds;
            }
        }

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = PrepareCommand(conn, commandType, commandText, commandParameters))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        private static MySqlCommand PrepareCommand(MySqlConnection conn, CommandType commandType, string commandText, MySqlParameter[] commandParameters)
        {
            // The connection opens here, before the command is built; a bad connection string or
            // an unreachable server throws at this point.
            conn.Open();
            MySqlCommand cmd = new MySqlCommand(commandText, conn);
            cmd.CommandType = commandType;
            if (commandParameters != null)
            {
                foreach (MySqlParameter p in commandParameters)
                {
                    if (p != null)
                        cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }
    }
}
