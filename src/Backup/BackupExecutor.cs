/*
 * Copies one notebook from a source database into a target database. startBackup first checks that
 * a device is connected and that the source version is not newer than the target. It may then move
 * or delete the target's existing copy of the book, and runs CopyBooks inside a target
 * transaction. CopyBooks inserts the book row, converts lock data when going from version 1 to
 * version 2, and has CopyPages copy each page in page-number order along with its page_number and
 * datas rows. The static id lists map old page ids to new ones during one CopyPages call.
 * IsCancelled is polled between rows, and the events report progress, cancellation, completion or
 * failure.
 */
namespace ElroTo.Backup
{
    using ElroTo.Class;
    using ElroTo.DB;
    using System;
    using System.Collections;
    using System.Data.Common;
    using System.Threading;

    internal class BackupExecutor
    {
        /// <summary>
        /// Old page ids in the order they were copied. An index here matches the same index in
        /// mNewIdList and mTitleList. These lists are static, so all instances share them;
        /// CopyPages fills them and CopyPageNumber reads them.
        /// </summary>
        private static ArrayList mOldIdList = new ArrayList();
        private static ArrayList mNewIdList = new ArrayList();
        private static ArrayList mTitleList = new ArrayList();
        /// <summary>
        /// Starts true and is set false only when a book insert returns zero. The shown code never
        /// resets it, so one failure makes later CopyBooks calls on the same instance report
        /// failure too.
        /// </summary>
        private bool mIsBackupSuccess = true;
        /// <summary>
        /// Set from outside through IsCancelled; every copy and delete loop checks it after each
        /// row and stops there.
        /// </summary>
        private bool mIsCancelled;

        public event EventHandler<EventArgs> RecordBackuped;

        public event cPageBackupEvent argPageBackupOver;

        public event cPageBackupCancelledEvent argPageBackupCancelled;

        public event cPageBackupFailEvent argPageBackupFail;

        public event cPageBackupProgressEvent argPageBackupProgress;

        public BackupExecutor()
        {
        }

        /// <summary>
        /// With keepExists the existing target book is moved to a free id so bookID can be reused;
        /// without it the target's pages and book row are deleted.
        /// </summary>
        public void Preprocessing(IDBWrapper src, IDBWrapper tar, int bookID, bool keepExists)
        {
            if (keepExists)
            {
                this.MoveTargetBooks(tar, bookID);
                return;
            }
            this.RemoveTargetBooks(tar, bookID);
        }

        public void startBackup(IDBWrapper src, IDBWrapper tar, int bookId, int index)
        {
            try
            {
                // Without a connected device the only result is the fail event; nothing is
                // written.
                if (!obnovikAppDef.getUSBState())
                {
                    if (this.argPageBackupFail != null)
                    {
                        this.argPageBackupFail();
                    }
                }
                else
                {
                    // A source with a higher version than the target is refused. An equal or lower
                    // version goes ahead, and the step from 1 to 2 is converted in CopyBooks.
                    if (src.getSqliteVersion() > tar.getSqliteVersion())
                    {
                        if (this.argPageBackupFail != null)
                        {
                            this.argPageBackupFail();
                        }
                    }
                    else
                    {
                        // Index 1 keeps the existing copy and 2 replaces it. Any other value goes
                        // straight to the copy without touching the target's existing book.
                        switch (index)
                        {
                            case 1:
                                this.Preprocessing(src, tar, bookId, true);
                                break;

                            case 2:
                                this.Preprocessing(src, tar, bookId, false);
                                break;
                        }
                        // Preprocessing runs before this transaction, so only the copy itself is
                        // committed as one unit. Commit is reached only if CopyBooks returns
                        // without throwing; otherwise the catch raises the fail event.
                        DbTransaction myTransaction = tar.BeginTransaction();
                        this.CopyBooks(src, tar, bookId);
                        myTransaction.Commit();
                        myTransaction.Dispose();
                    }
                }
            }
            catch
            {
                if (this.argPageBackupFail != null)
                {
                    this.argPageBackupFail();
                }
            }
        }

