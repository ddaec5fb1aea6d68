using MySql.Data.MySqlClient;

namespace RalneVik.Library.DBHelper
{
    /// <summary>
    /// Holds one connection and one transaction in thread-static fields, so every caller on a
    /// thread shares them and concurrent requests on other threads do not.
    /// </summary>
    public sealed class SqlTransactions
    {
        [System.ThreadStatic]
        private static MySqlConnection conn;
        public SqlTransactions()
        {
            
        }
        public static MySqlConnection GetConnection(string connectionString)
        {

            // The connection is created only once per thread. Later calls on that thread return it
            // whatever connection string they pass.
            if (conn == null)
            {
                conn = new MySqlConnection(connectionString);
            }
            return conn;
        }
        [System.ThreadStatic]
        private static MySqlTransaction MySqlTransaction;
        public static MySqlTransaction BeginTransaction(string connectionString)
        {
            conn = GetConnection(connectionString);
            MySqlTransaction = null;
            // An open connection is closed and reopened so the new transaction starts on a fresh
            // session.
            if (conn.State == System.Data.ConnectionState.Open)
                conn.Close();
            conn.Open();
            MySqlTransaction = conn.BeginTransaction();
            return MySqlTransaction;
        }

        public static MySqlTransaction GetTransaction(string connectionString)
        {
            // Reuses the current transaction when one exists. Otherwise it opens the connection
            // and begins one.
            if (MySqlTransaction == null )
            {
                conn = GetConnection(connectionString);
                if (conn.State == System.Data.ConnectionState.Open)
                    conn.Close();
                conn.Open();
                MySqlTransaction = conn.BeginTransaction();
            }
            return MySqlTransaction;
        }

        public static void CommitTransaction()
        {
            // Commits, then closes the shared connection, so the next unit of work starts with
            // BeginTransaction.
            MySqlTransaction.Commit();
            DisposeTransaction();
        }
        private static void DisposeTransaction()
        {
            if (MySqlTransaction != null)
                MySqlTransaction.Dispose();
            MySqlTransaction = null;
            closeConnection();
        }
        public static void RollbackTransaction()
        {
            // Rollback is skipped when no transaction was begun, so this can run from a catch
            // block.
            if (MySqlTransaction != null)
                MySqlTransaction.Rollback();
            DisposeTransaction();
        }
        public static void closeConnection()
        {
            if (conn != null)
                if (conn.State == System.Data.ConnectionState.Open)
                    conn.Close();
        }

    }
}
