/*
 * Declares connection, transaction and query operations: Hashtable-based insert and update, raw
 * SQL execution, a Select that returns a Hashtable, an IDBReader for row lists, and the SQLite
 * version.
 */
using System.Data.Common;
using System.Collections;
using System.Data.SQLite;

//数据库操作相关接口定义
namespace ElroTo.DB
{
    interface IDBWrapper
    {
        bool OpenConnection(string connectionString);
        void CloseConnection();
        DbTransaction BeginTransaction();
        int Insert(string tableName, Hashtable values);
        int Update(string tableName, Hashtable values, string whereClause);
        int ExecuteSQL(string sql);
        Hashtable Select(string sql);
        IDBReader SelectList(string sql);
        int getSqliteVersion();
    }
}
