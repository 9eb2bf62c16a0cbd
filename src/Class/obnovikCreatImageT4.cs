/*
 * Renders a stored notebook page into a System.Drawing bitmap by driving a native pull parser from
 * FileFormat.dll over the page's content, image and text buffers. getBitmap walks the parser's
 * events: attribute events load geometry, colour, matrices and image bytes into an
 * obnovikCreatImageBase object, and each end tag makes that object draw the finished element onto
 * the bitmap. Static state links the calls: setMaxtri and setSize must be called before getBitmap,
 * which uses their values and then resets them. Text in the non-T3 mode is queued as path data and
 * drawn only after parsing ends. The getBitmapBy* helpers load a page record from SQLite and pass
 * its three buffers to getBitmap.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using ElroTo.SQLite;

namespace ElroTo.Class
{
    /// <summary>
    /// All members are static, so the scale, size and text queue below are shared by every caller
    /// of this class.
    /// </summary>
    class obnovikCreatImageT4
    {
        // Cursor Handle
        [DllImport("user32.dll")]
        public static extern IntPtr LoadCursorFromFile(String fileName);
        [DllImport("user32.dll")]
        public static extern IntPtr SetCursor(IntPtr cursorHandle);
        [DllImport("user32.dll")]
        public static extern UInt32 DestroyCursor(IntPtr cursorHandle);

        /// <summary>
        /// Native parser lifecycle: createParser returns a handle that every other FileFormat.dll
        /// call takes, and getBitmap creates one per call and ends it with destroyParser.
        /// </summary>
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getValueBufferSize(IntPtr ab);
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr getValueBuffer(IntPtr ab);
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void destroyParser(IntPtr ab);
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr createParser();

        /// <summary>
        /// These hand the parser unmanaged copies of the page buffers, so getBitmap keeps those
        /// copies allocated until after destroyParser.
        /// </summary>
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setInput(IntPtr pParser, IntPtr pBuf, int size);
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setText(IntPtr pParser, IntPtr pBuf, int size);
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void setImage(IntPtr pParser, IntPtr pBuf, int size);

        /// <summary>
        /// Pull-style iteration: getEventType reports the current event, next advances and returns
        /// the new event type, and getName gives the name code of the current tag or attribute,
        /// matched against the constants below.
        /// </summary>
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getEventType(IntPtr pParser);
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int next(IntPtr pParser);
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getName(IntPtr pParser);

        /// <summary>
        /// Value accessors for the current attribute, either as a scalar int or float or as a raw
        /// byte buffer (getValueBuffer) with its byte count (getValueBufferSize).
        /// </summary>
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getIntegerValue(IntPtr pParser);
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern float getFloatValue(IntPtr pParser);
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getTextBufferSize(IntPtr pParser);
        [DllImport("FileFormat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr getTextBuffer(IntPtr pParser);

        // Event type definitions
        public const int START_DOCUMENT = 1;
        public const int END_DOCUMENT = 2;
        public const int START_TAG =  3;
        public const int END_TAG =  4;
        public const int ATTRIBUTE  = 5;

        /// <summary>
        /// Name codes returned by getName live in their own range, so START_TAG and the RESERVE3
        /// code sharing the value 3 do not clash.
        /// </summary>
        public const int INVALID_NAME = -1;

        /// <summary>
        /// getBitmap's switches handle only some of these codes, and every other code, RESERVE
        /// entries included, falls into its default case and is skipped.
        /// </summary>
        public const int RESERVE0  =   0;
        public const int RESERVE1  =   1;
        public const int ATTRIBUTE_SVG_RECT = 2;
        public const int RESERVE3  =   3;
        public const int RESERVE4  =   4;
        public const int RESERVE5  =   5;
        public const int RESERVE6  =   6;
        public const int RESERVE7  =   7;
        public const int RESERVE8  =   8;
        public const int RESERVE30 =   48;

        // XML attr type name
        public const int ATTRIBUTE_TRANSFORM = 49;          //declare transform matrix
        public const int RESERVE32 =   50;
        public const int RESERVE33 =   51;
        public const int RESERVE34 =   52;
        public const int RESERVE35 =   53;
        public const int ATTRIBUTE_TEXT_RECT = 54;          //declare rectangle to draw text in
        public const int RESERVE37 =   55;
        public const int ELEMENT_SHAPE         = 56;
        public const int ELEMENT_STROKE        = 57;
        public const int ELEMENT_STROKES       = 58;
        public const int ELEMENT_TEXT_BOX      = 59;
        public const int ELEMENT_IMAGE         = 60;
        public const int ATTRIBUTE_FONT_NAME   = 61;        //text: font name
        public const int ATTRIBUTE_FONT_SIZE   = 62;        //text: font size
        public const int ATTRIBUTE_FONT_STYLE  = 63;        //text: font style
        public const int ATTRIBUTE_TEXT_SPACE_MULT  = 64;   //spacing multiplier
        public const int ATTRIBUTE_TEXT_SPACE_ADD   = 65;   //spacing add-on
        public const int ATTRIBUTE_TEXT_LINES_OFFSET = 66; //number of lines to skip at start of each paragraph
        public const int ATTRIBUTE_TEXT_LINES_LBOTTOM = 67; //number of lines to keep at bottom of each para
        public const int RESERVE44 = 68;
        public const int ELEMENT_IMAGE_SOURCE  = 69;        //source info for image element
        public const int ELEMENT_TEXT_SOURCE   = 70;        //source info for text element
        public const int ELEMENT_TEXT          = 71;        //text block info starts
        public const int ELEMENT_TEXT_CANDIDATE_TEXT = 72;  // candidate text
        public const int ATTRIBUTE_TEXT_CANDIDATE_TEXT = 73;// candidate text
        public const int ATTRIBUTE_TEXT_CANDIDATE_TEXT_LENGTHS = 74;// each candidate text's length
        public const int ATTRIBUTE_TEXT_LAYOUT_STRATEGY = 75; // text layout in font, with changing size, 
        public const int ATTRIBUTE_TEXT_ASCENT    = 76; // distance from top to baseline; if not given, use code guess

        public const int ATTRIBUTE_IMAGE_SOURCE = 77; //source for image
        public const int ATTRIBUTE_TEXT_SOURCE  = 78; //source for text
        public const int ATTRIBUTE_PAINT_STYLE  = 79; //0: no fill; 1: fill with color but no border; 2: fill with color and border
        public const int ATTRIBUTE_STROKE_STYLE = 80; //when paint_style = 2, specify the style of border to draw
        public const int ATTRIBUTE_STROKE_WIDTH = 81; //width of the stroke
        public const int ATTRIBUTE_STROKE_COLOR = 82; //color of the stroke
        public const int ATTRIBUTE_PATH_DATA    = 83; //Sgpr xml file path data
        public const int ATTRIBUTE_STROKE_DATA  = 84; //equal path, but help identify book
        public const int ELEMENT_SVG            = 85;
        public const int ELEMENT_GROUP          = 86; // for collect of strokes and shapes, but basicaly the same as ELEMENT_STROKES

        public const int ATTRIBUTE_READ_ONLY    = 96; // 1: can't make changes; 0: can be updated
        public const int ATTRIBUTE_STROKE_ID    = 97; // a tag linked to touch input; corr. to src_stroke_id in source element
        public const int ATTRIBUTE_VISIBILITY   = 98; // draw or not; -1 don't know (usually use default)

        //for cross-plateform ------------START
        private static float mMx=0;
        private static float mMy=0;
        private static ArrayList mPointsAndVerbs=new ArrayList();
        /// <summary>
        /// Chooses how text is handled. When true, text is drawn at the ELEMENT_TEXT end tag. When
        /// false, path data inside a text block is queued for drawT4Text. Only the
        /// ATTRIBUTE_SVG_RECT attribute changes it.
        /// </summary>
        private static bool mModeT3 = true;
        /// <summary>
        /// True from an ATTRIBUTE_TEXT_RECT seen in non-T3 mode until the next ELEMENT_TEXT end
        /// tag, and while it is true, path data goes to mPointsAndVerbs instead of creatOBJ.
        /// </summary>
        private static bool mT4Text = false;

        /// <summary>
        /// Sets the x and y scale that getBitmap applies to matrix translations, text-rect sizes,
        /// image sizes and path points. Most of these uses test only mMx, so a zero mMx turns
        /// scaling off even when mMy is non-zero.
        /// </summary>
        public static void setMaxtri(float sMx, float sMy)
        {
            mMx = sMx;
            mMy = sMy;
        }
        
        private static int mMWidth=0;
        private static int mMHeight=0;
        /// <summary>
        /// Canvas size used when getBitmap is passed a null bitmap. Only the width is tested, and a
        /// zero width selects the default size.
        /// </summary>
        public static void setSize(int sMw, int sMh)
        {
            mMWidth = sMw;
            mMHeight = sMh;
        }
        
        //for cross-plateform ------------END

        public const int RESERVE7F = 127;
        public const int ATTRIBUTE_DYNAMIC_COMMON_START = 128;
        public const int ATTRIBUTE_DYNAMIC_FLOAT_START  = 112;
 
        public const int ATTRIBUTE_DYNAMIC_START = 176;                // = 0xb0;

        // Our special document type
        public const int DOCUMENT  = 0x00008000;


        // Useful functions for drawing in PC     
        public static System.Drawing.Bitmap getBitmap(System.Drawing.Bitmap image, byte[] sConten, byte[] sImage_buffer, String sText_buffer)
        {
            // getBitmap renders one page. It reuses the bitmap passed in or creates one, copies
            // the three inputs into unmanaged memory, feeds them to a new parser and draws element
            // by element as end tags arrive. It then draws any queued T4 text and returns the
            // bitmap. Any exception is swallowed, and the bitmap is returned as it stood at that
            // point, with the static scale and size left unreset.
            try
            {
                //create Bitmap
                
                if (image == null)
                {
                    // Only the width set through setSize decides between the configured size and
                    // the fixed 768 by 941 default.
                    if(mMWidth==0)
                    {
                    
                     image = new System.Drawing.Bitmap(768, 941);
                    }
                    else
                    {
                        image = new System.Drawing.Bitmap(mMWidth, mMHeight);
                    }
                }
                
                // creatOBJ collects state from attribute events (matrix, colour, stroke width,
                // image bytes, text rectangle and paths) and draws it when the matching end tag
                // arrives. jz_over is called on it once, after the loop.
                obnovikCreatImageBase creatOBJ = new obnovikCreatImageBase();
                System.Drawing.Image imageT3 = null;

                // These stay as zero handles when their input is missing, which lets all three be
                // passed to FreeHGlobal after parsing, since freeing a zero handle does nothing.
                IntPtr inputBuff = new IntPtr();
                IntPtr imageBuff = new IntPtr();
                IntPtr textBuff = new IntPtr();

                if (sConten != null)
                {
                    inputBuff = Marshal.AllocHGlobal(sConten.Length);
                    Marshal.Copy(sConten, 0, inputBuff, sConten.Length);
                }

                if (sImage_buffer != null)
                {
                    imageBuff = Marshal.AllocHGlobal(sImage_buffer.Length);
                    Marshal.Copy(sImage_buffer, 0, imageBuff, sImage_buffer.Length);
                }


                byte[] stext = new byte[0];
                if (sText_buffer != null && sText_buffer.Length != 0)
                {
                    stext = System.Text.Encoding.Default.GetBytes(sText_buffer);
                    // Padded with a zero byte to the even length that setText is given below.
                    Array.Resize(ref stext, (stext.Length + 1) & (~1));
                    // For example, 3 encoded bytes become 4 through (3 + 1) & ~1, while 4 bytes
                    // stay 4.
                    textBuff = Marshal.AllocHGlobal(stext.Length);
                    Marshal.Copy(stext, 0, textBuff, stext.Length);

                }

                // The inputs are attached only after the parser exists, and each one is attached
                // only if it was supplied, matching the allocations above.
                IntPtr pParser = createParser();

                if (sConten != null)
                {
                    setInput(pParser, inputBuff, sConten.Length);
                }
                if (sImage_buffer != null)
                {
                    setImage(pParser, imageBuff, sImage_buffer.Length);
                }
                if (sText_buffer != null && sText_buffer.Length != 0)
                {
                    // stext already has an even length, so this expression equals stext.Length.
                    // For example, 4 gives (4 + 1) & ~1 = 4.
                    setText(pParser, textBuff, ((stext.Length + 1) & (~1)));
                }

                // sColor starts as opaque black in ARGB form and is the colour passed to jz_ys
                // when a stroke ends.
                int eventType = getEventType(pParser);
                int sColor = Color.Black.ToArgb();

                // Each pass handles the current event and then calls next at the bottom, so the
                // loop stops only when the parser reports END_DOCUMENT.
                while (((eventType) != END_DOCUMENT))
                {
                    // Only END_TAG and ATTRIBUTE events do work here, and document-start and
                    // start-tag events just advance.
                    if (((eventType) != START_DOCUMENT) && ((eventType) != END_DOCUMENT) && ((eventType) != START_TAG))
                    {
                        if ((eventType) == (END_TAG))
                        {
                            // Label: END_TAG, check out the tag name
                            int n_name = getName(pParser);

                            // By the time an end tag arrives, its attributes have already loaded
                            // creatOBJ, so this switch performs the drawing. ELEMENT_SHAPE and
                            // ELEMENT_STROKES end tags draw nothing.
                            switch (n_name)
                            {
                                case ELEMENT_SHAPE:
                                    break;

                                case ELEMENT_STROKES:
                                    break;

                                case ELEMENT_STROKE:
                                    {
                                        // If a transform was stored, only its translation entries
                                        // [2] and [5] are scaled. For example, with [2] = 30, [5]
                                        // = 40, mMx = 2 and mMy = 0.5, the values become 60 and
                                        // 20, and the matrix is then used to draw the stroke.
                                        float[] mMatriced = creatOBJ.fanhui_pic_max();
                                        creatOBJ.jz_ys(sColor);

                                        if (mMatriced.Length > 0)
                                        {
                                            if (mMx != 0)
                                            {
                                                mMatriced[2] = mMatriced[2] * mMx;
                                                mMatriced[5] = mMatriced[5] * mMy;
                                            }
                                            image = creatOBJ.show_patadata_image_float(image, mMatriced);
                                            // The stored matrix is replaced with an empty array so
                                            // it does not carry over to the next element.
                                            mMatriced = new float[0];
                                            creatOBJ.chu_pic_maxse(mMatriced);
                                        }
                                        else
                                        {
                                            // Without a stored matrix, the stroke is drawn
                                            // untransformed.
                                            image = creatOBJ.show_patadata_image(image);
                                        }
                                    }
                                    break;
                                case ELEMENT_IMAGE:
                                    {
                                        // The picture is drawn through a Graphics object on the
                                        // current bitmap, and a stored matrix becomes its
                                        // transform.
                                        Graphics gra = Graphics.FromImage(image);

                                        float[] mMatriced = creatOBJ.fanhui_pic_max();
                                        if (mMatriced.Length > 0)
                                        {

                                            System.Drawing.Drawing2D.Matrix matrix;
                                            if (mMx == 0)
                                            {
                                                // The 9 floats are read as a row-major 3x3 matrix:
                                                // [0], [1] and [2] produce x, and [3], [4] and [5]
                                                // produce y. They map onto Matrix(m11, m12, m21,
                                                // m22, dx, dy) as [0], [3], [1], [4], [2], [5].
                                                matrix = new System.Drawing.Drawing2D.Matrix(mMatriced[0], mMatriced[3], mMatriced[1], mMatriced[4], mMatriced[2], mMatriced[5]);
                                            }
                                            else
                                            {
                                                matrix = new System.Drawing.Drawing2D.Matrix(mMatriced[0], mMatriced[3], mMatriced[1], mMatriced[4], mMatriced[2] * mMx, mMatriced[5] * mMy);
                                            }
                                            gra.Transform = matrix;
                                            mMatriced = new float[0];
                                            creatOBJ.chu_pic_maxse(mMatriced);

                                        }
                                        // These are the image bytes held by creatOBJ, and an empty
                                        // array means there is no picture to draw.
                                        System.IO.Stream sm1 = new System.IO.MemoryStream(creatOBJ.fanhui_pic());

                                        if (creatOBJ.fanhui_pic().Length > 0)
                                        {
                                            try
                                            {
                                                // A decode or draw failure is ignored, so the page
                                                // is returned without this picture.
                                                imageT3 = System.Drawing.Image.FromStream(sm1);
                                                //draw function IN pc:
                                                // Without a scale set, the image keeps its own size.
                                                gra.DrawImage(imageT3, new RectangleF(0, 0, imageT3.Width * (mMx == 0 ? 1 : mMx), imageT3.Height * (mMy == 0 ? 1 : mMy)));
                                            }
                                            catch (Exception ex1)
                                            {
                                            }
                                        }
                                        else
                                        {
                                            imageT3 = null;
                                        }

                                        sm1.Close();
                                    }
                                    break;
                                case ELEMENT_TEXT_BOX:
                                    {
                                        // The text box is drawn with the scale passed directly,
                                        // and any stored matrix is then cleared.
                                        image = creatOBJ.getTextPathGraphic(image, mMx, mMy);
                                        float[] mMatriced = new float[0];
                                        creatOBJ.chu_pic_maxse(mMatriced);
                                    }
                                    break;
                                case ELEMENT_TEXT:
                                    {

                                        // In T3 mode, text is drawn at once with the stored
                                        // matrix, whose translation is scaled as for strokes. An
                                        // empty matrix is passed through unchanged.
                                        if (mModeT3)
                                        {
                                            float[] mMatriced = creatOBJ.fanhui_pic_max();
                                            if (mMatriced.Length > 0)
                                            {
                                                if (mMx != 0)
                                                {
                                                    mMatriced[2] = mMatriced[2] * mMx;
                                                    mMatriced[5] = mMatriced[5] * mMy;
                                                }
                                            }
                                            image = creatOBJ.getTextPathGraphic(image, mMatriced);
                                            mMatriced = new float[0];
                                            creatOBJ.chu_pic_maxse(mMatriced);
                                        }
                                        else
                                        {
                                            // In T4 mode, this end tag only stops the queuing of
                                            // paths, because the queued paths are drawn after the
                                            // loop.
                                            mT4Text = false;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if ((eventType) == (ATTRIBUTE))
                        {
                            int n_name = getName(pParser);

                            switch (n_name)
                            {
                                // The value buffer is read as 4 floats in machine byte order from
                                // its first 16 bytes. The third float alone sets the mode: T3 when
                                // it equals 600, and T4 otherwise.
                                case ATTRIBUTE_SVG_RECT:
                                    {
                                        IntPtr temT3Buff = getValueBuffer(pParser);
                                        int temT3Len = getValueBufferSize(pParser);

                                        byte[] temT3 = new byte[temT3Len];
                                        Marshal.Copy(temT3Buff, temT3, 0, temT3Len);

                                        float[] fbsize = new float[4];
                                        for (int i = 0; i < 4; i++)
                                        {
                                            byte[] by = new byte[4];
                                            by[0] = temT3[i * 4];
                                            by[1] = temT3[i * 4 + 1];
                                            by[2] = temT3[i * 4 + 2];
                                            by[3] = temT3[i * 4 + 3];

                                            fbsize[i] = System.BitConverter.ToSingle(by, 0);

                                        }
                                        if (fbsize[2] != 600)
                                        {
                                            mModeT3 = false;
                                        }
                                        else
                                        {
                                            mModeT3 = true;
                                        }

                                    }
                                    break;
                                case ATTRIBUTE_TRANSFORM:
                                    {
                                        // Reads 9 floats (36 bytes) and stores them in creatOBJ,
                                        // where the next drawing end tag uses them and then clears
                                        // them.
                                        IntPtr temBuff = getValueBuffer(pParser);
                                        int temLen = getValueBufferSize(pParser);

                                        byte[] temTem = new byte[temLen];
                                        Marshal.Copy(temBuff, temTem, 0, temLen);

                                        float[] mMatriced = new float[9];
                                        for (int i = 0; i < 9; i++)
                                        {
                                            byte[] by = new byte[4];
                                            by[0] = temTem[i * 4];
                                            by[1] = temTem[i * 4 + 1];
                                            by[2] = temTem[i * 4 + 2];
                                            by[3] = temTem[i * 4 + 3];

                                            mMatriced[i] = System.BitConverter.ToSingle(by, 0);

                                        }
                                        creatOBJ.chu_pic_maxse(mMatriced);

                                    }
                                    break;
                                // The buffer is read as Len / 4 floats, of which only the first
                                // four are used. Width and height are scaled but x and y are not.
                                // For example, (10, 20, 100, 50) with mMx = 2 and mMy = 0.5
                                // becomes (10, 20, 200, 25).
                                case ATTRIBUTE_TEXT_RECT:
                                    {
                                        IntPtr textBuff2 = getValueBuffer(pParser);
                                        int Len = getValueBufferSize(pParser);

                                        byte[] temText = new byte[Len];
                                        Marshal.Copy(textBuff2, temText, 0, Len);

                                        float[] mMatriced1 = new float[Len / 4];
                                        for (int i = 0; i < Len / 4; i++)
                                        {
                                            byte[] by = new byte[4];
                                            by[0] = temText[i * 4];
                                            by[1] = temText[i * 4 + 1];
                                            by[2] = temText[i * 4 + 2];
                                            by[3] = temText[i * 4 + 3];

                                            mMatriced1[i] = System.BitConverter.ToSingle(by, 0);

                                        }

                                        if (mMx == 0)
                                        {
                                            creatOBJ.setTextRectangleF(new RectangleF(mMatriced1[0], mMatriced1[1], mMatriced1[2], mMatriced1[3]));
                                        }
                                        else
                                        {
                                            creatOBJ.setTextRectangleF(new RectangleF(mMatriced1[0], mMatriced1[1], mMatriced1[2] * mMx, mMatriced1[3] * mMy));
                                        }
                                        // In T4 mode, path data from here up to the ELEMENT_TEXT
                                        // end tag is queued rather than drawn.
                                        if (!mModeT3)
                                        {
                                            mT4Text = true;
                                        }
                                    }
                                    break;
                                case ATTRIBUTE_IMAGE_SOURCE:
                                    {
                                        // The raw image bytes are copied into a managed array for
                                        // creatOBJ, and any failure leaves its previous image
                                        // bytes unchanged.
                                        try
                                        {
                                            int valueSize = getValueBufferSize(pParser);
                                            IntPtr valueBuffBuff = getValueBuffer(pParser);
                                            byte[] bytes = new byte[valueSize];
                                            Marshal.Copy(valueBuffBuff, bytes, 0, valueSize);
                                            creatOBJ.chu_pic(bytes);
                                        }
                                        catch (Exception ex)
                                        {
                                        }

                                    }
                                    break;
                                case ATTRIBUTE_STROKE_WIDTH:
                                    {
                                        // The stroke width is forwarded to creatOBJ as a float.
                                        float strokeWidth = getFloatValue(pParser);
                                        creatOBJ.jz_xiankuan(strokeWidth);
                                    }
                                    break;
                                case ATTRIBUTE_STROKE_COLOR:
                                    {
                                        // The colour is stored as an ARGB int and used when the
                                        // next ELEMENT_STROKE end tag calls jz_ys.
                                        sColor = getIntegerValue(pParser);
                                    }
                                    break;
                                case ATTRIBUTE_PATH_DATA:
                                    {
                                        // The integer value is used as the address of a PointPre
                                        // structure, whose counts and pointers locate a float
                                        // point array and a byte verb array. Both arrays are
                                        // copied into managed memory before the parser advances.
                                        int pointsT3 = getIntegerValue(pParser);

                                        IntPtr temptr = new System.IntPtr(pointsT3);
                                        PointPre pointPre = (PointPre)Marshal.PtrToStructure(temptr, typeof(PointPre));
                                        float[] pointsFT3 = new float[(pointPre.m_nPtDataCount)];
                                        Marshal.Copy(pointPre.m_pPointsStart, pointsFT3, 0, pointPre.m_nPtDataCount);

                                        byte[] verbsT3 = new byte[(pointPre.m_nVerbCount)];
                                        Marshal.Copy(pointPre.m_pVerbsStart, verbsT3, 0, pointPre.m_nVerbCount);
                                        // Points are interleaved as x and y values, so even
                                        // indices are scaled by mMx and odd indices by mMy. For
                                        // example, [10, 20] with mMx = 2 and mMy = 0.5 becomes
                                        // [20, 10].
                                        if (mMx != 0)
                                        {
                                            for (int i = 0; i < pointsFT3.Length / 2; i++)
                                            {
                                                pointsFT3[i * 2] = pointsFT3[i * 2] * mMx;
                                            }
                                            for (int i = 0; i < pointsFT3.Length / 2; i++)
                                            {
                                                pointsFT3[i * 2 + 1] = pointsFT3[i * 2 + 1] * mMy;
                                            }
                                        }

                                        // Queued paths are stored as two consecutive entries,
                                        // points then verbs, and the loop after parsing reads them
                                        // back in that pairing.
                                        if (mT4Text)
                                        {
                                            mPointsAndVerbs.Add(pointsFT3);
                                            mPointsAndVerbs.Add(verbsT3);
                                        }
                                        else
                                        {
                                            creatOBJ.jz_pathdata(pointsFT3, verbsT3);
                                        }
                                        // Each path-data attribute returns sColor to black, which
                                        // is what a later ELEMENT_STROKE end tag uses unless a new
                                        // ATTRIBUTE_STROKE_COLOR arrives first.
                                        sColor = Color.Black.ToArgb();

                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                    }
                    // The next call returns the new event type, which the while condition checks.
                    eventType = next(pParser);
                }// end of the while

                // The parser is destroyed before its input buffers are freed, since it was given
                // those buffers.
                destroyParser(pParser);
                Marshal.FreeHGlobal(inputBuff);
                Marshal.FreeHGlobal(imageBuff);
                Marshal.FreeHGlobal(textBuff);
                creatOBJ.jz_over();

                // In T4 mode, queued text paths are drawn last, on top of everything else. For
                // example, 6 queue entries give 3 drawT4Text calls, using indices (0, 1), (2, 3)
                // and (4, 5).
                if (!mModeT3)
                {
                    for (int i = 0; i < mPointsAndVerbs.Count / 2; i++)
                    {
                        image = creatOBJ.drawT4Text(image, (float[])mPointsAndVerbs[2 * i], (byte[])mPointsAndVerbs[2 * i + 1]);
                    }
                }
                // These resets run only on the success path, so the next call starts with default
                // size, no scale and an empty queue.
                mPointsAndVerbs.Clear();
                mMx = 0;
                mMy = 0;
                mMWidth = 0;
                mMHeight = 0;

                return image;
                
            }
            catch 
            {
            }
            return image;
        }

        /// <summary>
        /// Uses two queries: the first finds the page row by book id and page number, and the
        /// second reloads that row by _id with the listed columns. Returns null when no page
        /// matches.
        /// </summary>
        public static System.Drawing.Bitmap getBitmapByPageNumber(Books sBook, int pagenumber)
        {
            SQLiteLinks SQLinks = new SQLiteLinks();
            ArrayList tem = SQLinks.selectPageNumber(sBook.BookDataSrc, null, "where book_id='" + sBook.BookId + "' and page_number='" + pagenumber + "'");
            if (tem.Count == 0)
            {
                return null;
            }
            Pages book1 = (Pages)tem[0];
            // These are the columns loaded for rendering. The content, image buffer and text
            // buffer fields are the ones passed to getBitmap.
            string[] str = { obnovikAppPages.M_PAGE_ID, obnovikAppPages.M_PAGE_TITLE,obnovikAppPages.M_PAGE_MODIFIED_TIME,obnovikAppPages.M_PAGE_CONTENT, obnovikAppPages.M_PAGE_IMAGE_BUFFER, obnovikAppPages.M_PAGE_TEXT_BUFFER,obnovikAppPages.M_PAGE_THUMBNAIL};

            ArrayList book2 = SQLinks.selectPages(sBook.BookDataSrc, str, "where _id='" + book1.PageID + "'");
            book1 = (Pages)book2[0];
            return getBitmap(null, book1.PageContent, book1.PageImageBuffer, book1.PageTextBuffer);
        }

        /// <summary>
        /// Works like the overload above, but also returns the loaded page through rPage and
        /// requests M_PAGE_DATE as well. rPage is left unchanged when no page matches.
        /// </summary>
        public static System.Drawing.Bitmap getBitmapByPageNumber(Books sBook, int pagenumber, ref Pages rPage)
        {
            SQLiteLinks SQLinks = new SQLiteLinks();
            ArrayList tem = SQLinks.selectPageNumber(sBook.BookDataSrc, null, "where book_id='" + sBook.BookId + "' and page_number='" + pagenumber + "'");
            if (tem.Count == 0)
            {
                return null;
            }
            Pages book1 = (Pages)tem[0];
            string[] str = { obnovikAppPages.M_PAGE_ID, obnovikAppPages.M_PAGE_TITLE,obnovikAppPages.M_PAGE_DATE,
                obnovikAppPages.M_PAGE_MODIFIED_TIME,obnovikAppPages.M_PAGE_CONTENT, obnovikAppPages.M_PAGE_IMAGE_BUFFER, 
                obnovikAppPages.M_PAGE_TEXT_BUFFER,obnovikAppPages.M_PAGE_THUMBNAIL};

            ArrayList book2 = SQLinks.selectPages(sBook.BookDataSrc, str, "where _id='" + book1.PageID + "'");
            book1 = (Pages)book2[0];
            rPage = book1;
            return getBitmap(null, book1.PageContent, book1.PageImageBuffer, book1.PageTextBuffer);
        }

        /// <summary>
        /// Loads the page directly by its _id in a single query, returning null when no row
        /// matches.
        /// </summary>
        public static System.Drawing.Bitmap getBitmapById(Books sBook, Int64 pageId)
        {
            SQLiteLinks SQLinks = new SQLiteLinks();
            Pages book1 = new Pages();
            string[] str = { obnovikAppPages.M_PAGE_ID, obnovikAppPages.M_PAGE_TITLE,obnovikAppPages.M_PAGE_MODIFIED_TIME,obnovikAppPages.M_PAGE_CONTENT, obnovikAppPages.M_PAGE_IMAGE_BUFFER, obnovikAppPages.M_PAGE_TEXT_BUFFER,obnovikAppPages.M_PAGE_THUMBNAIL};

            ArrayList book2 = SQLinks.selectPages(sBook.BookDataSrc, str, "where _id='" + pageId + "'");
            if (book2.Count == 0)
            {
                return null;
            }
            book1 = (Pages)book2[0];
            return getBitmap(null, book1.PageContent, book1.PageImageBuffer, book1.PageTextBuffer);

        }
    }
}
