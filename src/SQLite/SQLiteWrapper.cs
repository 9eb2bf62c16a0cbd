/*
 * Wraps a System.Data.SQLite connection behind IDBWrapper, where every command runs on the single
 * mConnection field, so OpenConnection has to succeed before any other call. Insert and Update
 * build parameterized statements from a Hashtable of column-to-value pairs, while ExecuteSQL,
 * Select and SelectList run SQL text supplied by the caller. Select returns only the first row as
 * a Hashtable, and SelectList hands the open data reader to a SQLiteReader. getSqliteVersion tells
 * two schema versions apart by the columns of the books table.
 */
using System;
using System.Data.SQLite;

using System.Collections;
using System.Data.Common;

namespace ElroTo.SQLite
{
    class SQLiteWrapper : ElroTo.DB.IDBWrapper
    {
        public SQLiteWrapper()
        {
        }
        /**
         * Open Sqlite connection whit connection string.
         */
        public bool OpenConnection(string connectionString)
        {
            // The argument is used as a file path (the DataSource). If obnovikFile.returnFileOn
            // returns false, the method returns false without trying to connect.
            if (!ElroTo.Class.obnovikFile.returnFileOn(connectionString))
            {
                return false;
            }

            SQLiteConnectionStringBuilder conn = new SQLiteConnectionStringBuilder();
            conn.DataSource = connectionString;
            // FailIfMissing makes Open fail instead of creating a new database file.
            conn.FailIfMissing = true;
            // Open failures are reported as false rather than thrown.
            try
            {
                mConnection = new SQLiteConnection(conn.ConnectionString);
                mConnection.Open();
                return true;
            }
            catch (System.Exception)
            {
            }
            return false;
        }
        /**
         * Close the connection.
         */
        public void CloseConnection()
        {
            // Errors from Close are ignored, including the one raised when no connection was ever
            // opened.
            try
            {
                this.mConnection.Close();
            }
            catch (System.Exception)
            {
            }
        }
        /**
         * Start Transaction
         */
        public DbTransaction BeginTransaction()
        {
            // The transaction belongs to the caller, who must commit or roll it back.
            return mConnection.BeginTransaction();
        }

        /**
         * Insert the records into the tables in batch.
         */
        public int Insert(string tableName, Hashtable values)
        {
            // Column names and parameter names come from the same pass over the Hashtable, so they
            // stay aligned whatever order it yields. For example, {title, page} gives "INSERT INTO
            // t (title,page) VALUES (@title,@page)".
            string sColumns = "";
            string sValues = "";
            SQLiteCommand icmd = new SQLiteCommand();
            icmd.Connection = mConnection;
            try
            {
                foreach (DictionaryEntry entry in values)
                {
                    string sKey = entry.Key.ToString();
                    append(ref sColumns, sKey);
                    append(ref sValues, "@" + sKey);
                    icmd.Parameters.Add(new SQLiteParameter(sKey, entry.Value));
                }

                string strInsert = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", tableName, sColumns, sValues);
                icmd.CommandText = strInsert;
                return icmd.ExecuteNonQuery();
            }
            catch (System.Exception e)
            {
                // Failures propagate to the caller unchanged.
                throw e;
            }
        }

        /**
         * Update some record whit the special values.
         */
        public int Update(string tableName, Hashtable values, string whereClause)
        {
            // Each key becomes "key=@key", joined by commas. whereClause is inserted inside
            // parentheses exactly as given, so it must be complete SQL.
            string sColumns = "";
            SQLiteCommand icmd = new SQLiteCommand();
            icmd.Connection = mConnection;
            try
            {
                foreach (DictionaryEntry entry in values)
                {
                    string sKey = entry.Key.ToString();
                    append(ref sColumns, string.Format("{0}=@{1}", sKey, sKey));
                    icmd.Parameters.Add(new SQLiteParameter(sKey, entry.Value));
                }

                string strUpdate = string.Format("UPDATE {0} SET {1} WHERE ({2})", tableName, sColumns, whereClause);
                icmd.CommandText = strUpdate;
                return icmd.ExecuteNonQuery();
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        /**
         * Insert, Update or Delete for the records of the specified table.
         */
        public int ExecuteSQL(string sql)
        {
            // The SQL text is run as given, and the method returns the number of rows affected.
            try
            {
                SQLiteCommand selectCmd = new SQLiteCommand();
                selectCmd.Connection = mConnection;
                selectCmd.CommandText = sql;
                return selectCmd.ExecuteNonQuery();
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        /**
         * Select the first record by the sql sentence.
         */
        public Hashtable Select(string sql)
        {
            // Returns an empty Hashtable when there are no rows. Column names become keys, so a
            // result with a repeated column name makes Add throw, and that exception is rethrown.
            Hashtable record = new Hashtable();
            try
            {
                SQLiteCommand selectCmd = new SQLiteCommand();
                selectCmd.Connection = mConnection;
                selectCmd.CommandText = sql;

                SQLiteDataReader sqlReader = selectCmd.ExecuteReader();
                if (sqlReader.Read() && sqlReader.HasRows)
                {
                    for (int i = 0; i < sqlReader.FieldCount; i++)
                    {
                        record.Add(sqlReader.GetName(i), sqlReader.GetValue(i));
                    }
                }
                sqlReader.Close();
                return record;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        /**
         * Selecte the records by the sql sentence.
         */
        public ElroTo.DB.IDBReader SelectList(string sql)
        {
            // The data reader is not closed here. It stays open inside the returned SQLiteReader.
            try
            {
                SQLiteCommand selectCmd = new SQLiteCommand();
                selectCmd.Connection = mConnection;
                selectCmd.CommandText = sql;

                SQLiteDataReader sqlReader = selectCmd.ExecuteReader();
                return new SQLiteReader(sqlReader);
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Joins with commas: appending "a" to "" gives "a", and then appending "b" gives "a,b".
        /// </summary>
        private static void append(ref string src, string value)
        {
            if (src.Length > 0)
            {
                src = src + ",";
            }
            src = src + value;
        }

        /*
         *Get The Current Sqlite Version. 
         */
        public int getSqliteVersion()
        {
            try
            {
                int sqliteVsion = 1;
                SQLiteCommand selectCmd = new SQLiteCommand();
                selectCmd.Connection = mConnection;

                selectCmd.CommandText = "pragma table_info(books)";
                SQLiteDataReader sqlReader = selectCmd.ExecuteReader();
                while (sqlReader.Read())
                {
                    string colName = sqlReader["name"].ToString();
                    if (colName == "label")
                    {
                        sqliteVsion = 2;
                        break;
                    }
                }
                sqlReader.Close();
                return sqliteVsion;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// This field is null until OpenConnection assigns it, and it is shared by every command
        /// this wrapper runs.
        /// </summary>
        private SQLiteConnection mConnection;
    }
}
