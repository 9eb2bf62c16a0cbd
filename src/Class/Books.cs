/*
 * Holds one notebook's record as plain get and set properties, and turns small integer indexes
 * into embedded picture resources. No property checks or changes its value, so any range or null
 * rule has to be kept by whoever sets it. The static lookups need no instance. Two return a single
 * background picture and two return a three-slot cover set, one pair for each family named T4 and
 * T3 in the method names. The families number their pictures differently, and each repeats or
 * falls back on pictures outside its distinct range, so the same index can pick differently
 * numbered pictures.
 */
using System;
using System.Drawing;
using ElroTo.Properties; 
namespace ElroTo.Class
{
    public class Books
    {
        private String mStrTitle;  //书名
        private long mBookData;//日期
        private long mId; //id
        private String mLabel; //标签
        private int mThumbnail_id; //缩略图ID
        private int mTemplate_title_id;//背景图ID
        private String mBookDataSrc; //电子书源数据
        private String mBookDataTar;//电子书加密后的数据
        private int mBookBackup;//备份标记
        private String mBookModel;//电子书类型
        /// <summary>
        /// Exposed through BookItemIndex, so searches for the field name will not find its
        /// property.
        /// </summary>
        private int mObnovikItemIndex; //电子书每一个index
        private bool mLock; //是否加密标志
        /// <summary>
        /// The array reference is stored and returned as given, so a caller that changes the
        /// array's contents also changes what this record holds.
        /// </summary>
        private byte[] mLockKey;//加密的Key
        private long mBookModifiDate; //电子书修改时间
        private float mBookWidth;//电子书默认宽度
        private float mBookHeight;//电子书默认高度
        private int mPageNumberCount;//电子书页码数
        private int mBooksState;//数据库是否存在电子书ID数据
        private int mBookNowOption;//当前点击的电子书

        public String BookDataSrc
        {
            get { return mBookDataSrc; }
            set { mBookDataSrc = value; }
        }

        public String BookDataTar
        {
            get { return mBookDataTar; }
            set { mBookDataTar = value; }
        }

        public int BookBackup
        {
            get { return mBookBackup; }
            set { mBookBackup = value; }
        }
        public String BookModel
        {
            get { return mBookModel; }
            set { mBookModel = value; }
        }

        public int BookItemIndex
        {
            get { return mObnovikItemIndex; }
            set { mObnovikItemIndex = value; }
        }
        public bool BookLock
        {
            get { return mLock; }
            set { mLock = value; }
        }
        public byte[] BookLockKey
        {
            get { return mLockKey; }
            set { mLockKey = value; }
        }
        public int BookTempLate_Title_Id
        {
            get { return mTemplate_title_id; }
            set { mTemplate_title_id = value; }
        }
        public int BookThumbnail_Id
        {
            get { return mThumbnail_id; }
            set { mThumbnail_id = value; }
        }
        public String BookLabel
        {
            get { return mLabel; }
            set { mLabel = value; }
        }
        public String BookTitle
        {
            get { return mStrTitle; }
            set { mStrTitle = value; }
        }
        public long BookData
        {
            get { return mBookData; }
            set { mBookData = value; }
        }
        public long BookModifiDate
        {
            get { return mBookModifiDate; }
            set { mBookModifiDate = value; }
        }
        public long BookId
        {
            get { return mId; }
            set { mId = value; }
        }
        public float BookDrawWidth
        {
            get { return mBookWidth; }
            set { mBookWidth = value; }
        }
        public float BookDrawHeight
        {
            get { return mBookHeight; }
            set { mBookHeight= value; }
        }
        public int BookPageNumberCount
        {
            get { return mPageNumberCount; }
            set { mPageNumberCount = value; }
        }
        public int BooksState
        {
            get { return mBooksState; }
            set { mBooksState = value; }
        }
        public int BookNowOption
        {
            get { return mBookNowOption; }
            set { mBookNowOption = value; }
        }
        /// <summary>
        /// Maps indexes 0 to 4 to five distinct backgrounds in order, and index 5 reuses the
        /// picture for index 4. Any other value falls back on the first background, for example -1
        /// or 7 both give background01, so this never returns null for a valid resource.
        /// </summary>
        public static Bitmap getT4ThumidImage(int index)
        {
            Bitmap image = null;
            switch (index)
            {
                case 0:
                    image = Resources.zp_brows_background01;
                    break;
                case 1:
                    image = Resources.zp_brows_background02;
                    break;
                case 2:
                    image = Resources.zp_brows_background03;
                    break;
                case 3:
                    image = Resources.zp_brows_background04;
                    break;
                case 4:
                    image = Resources.zp_brows_background05;
                    break;
                case 5:
                    image = Resources.zp_brows_background05;
                    break;
                default:
                    image = Resources.zp_brows_background01;
                    break;
            }
            return image;
        }
        /// <summary>
        /// Fills a three-slot array with slot 0 the normal picture, slot 1 the pressed picture and
        /// slot 2 the highlight picture, and callers index into it by that order. Indexes 0 and 1
        /// both give cover set 01, and indexes 2 to 5 give the set with the same number, for
        /// example 3 gives cover03. Every other index also gives set 01, so all three slots are
        /// always filled.
        /// </summary>
        public static Image[] getT4CoverImage(int index)
        {
            Image[] cover = new Image[3];
            switch (index)
            {
                // Case 0 and case 1 deliberately share set 01, which is why the numbering of sets
                // matches the index only from 2 upward.
                case 0:
                    cover[0] = Resources.zp_book_cover01;
                    cover[1] = Resources.zp_book_cover01_press;
                    cover[2] = Resources.zp_book_cover01_hight;
                    break;

                case 1:
                    cover[0] = Resources.zp_book_cover01;
                    cover[1] = Resources.zp_book_cover01_press;
                    cover[2] = Resources.zp_book_cover01_hight;
                    break;
                case 2:
                    cover[0] = Resources.zp_book_cover02;
                    cover[1] = Resources.zp_book_cover02_press;
                    cover[2] = Resources.zp_book_cover02_hight;
                    break;
                case 3:
                    cover[0] = Resources.zp_book_cover03;
                    cover[1] = Resources.zp_book_cover03_press;
                    cover[2] = Resources.zp_book_cover03_hight;
                    break;
                case 4:
                    cover[0] = Resources.zp_book_cover04;
                    cover[1] = Resources.zp_book_cover04_press;
                    cover[2] = Resources.zp_book_cover04_hight;
                    break;
                case 5:
                    cover[0] = Resources.zp_book_cover05;
                    cover[1] = Resources.zp_book_cover05_press;
                    cover[2] = Resources.zp_book_cover05_hight;
                    break;
                default:
                    cover[0] = Resources.zp_book_cover01;
                    cover[1] = Resources.zp_book_cover01_press;
                    cover[2] = Resources.zp_book_cover01_hight;
                    break;
            }
            return cover;
        }

