/*
 * Checks SqlTransactions, which the tests expect to keep one transaction per thread for a
 * connection string. BeginTransaction and GetTransaction return the same open transaction.
 * RollbackTransaction or CommitTransaction ends it, so the next GetTransaction begins another.
 * Work on another thread leaves the current thread's transaction alone. Rows go into
 * district_master and are counted by name to see which writes survived.
 */
using System.Threading;
using MySql.Data.MySqlClient;
using RalneVik.Library.DBHelper;
using RalneVik.Library.Utilities;
using Xunit;

namespace RalneVik.Library.Tests
{
    public class SqlTransactionsTests
    {
        /// <summary>
        /// Runs the insert on the transaction's own connection with the transaction attached, so it
        /// belongs to that transaction.
        /// </summary>
        static void Write(MySqlTransaction tx, string name)
        {
            var cmd = new MySqlCommand("INSERT INTO district_master (DistrictNumber, district_name) VALUES ('T1', @name)", tx.Connection, tx);
            cmd.Parameters.AddWithValue("@name", name);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// MySQL returns COUNT(*) as a 64-bit value, hence the cast to long.
        /// </summary>
        static long Count(string name) => (long)Db.Scalar("SELECT COUNT(*) FROM district_master WHERE district_name = @p0", name);

        [Fact]
        public void RollbackDropsTheWriteAndCommitKeepsIt()
        {
            MySqlTransaction tx = SqlTransactions.BeginTransaction(GlobalVars.strConn);
            Assert.Same(tx, SqlTransactions.GetTransaction(GlobalVars.strConn));
            Write(tx, "tx rolled back");
            SqlTransactions.RollbackTransaction();
            Assert.Equal(0, Count("tx rolled back"));

            // After a rollback or commit, GetTransaction begins a new transaction.
            MySqlTransaction next = SqlTransactions.GetTransaction(GlobalVars.strConn);
            Assert.NotSame(tx, next);
            Write(next, "tx committed");
            SqlTransactions.CommitTransaction();
            Assert.Equal(1, Count("tx committed"));
            // This GetTransaction begins yet another transaction, and the rollback that follows
            // closes it so none stays open for the next part.
            Assert.NotSame(next, SqlTransactions.GetTransaction(GlobalVars.strConn));
            SqlTransactions.RollbackTransaction();

            // A transaction begun and rolled back on another thread leaves this thread's one open.
            MySqlTransaction mine = SqlTransactions.BeginTransaction(GlobalVars.strConn);
            Write(mine, "tx of this thread");
            // The other thread's rollback ends only its own transaction, so the commit afterwards
            // still finds this thread's one and keeps its row.
            var other = new Thread(() => { Write(SqlTransactions.BeginTransaction(GlobalVars.strConn), "tx of another thread"); SqlTransactions.RollbackTransaction(); });
            other.Start();
            other.Join();
            SqlTransactions.CommitTransaction();
            Assert.Equal(1, Count("tx of this thread"));
        }
    }
}