        /// <summary>
        /// Rereads the newly inserted book in the target and clears its lock. It also sets
        /// thumbnail_id to 1 and template_title_id to 0, and replaces lock_key with bytes derived
        /// from the book's book_date.
        /// </summary>
        private void ChangeData(IDBWrapper tar, int bookId)
        {
            try
            {
                string date = "";
                string sql = "select _id,book_date,lock,lock_key,thumbnail_id,template_title_id from books where _id='" + bookId + "'";
                IDBReader reader = tar.SelectList(sql);
                Hashtable bookHt = null;
                if (reader.HasRows())
                {
                    // The query filters on _id, so at most one row is expected; if several came
                    // back, the last one would win.
                    while (reader.Read())
                    {
                        bookHt = reader.GetValue();
                        date = bookHt["book_date"].ToString();
                    }
                }
                reader.Close();
                string where = "_id = " + bookHt["_id"];
                bookHt["lock"] = "0";
                bookHt["thumbnail_id"] = "1";
                bookHt["template_title_id"] = "0";
                // The input is the book_date text, a comma, then a fixed suffix. The bytes
                // obnovikMD5.md5rawUTF8 returns for it become the new lock_key.
                string strPlain = date + ",LOCK_KEY_SALT_PLACEHOLDER";
                bookHt["lock_key"] = obnovikMD5.md5rawUTF8(strPlain);
                DbTransaction myTransaction = tar.BeginTransaction();
                tar.Update("books", bookHt, where);
                myTransaction.Commit();
                myTransaction.Dispose();
            }
            catch
            {
                if (this.argPageBackupFail != null)
                {
                    this.argPageBackupFail();
                }
            }
        }

        public void CopyBooks(IDBWrapper src, IDBWrapper tar, int bookID)
        {
            // Filtering on _id yields at most one book row, which is inserted with its original
            // _id.
            IDBReader reader = src.SelectList("select * from books where _id = " + bookID);
            if (reader.HasRows())
            {
                while (reader.Read())
                {
                    Hashtable ht = reader.GetValue();
                    // Pages are copied only when the insert reports a written row; otherwise the
                    // run is marked failed.
                    if (tar.Insert("books", ht) > 0L)
                    {
                        if ((src.getSqliteVersion() == 1) && (tar.getSqliteVersion() == 2))
                        {
                            // The lock data is converted before pages are copied, so it happens
                            // even if a later page copy is cancelled.
                            this.ChangeData(tar, int.Parse(ht["_id"].ToString()));
                        }
                        this.CopyPages(src, tar, bookID);
                    }
                    else
                    {
                        this.mIsBackupSuccess = false;
                    }
                    if (this.mIsCancelled)
                    {
                        break;
                    }
                }
            }
            reader.Close();
            // Exactly one of the three outcome events is raised per call, and cancellation takes
            // priority over success and failure.
            if (this.mIsCancelled)
            {
                if (this.argPageBackupCancelled != null)
                {
                    this.argPageBackupCancelled();
                }
            }
            else if (this.mIsBackupSuccess)
            {
                if (this.argPageBackupOver != null)
                {
                    this.argPageBackupOver();
                }
            }
            else if (this.argPageBackupFail != null)
            {
                this.argPageBackupFail();
            }
        }

