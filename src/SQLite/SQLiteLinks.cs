/*
 * Reads and edits a notebook SQLite database at a given path through IDBWrapper instances from
 * DBFactory, and each method opens and closes its own connection. Queries are built by string
 * concatenation. MSql assembles the select used by selectBooks, selectPages and selectPageNumber.
 * getDataStyle inspects the books table schema to tell the T3V1 layout from the T4V1 one, and
 * selectBooks uses that to decide which extra columns to read. Most methods swallow errors and
 * return an empty string, zero, null or -1 instead of throwing.
 */
using System;
using System.Collections.Generic;

using ElroTo.Class;

using System.Data.Common;
using System.Collections;
using System.Data;
using ElroTo.DB;

namespace ElroTo.SQLite {
	class SQLiteLinks {
		//得到具体页面
		public string getLink(string path,long bookId, int pageNumber){
			int Id = 0;
			string sql = "",retStr="";
			try{
				IDBWrapper DBHandle = DBFactory.CreateSQLiteWrapper();
				if (DBHandle.OpenConnection (path)) {
					IDBReader reader;
					sql = "select link_page_number from page_number where book_id='"+bookId+"' and page_number='"+pageNumber+"'";
					reader = DBHandle.SelectList (sql);
					if (reader.HasRows()) {
						while (reader.Read()) {					
							Hashtable result = reader.GetValue();
							Id = int.Parse (result ["link_page_number"].ToString ());
						}
					}
					if (Id > 0) {
						reader.Close ();
						sql = "select title_text from pages where _id='"+Id+"'";
						reader = DBHandle.SelectList (sql);
						if (reader.HasRows ()) {
							while (reader.Read()) {					
								Hashtable result = reader.GetValue();
								retStr = result ["title_text"].ToString ();
							}
						}
					}
					reader.Close ();
					DBHandle.CloseConnection ();
				}
			}catch{
			}
			return retStr;
		}

