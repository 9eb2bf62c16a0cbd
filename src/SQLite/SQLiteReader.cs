/*
 * Adapts a SQLite data reader to the IDBReader interface, turning the current row into a Hashtable
 * keyed by column name. Callers call Read first, then GetValue for each row, and Close when done.
 */
using System.Collections;
using System.Data.SQLite;
using ElroTo.DB;


namespace ElroTo.SQLite
{
    class SQLiteReader : IDBReader
    {
        private System.Data.SQLite.SQLiteDataReader mReader;
        public SQLiteReader(SQLiteDataReader reader)
        {
            this.mReader = reader;
        }


        public bool HasRows()
        {
            return mReader.HasRows;
        }
        public bool Read()
        {
            return mReader.Read();
        }
        public System.Collections.Hashtable GetValue()
        {
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            // Hashtable.Add throws if two columns share a name, so a query must not return
            // duplicate column names.
            for (int i = 0; i < mReader.FieldCount; i++)
            {
                ht.Add(mReader.GetName(i), mReader.GetValue(i));
            }
            return ht;
        }
        public void Close()
        {
            mReader.Close();
        }
    }
}
