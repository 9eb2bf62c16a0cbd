// Notebook rows written straight into a test database.
using System.Data.SQLite;

namespace ElroTo.Tests
{
    static class Samples
    {
        public static void Book(string db, string title, int thumbnail)
        {
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + db))
            {
                c.Open();
                SQLiteCommand cmd = new SQLiteCommand("insert into books(title, thumbnail_id) values(@t, @n)", c);
                cmd.Parameters.AddWithValue("@t", title);
                cmd.Parameters.AddWithValue("@n", thumbnail);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