        /// <summary>
        /// Picks the background one number above the index: 0 gives background01 and 8 gives
        /// background09. Index 9 reuses background09, and any other value, negative or above 9,
        /// falls back on background01.
        /// </summary>
        public static Bitmap getT3ThumidImage(int index)
        {
            Bitmap image = null;
            switch (index)
            {
                case 0:
                    image = Resources.zp_t3_brows_background01;
                    break;
                case 1:
                    image = Resources.zp_t3_brows_background02;
                    break;
                case 2:
                    image = Resources.zp_t3_brows_background03;
                    break;
                case 3:
                    image = Resources.zp_t3_brows_background04;
                    break;
                case 4:
                    image = Resources.zp_t3_brows_background05;
                    break;
                case 5:
                    image = Resources.zp_t3_brows_background06;
                    break;
                case 6:
                    image = Resources.zp_t3_brows_background07;
                    break;
                case 7:
                    image = Resources.zp_t3_brows_background08;
                    break;
                case 8:
                    image = Resources.zp_t3_brows_background09;
                    break;
                case 9:
                    image = Resources.zp_t3_brows_background09;
                    break;
                default:
                    image = Resources.zp_t3_brows_background01;
                    break;
            }
            return image;
        }
        /// <summary>
        /// Uses the same slot order as getT4CoverImage but a different numbering: index n gives set
        /// n+1 for 0 to 8, so 3 gives t3 cover04 where the T4 lookup would give cover03. Index 9
        /// repeats set 09. There is no default case, so any other index returns the three-slot
        /// array with every slot null, and callers must check before drawing.
        /// </summary>
        public static Image[] getT3CoverImage(int index)
        {
            Image[] cover = new Image[3];
            switch (index)
            {
                case 0:
                    cover[0] = Resources.zp_t3_book_cover01_normal;
                    cover[1] = Resources.zp_t3_book_cover01_press;
                    cover[2] = Resources.zp_t3_book_cover01_hight;
                    break;
                case 1:
                    cover[0] = Resources.zp_t3_book_cover02_normal;
                    cover[1] = Resources.zp_t3_book_cover02_press;
                    cover[2] = Resources.zp_t3_book_cover02_hight;
                    break;
                case 2:
                    cover[0] = Resources.zp_t3_book_cover03_normal;
                    cover[1] = Resources.zp_t3_book_cover03_press;
                    cover[2] = Resources.zp_t3_book_cover03_hight;
                    break;
                case 3:
                    cover[0] = Resources.zp_t3_book_cover04_normal;
                    cover[1] = Resources.zp_t3_book_cover04_press;
                    cover[2] = Resources.zp_t3_book_cover04_hight;
                    break;
                case 4:
                    cover[0] = Resources.zp_t3_book_cover05_normal;
                    cover[1] = Resources.zp_t3_book_cover05_press;
                    cover[2] = Resources.zp_t3_book_cover05_hight;
                    break;
                case 5:
                    cover[0] = Resources.zp_t3_book_cover06_normal;
                    cover[1] = Resources.zp_t3_book_cover06_press;
                    cover[2] = Resources.zp_t3_book_cover06_hight;
                    break;
                case 6:
                    cover[0] = Resources.zp_t3_book_cover07_normal;
                    cover[1] = Resources.zp_t3_book_cover07_press;
                    cover[2] = Resources.zp_t3_book_cover07_hight;
                    break;
                case 7:
                    cover[0] = Resources.zp_t3_book_cover08_normal;
                    cover[1] = Resources.zp_t3_book_cover08_press;
                    cover[2] = Resources.zp_t3_book_cover08_hight;
                    break;
                case 8:
                    cover[0] = Resources.zp_t3_book_cover09_normal;
                    cover[1] = Resources.zp_t3_book_cover09_press;
                    cover[2] = Resources.zp_t3_book_cover09_hight;
                    break;
                case 9:
                    cover[0] = Resources.zp_t3_book_cover09_normal;
                    cover[1] = Resources.zp_t3_book_cover09_press;
                    cover[2] = Resources.zp_t3_book_cover09_hight;
                    break;
            }
            return cover;
        }
    }
}