		//得到数据源的格式：1、特词老版（逐个列表规则）；2、特词新版（分组列表规则）
		public int getDataStyle(string path){
			int style = 1;
			try{
				IDBWrapper DBHandle = DBFactory.CreateSQLiteWrapper();
				if (DBHandle.OpenConnection (path)) {
					string sql = "";
					sql = "pragma table_info(books)";
					IDBReader reader = DBHandle.SelectList (sql);
					if (reader.HasRows()) {
						while (reader.Read()) {					
							Hashtable result = reader.GetValue();
							string name = result["name"].ToString ();
							if (name == "label") {
								style = 2;
								break;
							}
						}
					}
					reader.Close ();
					DBHandle.CloseConnection ();
				}else{
					style = -1;
				}
			}catch{
				style = -1;
			}
			return style;
		}
		//获得表中的列名
		public string[] getTableColumns(string path, string table){
			try{
                List<string> names = new List<string>();
				IDBWrapper DBHandle = DBFactory.CreateSQLiteWrapper();
				if (DBHandle.OpenConnection (path)) {
					string sql = "";
					// The table name is wrapped in double quotes with inner quotes doubled, and
					// null becomes an empty name. Returns null rather than an empty array when no
					// columns are found, and also on any error.
					sql = "pragma table_info(\""+(table ?? "").Replace("\"", "\"\"")+"\")";
					IDBReader reader = DBHandle.SelectList (sql);
					if (reader.HasRows()) {
						while (reader.Read()) {					
							Hashtable result = reader.GetValue();
							string name = result["name"].ToString ();
							names.Add (name);
						}
					}
					reader.Close ();
					DBHandle.CloseConnection ();
				}
				string[] mNames = null;
				if (names.Count > 0) {
					mNames = new string[names.Count];
					for (int i = 0; i < names.Count; i++) {
						mNames [i] = names [i];
					}
				}
				return mNames;
			}catch{
				return null;
			}
		}
		//数组中是否存在指定值
		private bool inColumns(string[] array, string str){
			bool found = false;
			try{
				for(int i = 0;i<array.Length;i++){
					if(array[i].Equals(str)){
						found = true;
						break;
					}
				}
			}catch{	
			}
			return found;
		}
		//删除笔记
		public void deleteBook(long bookId, string path){
			IDBWrapper DBHandle = DBFactory.CreateSQLiteWrapper();
			DbTransaction trans = null;
			try{
				if (DBHandle.OpenConnection (path)) {
					trans = DBHandle.BeginTransaction ();
					DBHandle.ExecuteSQL ("delete from books where _id = '" + bookId + "'");
					trans.Commit ();
					trans.Dispose ();
					DBHandle.CloseConnection ();
				}
			}catch{
				if (trans != null) {
					trans.Rollback ();
					trans.Dispose ();
				}
				DBHandle.CloseConnection ();
			}
		}
		//获得条数
		public int getCount(string sql,string path){
			int count = 0;
			try{
				IDBWrapper DBHandle = DBFactory.CreateSQLiteWrapper();
				if (DBHandle.OpenConnection (path)) {
					IDBReader reader = DBHandle.SelectList (sql);
					if (reader.HasRows()) {
						while (reader.Read()) {					
							Hashtable result = reader.GetValue();
							count = int.Parse(result ["count(_id)"].ToString ());
						}
					}
					reader.Close ();
					DBHandle.CloseConnection ();
				}
			}catch{
			}
			return count;
		}
		//取数据库列值
		public string getColumeValue(string sql,string path,string colume){
			string value = "";
			try{
				IDBWrapper DBHandle = DBFactory.CreateSQLiteWrapper();
				if (DBHandle.OpenConnection (path)) {
					IDBReader reader = DBHandle.SelectList (sql);
					if (reader.HasRows()) {
						while (reader.Read()) {					
							Hashtable result = reader.GetValue();
							value = result [colume].ToString ();
						}
					}
					reader.Close ();
					DBHandle.CloseConnection ();
				}
			}catch{
			}
			return value;
		}
		//得到笔记本列表
		public ArrayList selectBooks(string sPath,string[] sSelection, string sCondition){
			try{
                string model = "";
				int style = getDataStyle (sPath);
				switch (style) {
				case 1:
						model = "T3V1";
					break;
				case 2:
						model = "T4V1";
					break;	
				}
                ArrayList al = new ArrayList();
				IDBWrapper DBHandle = DBFactory.CreateSQLiteWrapper();

				if (DBHandle.OpenConnection (sPath)) {
					string Sql = MSql (sSelection, "books", sCondition);
					IDBReader reader = DBHandle.SelectList (Sql);
					if (reader.HasRows()) {
						while (reader.Read()) {					
							Hashtable result = reader.GetValue();
                            Books mBooks = new Books();
							// Direct casts require the reader to return the id as a long and the
							// title as a string. A failed cast or parse, such as a column left out
							// of sSelection, turns the whole result into null.
							mBooks.BookId = (long)result [obnovikAppBooks.M_BOOK_ID];
							mBooks.BookTitle = (string)result [obnovikAppBooks.M_BOOK_TITLE];
							mBooks.BookTempLate_Title_Id = int.Parse (result [obnovikAppBooks.M_BOOK_TEMPLATE_TITLE_ID].ToString ());
							mBooks.BookThumbnail_Id = int.Parse(result[obnovikAppBooks.M_BOOK_THUMBNAIL_ID].ToString());
							// Any non-zero lock value counts as locked.
							mBooks.BookLock = (int.Parse(result[obnovikAppBooks.M_BOOK_LOCK].ToString()) != 0 ? true : false);
							if (model == "T4V1") {	
								mBooks.BookData = (long)result [obnovikAppBooks.M_BOOK_DATA];
								mBooks.BookLabel = result[obnovikAppBooks.M_BOOK_LABEL].ToString();
								// A NULL lock key leaves BookLockKey at its default.
								if(result[obnovikAppBooks.M_BOOK_LOCK_KEY] != System.DBNull.Value){
									mBooks.BookLockKey = (byte[])result[obnovikAppBooks.M_BOOK_LOCK_KEY];
								}
							}
							al.Add (mBooks);
						}
					}
					reader.Close ();
					DBHandle.CloseConnection ();
				}
				return al;
			}catch{	
				return null;
			}
		}
		//得到页面列表
		public ArrayList selectPages(string sPath,string[] sSelection, string sCondition){
			try{
                ArrayList mList = new ArrayList();
				IDBWrapper DBHandle = DBFactory.CreateSQLiteWrapper();
				if (DBHandle.OpenConnection (sPath)) {
					string Sql = MSql (sSelection, "pages", sCondition);
					IDBReader reader = DBHandle.SelectList (Sql);
					if (reader.HasRows()) {
						while (reader.Read()) {					
							Hashtable result = reader.GetValue();
                            Pages mPages = new Pages();
							// Each DBNull field is skipped, so that Pages property keeps its
							// default.
							if (result [obnovikAppPages.M_PAGE_TITLE] != System.DBNull.Value) {
								mPages.PageTitle = (string)result [obnovikAppPages.M_PAGE_TITLE];
							}
							if (result [obnovikAppPages.M_PAGE_MODIFIED_TIME] != System.DBNull.Value) {
								mPages.PageModefiDate = (long)result [obnovikAppPages.M_PAGE_MODIFIED_TIME];
							}
							if (result [obnovikAppPages.M_PAGE_CONTENT] != System.DBNull.Value) {
								mPages.PageContent = (byte[])result [obnovikAppPages.M_PAGE_CONTENT];
							}
							if (result [obnovikAppPages.M_PAGE_IMAGE_BUFFER] != System.DBNull.Value) {
								mPages.PageImageBuffer = (byte[])result [obnovikAppPages.M_PAGE_IMAGE_BUFFER];
							}
							if (result [obnovikAppPages.M_PAGE_TEXT_BUFFER] != System.DBNull.Value) {
								mPages.PageTextBuffer = (string)result [obnovikAppPages.M_PAGE_TEXT_BUFFER];
							}
							if (result [obnovikAppPages.M_PAGE_THUMBNAIL] != System.DBNull.Value) {
								mPages.PageThumbnail = (byte[])result [obnovikAppPages.M_PAGE_THUMBNAIL];
							}
							mList.Add (mPages);
						}
					}
					reader.Close ();
					DBHandle.CloseConnection ();
				}
				return mList;
			}catch{
				return null;
			}
		}
        /// <summary>
		/// 通过IDbReader数据得到ElroTo_page数据库中的页面编号数据（EBENPC2013-2-27）
        /// </summary>
        /// <param name="sPath">数据库路劲</param>
		/// <param name="sSelection">要查询的列数据</param>
        /// <param name="sCondition">Where 的条件</param>
        /// <returns>返回页面编号数据</returns>
		public ArrayList selectPageNumber(string sPath,string[] sSelection, string sCondition){
			try{
                ArrayList mList = new ArrayList();
				IDBWrapper DBHandle = DBFactory.CreateSQLiteWrapper();
				if(DBHandle.OpenConnection(sPath)){
					string Sql = MSql(sSelection,"page_number",sCondition);
					IDBReader reader = DBHandle.SelectList(Sql);
					if (reader.HasRows()) {
						while (reader.Read()) {
							Hashtable result = reader.GetValue();
							Pages mPages = new Pages();
							mPages.PageID = (long)result [obnovikAppPages.M_PAGE_ID];
							mPages.PageNumber = int.Parse(result [obnovikAppPages.M_PAGE_PAGENUMBER].ToString ());
							mList.Add (mPages);
						}
					}
					reader.Close ();
					DBHandle.CloseConnection ();
				}
				return mList;
			}catch{
				return null;	
			}
		}
        /// <summary>
        /// 根据参数整合Sql语句
        /// </summary>
        /// <param name="sSelection">列</param>
        /// <param name="tableName">表</param>
        /// <param name="sCondition">条件</param>
        /// <returns>整合结果</returns>
        string MSql(string[] sSelection, string tableName, string sCondition) {
            string s1 = "*";
            if (sSelection != null) {
                s1 = "";
                for (int i = 0; i < sSelection.Length; i++) {
                    s1 = s1 + sSelection[i] + ",";
                }
                s1 = s1.Substring(0, s1.Length - 1);
            }

            string sRet = "";
            if (sCondition == null) {
				sRet = "select " + s1 + " from " + tableName;
            } else {
				sRet = "select " + s1 + " from " + tableName + " " + sCondition;
            }
            return sRet;
        }