        /// <summary>
        /// Copies every datas row of the old page. _id is dropped so the target assigns a new one,
        /// and page_id is pointed at the new page. Errors propagate to the caller and end in
        /// startBackup's catch.
        /// </summary>
        private static void CopyDatas(IDBWrapper src, IDBWrapper tar, int oldPageID, int newPageID)
        {
            try
            {
                IDBReader reader = src.SelectList("select * from datas where page_id = " + oldPageID);
                if (reader.HasRows())
                {
                    while (reader.Read())
                    {
                        Hashtable ht = reader.GetValue();
                        ht.Remove("_id");
                        ht.Remove("page_id");
                        ht.Add("page_id", newPageID);
                        tar.Insert("datas", ht);
                    }
                }
                reader.Close();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// page_number rows share their _id with their page. A link_page_number that names an
        /// already copied page is rewritten to that page's new id. A link to a later page is not
        /// yet in mOldIdList, so it keeps its old value.
        /// </summary>
        private static void CopyPageNumber(IDBWrapper src, IDBWrapper tar, int oldPageID, int newPageID)
        {
            Hashtable ht = src.Select("select * from page_number where _id = " + oldPageID);
            int linkPageId = 0;
            try
            {
                // A missing, null or non-numeric link throws here and is treated as 0, meaning no
                // link.
                linkPageId = int.Parse(ht["link_page_number"].ToString());
            }
            catch
            {
                linkPageId = 0;
            }
            string strTitle = "";
            // When a link exists, the current page's copy gets the linked page's title. If the
            // link was not found, strTitle stays empty and the title is cleared. The current page
            // is always in the lists, because CopyPages adds it just before this call.
            if (linkPageId > 0)
            {
                for (int i = 0; i < mOldIdList.Count; i++)
                {
                    if (linkPageId == int.Parse(mOldIdList[i].ToString()))
                    {
                        ht.Remove("link_page_number");
                        ht.Add("link_page_number", mNewIdList[i]);
                        strTitle = mTitleList[i].ToString();
                        break;
                    }
                }
                for (int j = 0; j < mOldIdList.Count; j++)
                {
                    string sql;
                    if (oldPageID == int.Parse(mOldIdList[j].ToString()))
                    {
                        // Single quotes are doubled so the title stays a valid SQL string literal.
                        sql = "update pages set title_text='" + strTitle.Replace("'", "''") + "' where _id=" + int.Parse(mNewIdList[j].ToString());
                        tar.ExecuteSQL(sql);
                        break;
                    }
                }
            }
            // The row takes the new page id, so CopyPages' join on a._id = b._id still pairs the
            // page with its number in the target.
            ht.Remove("_id");
            ht.Add("_id", newPageID);
            tar.Insert("page_number", ht);
        }

        private void CopyPages(IDBWrapper src, IDBWrapper tar, int bookID)
        {
            mOldIdList.Clear();
            mNewIdList.Clear();
            mTitleList.Clear();
            // The join skips pages that have no page_number row. The ordering lets the id lists
            // grow in page order, which is what makes links to earlier pages resolvable.
            string strSQL = string.Format("select a.* from pages a, page_number b where a.book_id = {0} and a._id = b._id order by b.page_number", bookID);
            IDBReader reader = src.SelectList(strSQL);
            if (reader.HasRows())
            {
                // A 1-based count of rows read, sent as progress. A row that ends in a break gets
                // RecordBackuped but no progress event.
                int i = 1;
                while (reader.Read())
                {
                    Hashtable ht = reader.GetValue();
                    int num = Convert.ToInt32(ht["_id"]);
                    string strTitle = ht["title_text"].ToString();
                    // _id is removed so the target's AUTOINCREMENT assigns the new page id.
                    ht.Remove("_id");
                    if (tar.Insert("pages", ht) > 0L)
                    {
                        // sqlite_sequence holds the largest AUTOINCREMENT id used for the table,
                        // which right after the insert is the new row's id. For example, if the
                        // target's highest page id was 40, the new page gets 41 and seq reads 41.
                        int sqliteSequence = GetSqliteSequence(tar, "pages");
                        mOldIdList.Add(num);
                        mNewIdList.Add(sqliteSequence);
                        mTitleList.Add(strTitle);
                        CopyPageNumber(src, tar, num, sqliteSequence);
                        CopyDatas(src, tar, num, sqliteSequence);
                    }
                    if (this.RecordBackuped != null)
                    {
                        this.RecordBackuped(this, new EventArgs());
                    }
                    if (this.mIsCancelled || !obnovikAppDef.getUSBState())
                    {
                        break;
                    }
                    if (this.argPageBackupProgress != null)
                    {
                        this.argPageBackupProgress(i);
                    }
                    // Pauses 200 ms per page, so 50 pages add about 10 seconds.
                    Thread.Sleep(200);
                    i++;
                }
            }
            reader.Close();
            // Cleared again so mappings from this book are not seen by the next copy.
            mOldIdList.Clear();
            mNewIdList.Clear();
            mTitleList.Clear();
        }

        private static int GetSqliteSequence(IDBWrapper wrapper, string tableName)
        {
            string sql = string.Format("select seq from sqlite_sequence where name='{0}'", tableName);
            Hashtable ht = wrapper.Select(sql);
            // Returns 0 when the table has no sqlite_sequence row, which is the case when nothing
            // has ever been inserted into it.
            return ((ht.Count <= 0) ? 0 : Convert.ToInt32(ht["seq"]));
        }

        /// <summary>
        /// Returns the first column of the first row, or 0 on an empty result or any error,
        /// including a value that cannot be converted.
        /// </summary>
        private static int GetValue(IDBWrapper wrapper, string sql)
        {
            try
            {
                Hashtable ht = wrapper.Select(sql);
                IDictionaryEnumerator itor = ht.GetEnumerator();
                return (itor.MoveNext() ? Convert.ToInt32(itor.Value) : 0);
            }
            catch
            {
                return 0;
            }
        }

        private void MoveTargetBooks(IDBWrapper wrapper, int bookID)
        {
            // For example, if the highest book id is 7 the book moves to 8; an empty or failing
            // query gives 1.
            int value = GetValue(wrapper, "select max(_id) from books") + 1;
            try
            {
                // Foreign keys are turned off so the ids can be changed without constraint checks.
                // The finally block turns them back on even when an update throws.
                wrapper.ExecuteSQL("PRAGMA foreign_keys=OFF;");
                string sql = string.Format("update books set _id = {0} where _id = {1}", value, bookID);
                // Each step runs only if the previous one changed rows, so for a book without
                // pages the page_number rows are left as they are.
                if (wrapper.ExecuteSQL(sql) > 0L)
                {
                    sql = string.Format("update pages set book_id = {0} where book_id = {1}", value, bookID);
                    if (wrapper.ExecuteSQL(sql) > 0L)
                    {
                        sql = string.Format("update page_number set book_id = {0} where book_id = {1}", value, bookID);
                        wrapper.ExecuteSQL(sql);
                    }
                }
            }
            finally
            {
                wrapper.ExecuteSQL("PRAGMA foreign_keys=ON;");
            }
        }

        private void RemoveTargetBooks(IDBWrapper wrapper, int bookID)
        {
            string sql = string.Format("select _id from pages where book_id = '{0}'", bookID);
            IDBReader reader = wrapper.SelectList(sql);
            if (reader.HasRows())
            {
                while (reader.Read())
                {
                    Hashtable ht = reader.GetValue();
                    int pageID = Convert.ToInt32(ht["_id"]);
                    wrapper.ExecuteSQL("delete from pages where _id = " + pageID);
                    if (this.mIsCancelled)
                    {
                        break;
                    }
                }
            }
            reader.Close();
            // On cancellation the book row stays and only some of its pages may be gone.
            if (!this.mIsCancelled)
            {
                wrapper.ExecuteSQL("delete from books where _id = " + bookID);
            }
        }

        /// <summary>
        /// Setting this to true makes the running loops stop after their current row. The class
        /// never sets it back to false.
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                return this.mIsCancelled;
            }
            set
            {
                this.mIsCancelled = value;
            }
        }

        public delegate void cPageBackupCancelledEvent();

        public delegate void cPageBackupEvent();

        public delegate void cPageBackupFailEvent();

        /// <summary>
        /// The value is the 1-based number of the page just copied.
        /// </summary>
        public delegate void cPageBackupProgressEvent(int value);
    }
}
