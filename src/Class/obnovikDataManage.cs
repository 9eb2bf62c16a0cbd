/*
 * Queues books to copy and works through them one at a time on a single background thread. Add
 * appends a book, and startData starts the worker only if one is not already running. For each
 * queued book, backup opens the source and target databases, runs a BackupExecutor and forwards
 * its events tagged with the book's BookItemIndex. JudgeModel chooses the executor's mode by
 * looking in the target for books with the same title. A book is taken off the queue after its
 * attempt whatever the result, so a failed book is not retried.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using ElroTo.DB;


namespace ElroTo.Class
{
    class obnovikDataManage
    {
        public delegate void cPageBackupCancelledEvent(Int32 index);
        public delegate void cPageBackupEvent(Int32 index);
        public delegate void cPageBackupFailEvent(Int32 index);
        public delegate void cPageBackupProgressEvent(Int32 index, Int32 value);

        /// <summary>
        /// Each event carries the BookItemIndex of the book concerned; events raised directly by
        /// this class come from the worker thread.
        /// </summary>
        public event cPageBackupEvent argPageBackupOver;
        public event cPageBackupProgressEvent argPageBackupProgress;
        public event cPageBackupFailEvent argPageBackupFail;
        public event cPageBackupCancelledEvent argPageBackupCancelled;


        /// <summary>
        /// True while the worker thread runs; startData reads it so that only one worker exists at
        /// a time. The UI thread and the worker both use mList, so each of them locks it, and the
        /// flag is set and cleared under the same lock.
        /// </summary>
        private bool mState = false;
        private ArrayList mList = new ArrayList();   //暂存每次备份



        /// <summary>
        /// The book now being processed, which the forwarding handlers use to tag the executor's
        /// events.
        /// </summary>
        Books mBook = null;
        ElroTo.Backup.BackupExecutor backupEx;

        public bool getState()
        {
            return mState;

        }

        public void Add(Books books)
        {
            lock (mList)
            {
                mList.Add(books);
            }
        }
        private void Remove(Books books)
        {
            mList.Remove(books);
        }
        private void RemoveAll()
        {
            mList.Clear();
        }

        /// <summary>
        /// Only the head of the queue can be running, so cancelling it sets IsCancelled on the
        /// current executor and lets the executor report the cancel; a head whose executor does not
        /// exist yet gets it from its cancel state when backup creates one. A book further back is
        /// removed at once and reported as cancelled.
        /// </summary>
        public void Cancal(Books book)
        {
            lock (mList)
            {
                for (int i = 0; i < mList.Count; i++)
                {

                    if (book == (Books)mList[i])
                    {
                        if (i == 0)
                        {
                            if (backupEx != null)
                            {
                                backupEx.IsCancelled = true;
                            }
                        }
                        else
                        {
                            //循环比较后删除
                            mList.Remove(book);
                            if (argPageBackupCancelled != null)
                            {
                                argPageBackupCancelled(book.BookItemIndex);
                            }
                        }

                    }

                }
            }

        }

        public void startData()
        {
            lock (mList)
            {
                if (mState == false)
                {
                    mState = true;

                    // The loop in opationData checks the count on every pass, so books added while
                    // it runs are still processed.
                    Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(opationData));
                    t.Start();
                }
            }
        }

        private void opationData()
        {
            while (true)
            {
                Books book;
                // The count is checked and the flag cleared under one lock, so a book added
                // meanwhile is either seen here or starts a new worker in startData.
                lock (mList)
                {
                    if (mList.Count == 0)
                    {
                        mState = false;
                        return;
                    }
                    book = (Books)mList[0];
                }
                backup(book);

                // Removal comes after backup returns, so the book stays at index 0 while it runs,
                // which is how Cancal recognises it.
                lock (mList)
                {
                    mList.Remove(book);
                }

            }
        }
        private void backup(Books book)
        {
            try
            {
                mBook = book;

                //动作
                IDBWrapper dbSource = DBFactory.CreateSQLiteWrapper();
                IDBWrapper dbTarget = DBFactory.CreateSQLiteWrapper();

                // If obnovikFile.returnFileOn reports false for either path, the book is reported
                // as failed and no connection is used.
                if (!ElroTo.Class.obnovikFile.returnFileOn(book.BookDataSrc))
                {
                    if (argPageBackupFail != null)
                    {
                        argPageBackupFail(mBook.BookItemIndex);
                    }
                    return;
                }
                if (!ElroTo.Class.obnovikFile.returnFileOn(book.BookDataTar))
                {
                    if (argPageBackupFail != null)
                    {
                        argPageBackupFail(mBook.BookItemIndex);
                    }
                    return;
                }

                if (dbSource.OpenConnection(book.BookDataSrc) && dbTarget.OpenConnection(book.BookDataTar))
                {
                    // Each book gets a new executor with fresh handlers, and Cancal targets this
                    // latest instance; a cancel that came before it is taken from the book's state.
                    backupEx = new ElroTo.Backup.BackupExecutor();
                    backupEx.IsCancelled = book.BooksState == (int)bookState.cancel;
                    backupEx.argPageBackupCancelled += new ElroTo.Backup.BackupExecutor.cPageBackupCancelledEvent(backupEx_argPageBackupCancelled);
                    backupEx.argPageBackupFail += new ElroTo.Backup.BackupExecutor.cPageBackupFailEvent(backupEx_argPageBackupFail);
                    backupEx.argPageBackupOver += new ElroTo.Backup.BackupExecutor.cPageBackupEvent(backupEx_argPageBackupOver);
                    backupEx.argPageBackupProgress += new ElroTo.Backup.BackupExecutor.cPageBackupProgressEvent(backupEx_argPageBackupProgress);

                    // Convert.ToInt32 throws OverflowException when BookId is outside the Int32
                    // range, and the catch below reports that as a failure.
                    backupEx.startBackup(dbSource, dbTarget, Convert.ToInt32(book.BookId), JudgeModel(book));

                    // The connections are closed only after startBackup returns, and both paths
                    // are then checked again.
                    dbSource.CloseConnection();
                    dbTarget.CloseConnection();

                    if (!ElroTo.Class.obnovikFile.returnFileOn(book.BookDataSrc))
                    {
                        if (argPageBackupFail != null)
                        {
                            argPageBackupFail(mBook.BookItemIndex);
                        }
                        return;
                    }
                    if (!ElroTo.Class.obnovikFile.returnFileOn(book.BookDataTar))
                    {
                        if (argPageBackupFail != null)
                        {
                            argPageBackupFail(mBook.BookItemIndex);
                        }
                        return;
                    }
                }
                else
                {
                    // Whichever of the two did open is closed again.
                    dbSource.CloseConnection();
                    dbTarget.CloseConnection();
                    if (argPageBackupFail != null)
                    {
                        argPageBackupFail(mBook.BookItemIndex);
                    }
                }
            }
            catch (Exception)
            {
                if (argPageBackupFail != null)
                {
                    argPageBackupFail(mBook.BookItemIndex);
                }
            }
        }

        private void backupEx_argPageBackupCancelled()
        {
            if (argPageBackupCancelled != null)
            {
                argPageBackupCancelled(mBook.BookItemIndex);
            }
        }

        private void backupEx_argPageBackupFail()
        {
            if (argPageBackupFail != null)
            {
                argPageBackupFail(mBook.BookItemIndex);
            }
        }

        private void backupEx_argPageBackupOver()
        {
            if (argPageBackupOver != null)
            {
                argPageBackupOver(mBook.BookItemIndex);
            }
        }

        private void backupEx_argPageBackupProgress(int value)
        {
            if (argPageBackupProgress != null)
            {
                argPageBackupProgress(mBook.BookItemIndex, value);
            }
        }

        //1为备份，2为覆盖
        private int JudgeModel(Books book)
        {

            ArrayList idList = new ArrayList();
            IDBWrapper dbTarget = DBFactory.CreateSQLiteWrapper();
            // Quotes are doubled so a title keeps its place in the literal: O'Neil becomes
            // 'O''Neil'; a null title searches for the empty title.
            string str = "select _id from books where title='" + (book.BookTitle ?? "").Replace("'", "''") + "'";
            // When the target cannot be opened, the list stays empty and the method returns 1.
            if (dbTarget.OpenConnection(book.BookDataTar))
            {
                IDBReader reader = dbTarget.SelectList(str);
                if (reader.HasRows())
                {
                    while (reader.Read())
                    {
                        Hashtable htTable = reader.GetValue();
                        idList.Add(long.Parse(htTable["_id"].ToString()));
                    }
                }
                reader.Close();
                dbTarget.CloseConnection();
            }
            //相同的书目不存在 则返回备份
            if (idList.Count == 0) return 1;
            // With target rows titled "A" having _id 3 and 7, BookId 7 returns 2, while BookId 5
            // returns 1 because only the title matches.
            for (int i = 0; i < idList.Count; i++)
            {
                // The unboxing cast works because long.Parse stored a boxed Int64.
                if ((Int64)idList[i] == book.BookId)
                {
                    return 2;
                }
            }
            return 1;
        }
    }
}