		//插入操作
		private static void sqlite_insert()
		{
			IDBWrapper DBHandle = DBFactory.CreateSQLiteWrapper();
			if (DBHandle.OpenConnection("c:\\notepad.db"))
			{
				string sql = "select * from books";
				Hashtable ht = DBHandle.Select(sql);
				if (ht.Count > 0)
				{
					if (ht.ContainsKey("_id")) ht.Remove("_id");
					DbTransaction trans = DBHandle.BeginTransaction();
					int i = DBHandle.Insert("books",ht);
					System.Console.WriteLine("Insert book: title=" + ht["title"] + ", count=" + i);
					trans.Commit();
					trans.Dispose();
				}
				DBHandle.CloseConnection();
			}
		}
		//修改操作
		private static void sqlite_update()
		{
			IDBWrapper DBHandle = DBFactory.CreateSQLiteWrapper();
			if (DBHandle.OpenConnection("c:\\notepad.db"))
			{
				string sql = "select * from books";
				Hashtable ht = DBHandle.Select(sql);
				if (ht.Count > 0)
				{
					if (ht.ContainsKey("_id")) ht.Remove("_id");
					string sqlWhere = "_id = " + ht["_id"];
					ht["title"] = ht["title"].ToString() + "_title";
					ht["page_type"] = "page_type1";
					DbTransaction trans = DBHandle.BeginTransaction();
					int i = DBHandle.Insert("books", ht);
					System.Console.WriteLine("Update book: title=" + ht["title"] + ", count=" + i);
					trans.Commit();
					trans.Dispose();
				}
				DBHandle.CloseConnection();

			}
		}
		//查询操作
		private static void sqlite_list()
		{
			IDBWrapper DBHandle = DBFactory.CreateSQLiteWrapper();

			if (DBHandle.OpenConnection("c:\\notepad.db"))
			{
				string sql = "select * from books";
				IDBReader reader = DBHandle.SelectList(sql);
				if (reader.HasRows())
				{
					while (reader.Read())
					{
						Hashtable ht = reader.GetValue();
						System.Console.WriteLine("book title=" + ht["title"]);
					}
				}
				reader.Close();
				DBHandle.CloseConnection();
			}
		}
	}
}
