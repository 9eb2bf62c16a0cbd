/*
 * Holds one row of a book's page table as a plain record: id, number, title, content, thumbnail,
 * image and text buffers, and creation and modification times. Each public property reads and
 * writes its private field directly, with no validation, copying or conversion. A byte array
 * handed in is therefore the same array handed back, and a null or out-of-range value passes
 * through unchanged.
 */
using System;
using System.Windows.Forms;
using ElroTo.Controls;
namespace ElroTo.Class
{
    public class Pages
    {
        #region//属性
        /// <summary>
        /// 页表中的缩略图。
        /// </summary>
        private byte[] mPageThumbnail;
        public byte[] PageThumbnail
        {
            get { return mPageThumbnail; }
            set { mPageThumbnail = value; }
        }

        /// <summary>
        /// 页表中，页面的ID。
        /// </summary>
        private Int64 mPageId;
        /// <summary>
        /// PageID is an Int64 kept apart from the Int32 PageNumber, so the id says nothing about
        /// the page's position.
        /// </summary>
        public Int64 PageID
        {
            get { return mPageId; }
            set { mPageId = value; }
        }

        /// <summary>
        /// 页表中，页面的序号。
        /// </summary>
        private Int32 mPageNumber;
        public Int32 PageNumber
        {
            get { return mPageNumber; }
            set { mPageNumber = value; }
        }

        /// <summary>
        /// 页表中，页面的内容。
        /// </summary>
        private byte[] mPageContent;
        public byte[] PageContent
        {
            get { return mPageContent; }
            set { mPageContent = value; }
        }

        /// <summary>
        /// 页表中，对象，的数据缓冲。
        /// </summary>
        private byte[] mPageImageBuffer;
        public byte[] PageImageBuffer
        {
            get { return mPageImageBuffer; }
            set { mPageImageBuffer = value; }
        }

        /// <summary>
        /// 页表中，文本，的数据缓冲。
        /// </summary>
        private String mPageTextBuffer;
        public String PageTextBuffer
        {
            get { return mPageTextBuffer; }
            set { mPageTextBuffer = value; }
        }

        /// <summary>
        /// 页表中，页面的标题。
        /// </summary>
        private String mPageTitle;
        public String PageTitle
        {
            get { return mPageTitle; }
            set { mPageTitle = value; }
        }

        /// <summary>
        /// 页表中，书页最后一次改变的时间。
        /// </summary>
        private Int64 mPageModfiDate;
        /// <summary>
        /// Both times are kept as raw Int64 values; nothing here fixes their unit or converts them.
        /// </summary>
        public Int64 PageModefiDate
        {
            get { return mPageModfiDate; }
            set { mPageModfiDate = value; }
        }

        /// <summary>
        /// 页表中，页面第一次建立的时间。
        /// </summary>
        private Int64 mPageDate;
        public Int64 PageDate
        {
            get { return mPageDate; }
            set { mPageDate = value; }
        }
        #endregion
    }
}
