/*
 * Creates a new SQLiteWrapper on each call and returns it as an IDBWrapper.
 */
namespace ElroTo.DB
{
    using ElroTo.SQLite;

    internal class DBFactory
    {
        public static IDBWrapper CreateSQLiteWrapper()
        {
            return new SQLiteWrapper();
        }
    }
}
