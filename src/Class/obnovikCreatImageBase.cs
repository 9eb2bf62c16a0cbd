/*
 * Renders vector data onto a Bitmap the caller passes in, using GDI+, and returns that same
 * Bitmap. Callers first load state through the setters: path points and verb codes via
 * jz_pathdata, a packed ARGB colour via jz_ys, a 3x3 transform via chu_pic_maxse, and text lines
 * via setText, setTextOffset, setTextBottom and setTextFontSize. Then they call one render method.
 * The path renderers walk the verb array, take points from the shared point array, and fill the
 * result; most of them clear pot and ver afterwards, so each loaded path is drawn once. jz_over
 * and clean reset every field to its initial value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ElroTo.Class
{
    /// <summary>
    /// Each render reads fields set by earlier setter calls, so the setters and the matching render
    /// call must run in sequence on one instance.
    /// </summary>
    class obnovikCreatImageBase
    {
        //背景图片
        private string dise_png_index = "";
        //路径点
        private float[] pot = new float[0];
        //路径性质
        private byte[] ver = new byte[0];
        //线宽
        private float xiankuan = 1;
        //颜色
        private int ys = 0;
        //页长
        private string page_len = "";
        //页码
        private string page_nub = "";
        //显示流
        private byte[] xianshiliu = new byte[0];
        //最新path 中点
        private float[] xianshiliu_maxse = new float[0];

        //文本内容
        private string textStr = "";
        /// <summary>
        /// Em size in the world units of the graphics; it is also how far each line's origin is
        /// raised above its bottom.
        /// </summary>
        private float textFontSize=1.0f;
        /// <summary>
        /// Pairs of x and bottom y, one pair per text line, so the line count is Length / 2.
        /// </summary>
        private float[] textLinesBottom = new float[0];
        /// <summary>
        /// Start index into textStr for each line; a line ends at the next entry's index or at the
        /// end of the string.
        /// </summary>
        private int[] textLinesOffset = new int[0];
        private RectangleF textRectangleF = new RectangleF();


        //设置字体大小
        public void setTextFontSize(float value)
        {
            textFontSize = value; 
        }
        //设置字体大小
        public float getTextFontSize()
        {
            return textFontSize;
        }
        //设置文本内容
        public void setText(string value)
        {
            textStr = value;
        }
        //获取文本开始位置offset数组
        public int[] getTextOffset()
        {
            return textLinesOffset;
        }
        //设置文本开始位置offset数组
        public void setTextOffset(int[] value)
        {
            textLinesOffset = value;
        }
        //获取文本内容
        public string getText()
        {
            return textStr;
        }
        //设置text文本底边坐标值
        public void setTextBottom(float[] value)
        {
            textLinesBottom = value;
        }
        //获取文本底边坐标值
        public float[] getTextBottom()
        {
            return textLinesBottom;
        }
        //设置文本的框位置
        public void setTextRectangleF(RectangleF value)
        {
            textRectangleF = value;
        }
        //获取文本的框位置
        public RectangleF getTextRectangleF()
        {
            return textRectangleF;
        }
        //text 文本绘制
        public Bitmap getTextGraphic(Bitmap image)
        {
            // Draws on the passed bitmap in place and returns the same instance.
            Graphics graphics = System.Drawing.Graphics.FromImage(image);
            // The stored transform is applied only if it has exactly nine entries. It is then
            // cleared, so a second call draws without a transform unless chu_pic_maxse is called
            // again.
            if (xianshiliu_maxse.Length == 9)
            {
                // GDI+ takes m11, m12, m21, m22, dx, dy, so x' = a0·x + a1·y + a2 and y' = a3·x +
                // a4·y + a5; e.g. {2,0,10, 0,2,5, …} scales by 2 and shifts by (10,5).
                Matrix matrix = new Matrix(xianshiliu_maxse[0], xianshiliu_maxse[3], xianshiliu_maxse[1], xianshiliu_maxse[4], xianshiliu_maxse[2], xianshiliu_maxse[5]);

                graphics.Transform = matrix;
            }

            xianshiliu_maxse = new float[0];
            //绘制text
            System.Drawing.Drawing2D.GraphicsPath gp = new GraphicsPath();
            //释放整段文本
            string textSTR = "";
            // textLinesOffset needs an entry for each line, with ascending offsets inside textStr;
            // otherwise the index or Substring throws, and with no catch here the exception
            // reaches the caller.
            for (int i = 0; i < textLinesBottom.Length / 2; i++)
            {
                // A line with no following offset takes the rest of the string; text "abcdef" with
                // offsets {0,4} gives "abcd" and "ef".
                if (i + 1 < textLinesOffset.Length)
                {
                    textSTR = textStr.Substring(textLinesOffset[i], textLinesOffset[i + 1] - textLinesOffset[i]);
                    
                }
                else
                {
                    textSTR = textStr.Substring(textLinesOffset[i], textStr.Length - textLinesOffset[i]);
                }
                
                // AddString places text from its top edge, so the stored bottom is raised by the
                // font size; a bottom of 100 with size 12 gives origin y 88.
                PointF PString_SPoint = new PointF(textLinesBottom[2 * i], textLinesBottom[2 * i + 1] - textFontSize);
                FontFamily PString_Family = new FontFamily("微软雅黑");
                int PString_Style = (int)FontStyle.Regular;
                // GenericTypographic leaves out the padding the default format adds around glyphs,
                // so text starts at the given x.
                System.Drawing.StringFormat PString_Stringformat = StringFormat.GenericTypographic;
                gp.AddString(textSTR, PString_Family, PString_Style, textFontSize, PString_SPoint, PString_Stringformat);

                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                System.Drawing.SolidBrush sb = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
                // gp keeps every line added so far, so each pass fills the earlier lines again as
                // well as the new one.
                graphics.FillPath(sb, gp);
            }
            return image;
        }
        /// <summary>
        /// Fills the loaded path in black. Only contours closed by code 4 are filled, and the
        /// transform comes from sMari rather than from the stored matrix.
        /// </summary>
        public Bitmap getTextPathGraphic(Bitmap image, float[] sMari)
        {
            try
            {
                Color color = System.Drawing.Color.Black;
                Graphics graphics = System.Drawing.Graphics.FromImage(image);
                SolidBrush solidBrush = new SolidBrush(color);

                System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                System.Drawing.Drawing2D.GraphicsPath graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
                // With Winding (nonzero) fill, overlapping contours stay filled unless they run in
                // opposite directions.
                graphicsPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                graphicsPath2.FillMode = System.Drawing.Drawing2D.FillMode.Winding;

                //转化数组类型
                System.Drawing.PointF[] array = new System.Drawing.PointF[pot.Length / 2];
                for (int i = 0; i < pot.Length / 2; i++)
                {
                    array[i] = new PointF(pot[i * 2], pot[i * 2 + 1]);
                }
                //新样式  抗锯齿
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                Pen pen = new Pen(color, 0.1f);
                System.Drawing.PointF[] point = null;

                // sum is the current point index. Each segment starts where the previous one
                // ended, so a line uses points sum and sum+1 but advances by one. Example: verbs
                // {0,1,3,4} use points 0–1 for the line and 1–4 for the cubic, and the close moves
                // sum from 4 to 5, the start of the next contour.
                int sum = 0;
                for (int i = 0; i < ver.Length; i++)
                {
                    switch (ver[i])
                    {
                        //新样式moveto
                        case 0:
                            // A moveto starts a fresh contour, and segments added since the last
                            // close are dropped with the old path.
                            graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                            graphicsPath.Widen(pen);
                            graphicsPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                            break;

                        //线lineto
                        case 1:
                            graphicsPath.AddLine(array[sum], array[sum + 1]);
                            sum += 1;
                            break;

                        //贝塞尔 2次内外如果两个都是3次
                        case 2:
                            point = new System.Drawing.PointF[3];
                            point[0] = array[sum];
                            point[1] = array[sum + 1];
                            point[2] = array[sum + 2];
                            // The quadratic is sampled at t = 0, 0.2, …, 1.0, and AddCurve draws a
                            // cardinal spline through the six samples to approximate the Bézier
                            // arc; t is summed in float, so its last value may be slightly off 1.
                            var steps = 5;
                            System.Drawing.PointF[] samples = new System.Drawing.PointF[steps + 1];
                            float dt = 1 / (float)steps;
                            float t = 0;
                            for (int k = 0; k <= steps; k++)
                            {
                                float x = CalculateQuadSpline(point[0].X, point[1].X, point[2].X, t);
                                float y = CalculateQuadSpline(point[0].Y, point[1].Y, point[2].Y, t);
                                samples[k] = new PointF(x, y);
                                t += dt;
                            }
                            graphicsPath.AddCurve(samples);
                            sum += 2;
                            break;

                        //贝塞尔 3次
                        case 3:
                            //两个切点4个控制
                            point = new System.Drawing.PointF[4];
                            point[0] = array[sum];
                            point[1] = array[sum + 1];
                            point[2] = array[sum + 2];
                            point[3] = array[sum + 3];
                            graphicsPath.AddBezier(point[0], point[1], point[2], point[3]);
                            sum += 3;
                            break;
                        //回到原点close
                        case 4:
                            sum += 1;
                            // Code 4 moves the finished contour into graphicsPath2, the only path
                            // filled, so segments after the last close are never drawn. The next
                            // code must be 0, because graphicsPath is disposed here and any other
                            // use throws into the catch.
                            graphicsPath2.AddPath(graphicsPath, false);
                            graphicsPath.Dispose();
                            break;



                        default:
                            break;

                    }

                }
                // The matrix maps as in getTextGraphic and needs exactly nine values; setting it
                // after the path is built is enough, because GDI+ applies it when FillPath draws.
                if (sMari.Length == 9)
                {
                    Matrix matrix = new Matrix(sMari[0], sMari[3], sMari[1], sMari[4], sMari[2], sMari[5]);
                    graphics.Transform = matrix;
                }
                graphics.FillPath(solidBrush, graphicsPath2);
                graphicsPath.Dispose();
                graphicsPath2.Dispose();
                graphics.Dispose();
                // Cleared only on success; if anything throws, the catch returns the image
                // unfilled, and pot and ver keep their data.
                pot = new float[0];
                ver = new byte[0];
                return image;
            }
            catch
            { return image; }
        }
        /// <summary>
        /// Same contour walk as the overload above, but the transform comes from the stored
        /// xianshiliu_maxse, and its translation can be scaled.
        /// </summary>
        public Bitmap getTextPathGraphic(Bitmap image, float sMx, float sMy)
        {
            try
            {
                Color color = System.Drawing.Color.Black;
                Graphics graphics = System.Drawing.Graphics.FromImage(image);
                SolidBrush solidBrush = new SolidBrush(color);

                System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                System.Drawing.Drawing2D.GraphicsPath graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
                graphicsPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                graphicsPath2.FillMode = System.Drawing.Drawing2D.FillMode.Winding;

                //转化数组类型
                System.Drawing.PointF[] array = new System.Drawing.PointF[pot.Length / 2];
                for (int i = 0; i < pot.Length / 2; i++)
                {
                    array[i] = new PointF(pot[i * 2], pot[i * 2 + 1]);
                }
                //新样式  抗锯齿
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                Pen pen = new Pen(color, 0.1f);
                System.Drawing.PointF[] point = null;

                int sum = 0;
                for (int i = 0; i < ver.Length; i++)
                {
                    switch (ver[i])
                    {
                        //新样式moveto
                        case 0:
                            graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                            graphicsPath.Widen(pen);
                            graphicsPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                            break;

                        //线lineto
                        case 1:
                            graphicsPath.AddLine(array[sum], array[sum + 1]);
                            sum += 1;
                            break;

                        //贝塞尔 2次内外如果两个都是3次
                        case 2:
                            point = new System.Drawing.PointF[3];
                            point[0] = array[sum];
                            point[1] = array[sum + 1];
                            point[2] = array[sum + 2];
                            var steps = 5;
                            System.Drawing.PointF[] samples = new System.Drawing.PointF[steps + 1];
                            float dt = 1 / (float)steps;
                            float t = 0;
                            for (int k = 0; k <= steps; k++)
                            {
                                float x = CalculateQuadSpline(point[0].X, point[1].X, point[2].X, t);
                                float y = CalculateQuadSpline(point[0].Y, point[1].Y, point[2].Y, t);
                                samples[k] = new PointF(x, y);
                                t += dt;
                            }
                            graphicsPath.AddCurve(samples);
                            sum += 2;
                            break;

                        //贝塞尔 3次
                        case 3:
                            //两个切点4个控制
                            point = new System.Drawing.PointF[4];
                            point[0] = array[sum];
                            point[1] = array[sum + 1];
                            point[2] = array[sum + 2];
                            point[3] = array[sum + 3];
                            graphicsPath.AddBezier(point[0], point[1], point[2], point[3]);
                            sum += 3;
                            break;
                        //回到原点close
                        case 4:
                            sum += 1;
                            graphicsPath2.AddPath(graphicsPath, false);
                            graphicsPath.Dispose();
                            break;



                        default:
                            break;

                    }

                }
                if (xianshiliu_maxse.Length == 9)
                {
                    Matrix matrix = new Matrix(xianshiliu_maxse[0], xianshiliu_maxse[3], xianshiliu_maxse[1], xianshiliu_maxse[4], xianshiliu_maxse[2], xianshiliu_maxse[5]);
                    // An sMx of 0 keeps the stored translation and ignores sMy. Otherwise dx is
                    // multiplied by sMx and dy by sMy: dx 10 with sMx 2 gives 20, while scale and
                    // shear stay the same.
                    if (sMx == 0)
                    {
                        matrix = new Matrix(xianshiliu_maxse[0], xianshiliu_maxse[3], xianshiliu_maxse[1], xianshiliu_maxse[4], xianshiliu_maxse[2], xianshiliu_maxse[5]);
                    }
                    else { matrix = new Matrix(xianshiliu_maxse[0], xianshiliu_maxse[3], xianshiliu_maxse[1], xianshiliu_maxse[4], xianshiliu_maxse[2]* sMx, xianshiliu_maxse[5] * sMy); }
                    
                    graphics.Transform = matrix;
                }
                graphics.FillPath(solidBrush, graphicsPath2);
                graphicsPath.Dispose();
                graphicsPath2.Dispose();
                graphics.Dispose();
                // xianshiliu_maxse is not cleared here, unlike in getTextGraphic, so it stays in
                // effect for later calls.
                pot = new float[0];
                ver = new byte[0];
                return image;
            }
            catch
            { return image; }
        }
        // 定义计算二次贝塞尔曲线的函数
        private float CalculateQuadSpline(float z0, float z1, float z2, float t)
        {
            // Quadratic Bézier in one coordinate: (1−t)²·z0 + 2t(1−t)·z1 + t²·z2. With z0 = 0, z1
            // = 10, z2 = 0 at t = 0.5 the result is 0 + 5 + 0 = 5, because the curve is only
            // pulled toward the control value.
            float res = (float)((1d - t) * (1d - t) * z0) + (float)(2d * t * (1f - t) * z1) + t * t * z2;
            return res;
        }
        //读取前一个笔宽
        public void jz_xiankuan(float x)
        {
            xiankuan = x;
        }
        //读取颜色
        public void jz_ys(int x)
        {
            ys = x;
        }
        public void jcys(long x)
        {
            Convert.ToByte(x >> 24 & 0xFF);
            Convert.ToByte(x >> 16 & 0xFF);
            Convert.ToByte(x >> 8 & 0xFF);
            Convert.ToByte(x & 0xFF);
        }
        //读取页长和页码
        public void getpage_len(string x)
        {
            page_len = x;
        }
        public void getpage_num(string x)
        {
            page_nub = x;
        }


        /// <summary>
        /// 流数据
        /// </summary> 
        public void jz_pic(MemoryStream ms)
        {
        }
        //清楚临时的绘制信息
        public void jz_over()
        {
            // Resets every field to its initial value; the Rectangle literal converts implicitly
            // to an empty RectangleF.
            dise_png_index = "";
            pot = new float[0];
            ver = new byte[0];
            xiankuan = 1;
            ys = 0;
            page_len = "";
            page_nub = "";
            xianshiliu = new byte[0];
            xianshiliu_maxse = new float[0];

            textStr = "";
            textFontSize = 1.0f;
            textLinesBottom = new float[0];
            textLinesOffset = new int[0];
            textRectangleF = new Rectangle();
        }

        //清除数据超延迟
        public void clean()
        {
            // Resets the same fields to the same values as jz_over.
            dise_png_index = "";
            pot = new float[0];
            ver = new byte[0];
            xiankuan = 1;
            ys = 0;
            page_len = "";
            page_nub = "";
            xianshiliu = new byte[0];
            xianshiliu_maxse = new float[0];
            textStr = "";
            textFontSize = 1.0f;
            textLinesBottom = new float[0];
            textLinesOffset = new int[0];
            textRectangleF = new Rectangle();
        }

        //加载页面动态获取底图地址
        public void jz_dise_pic(string dise_png_index_bl)
        {
            dise_png_index = dise_png_index_bl;
        }


        public void jz_di_pic(string dise_png_index_bl)
        {
        }

        //输出显示流
        public void chu_pic(byte[] x)
        {
            // Keeps the caller's array itself, and fanhui_pic returns that same reference.
            xianshiliu = x;
            


        }
        public void chu_pic_maxse(float[] x)
        {
            // getTextGraphic and the sMx/sMy overload of getTextPathGraphic apply it only when it
            // has exactly nine values; any other length is kept but ignored.
            xianshiliu_maxse = x;

        }
        //缓存电子书数据页面显示


        public byte[] fanhui_pic()
        {
            return xianshiliu;

        }
        public float[] fanhui_pic_max()
        {
            return xianshiliu_maxse;

        }





        /// <summary>
        ///接收路径数据，并绘制在界面上
        /// </summary> 
        public void jz_pathdata(float[] pathdata, byte[] ver)
        {
            // Both arrays are kept by reference, so edits the caller makes before rendering are
            // what gets drawn. The render methods later swap in new empty arrays and leave the
            // caller's arrays as they are.
            pot = pathdata;
            this.ver = ver;
           
        }
        //对cmp文件做解析使用的渲染，绘制一下返回
        public Bitmap show_patadata_image(Bitmap image)
        {
            try { 
            //根据ys的值，得到对应的rgb颜色
            long x = ys;
            // ys is widened to long and split from high to low into alpha, red, green and blue.
            // Masking keeps each part within 0–255, so ToByte cannot overflow, even for a negative
            // ys.
            byte bb = Convert.ToByte((x >> 24) & 0xFF);
            byte bt = Convert.ToByte((x >> 16) & 0xFF);
            byte bx = Convert.ToByte((x >> 8) & 0xFF);
            byte by = Convert.ToByte((x) & 0xFF);

            // Only ys exactly 0 gets alpha forced to 255, which gives opaque black; 0x00FF0000
            // keeps alpha 0 and fills fully transparent red.
            if (ys == 0 && bb==0)
            {
                bb = 255;
            }
            Color color = System.Drawing.Color.FromArgb(bb, bt, bx, by);

            //绘制
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image);

                //转化数组类型
                System.Drawing.PointF[] array = new System.Drawing.PointF[pot.Length / 2];
                for (int i = 0; i < pot.Length / 2; i++)
                {
                    array[i] = new PointF(pot[i * 2], pot[i * 2 + 1]);
                }

                System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                PointF[] point = null;
                int sum = 0;
                for (int i = 0; i < ver.Length; i++)
                {
                    switch (ver[i])
                    {
                        //新样式moveto
                        case 0:
                            // Every moveto starts a new figure in the same path, so all contours
                            // are filled together; here a close only skips a point.
                            graphicsPath.StartFigure();
                            break;

                        //线lineto
                        case 1:
                            graphicsPath.AddLine(array[sum], array[sum + 1]);
                            sum += 1;
                            break;

                        //贝塞尔 2次内外如果两个都是3次
                        case 2:
                            point = new PointF[3];
                            point[0] = array[sum];
                            point[1] = array[sum + 1];
                            point[2] = array[sum + 2];
                            // The quadratic becomes the cubic Bézier whose control points lie
                            // two thirds of the way from each end towards its control point.
                            graphicsPath.AddBezier(point[0],
                                new PointF(point[0].X + 2 * (point[1].X - point[0].X) / 3, point[0].Y + 2 * (point[1].Y - point[0].Y) / 3),
                                new PointF(point[2].X + 2 * (point[1].X - point[2].X) / 3, point[2].Y + 2 * (point[1].Y - point[2].Y) / 3),
                                point[2]);
                            sum += 2;
                            break;

                        //贝塞尔 3次
                        case 3:
                            //两个切点4个控制
                            point = new PointF[4];
                            point[0] = array[sum];
                            point[1] = array[sum + 1];
                            point[2] = array[sum + 2];
                            point[3] = array[sum + 3];
                            graphicsPath.AddBezier(point[0], point[1], point[2], point[3]);
                            sum += 3;
                            break;
                        //回到原点close
                        case 4:
                            sum += 1;
                            break;

                        default:
                            break;

                    }

                }
                //新样式  抗锯齿
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                graphicsPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                System.Drawing.SolidBrush solidBrush = new SolidBrush(color);
                graphics.FillPath(solidBrush, graphicsPath);
                graphicsPath.Dispose();
                graphics.Dispose();

                // Cleared only when the fill succeeds. An exception, such as a verb that indexes
                // past the points, lands in the empty catch, leaving the image unfilled and pot
                // and ver unchanged.
                pot = new float[0];
                ver = new byte[0];

            }
            catch
            {
            }

            return image;
        }


        /// <summary>
        ///显示的渲染
        /// </summary> 
        //自动进行百分比缩放和坐标转换
        public Bitmap show_patadata_image_float(Bitmap image, float[] flt)
        {

            //根据ys的值，得到对应的rgb颜色
            long x = ys;
            byte bb = Convert.ToByte((x >> 24) & 0xFF);
            byte bt = Convert.ToByte((x >> 16) & 0xFF);
            byte bx = Convert.ToByte((x >> 8) & 0xFF);
            byte by = Convert.ToByte((x) & 0xFF);
            if (ys == 0 && bb == 0)
            {
                bb = 255;
            }
            Color color = System.Drawing.Color.FromArgb(bb, bt, bx, by);

            //绘制
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image);

            //转化数组类型
            System.Drawing.PointF[] array = new System.Drawing.PointF[pot.Length / 2];
            for (int i = 0; i < pot.Length / 2; i++)
            {
                array[i] = new PointF(pot[i * 2], pot[i * 2 + 1]);
            }

            //新样式  抗锯齿

            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
            // With no points the path stays empty and FillPath draws nothing, but the transform
            // and the state clearing still run.
            if (array.Length != 0)
            {
                graphicsPath.AddCurve(array);
            }
            // flt needs at least six entries, mapped as in getTextGraphic; a shorter array throws.
            // {1,0,0, 0,1,0} is the identity.
            Matrix matrix = new Matrix(flt[0], flt[3], flt[1], flt[4], flt[2], flt[5]);

            graphics.Transform = matrix;
            System.Drawing.SolidBrush solidBrush = new SolidBrush(color);
            graphics.FillPath(solidBrush, graphicsPath);
            graphicsPath.Dispose();
            graphics.Dispose();
            pot = new float[0];
            ver = new byte[0];
            return image;
        }



        //绘制T4练习Text
        public Bitmap drawT4Text(Bitmap image, float[] sPoint, byte[] sVer)
        {
            try
            {
                Color color = System.Drawing.Color.Black;
                Graphics graphics = System.Drawing.Graphics.FromImage(image);

                System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                System.Drawing.Drawing2D.GraphicsPath graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
                //转化数组类型
                System.Drawing.PointF[] array = new System.Drawing.PointF[sPoint.Length / 2];
                for (int i = 0; i < sPoint.Length / 2; i++)
                {
                    array[i] = new PointF(sPoint[i * 2], sPoint[i * 2 + 1]);
                }



                System.Drawing.PointF[] point = null;
                int sum = 0;
                for (int i = 0; i < sVer.Length; i++)
                {
                    switch (sVer[i])
                    {
                        //新样式moveto
                        case 0:

                            graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                            graphicsPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                            break;

                        //线lineto
                        case 1:
                            graphicsPath.AddLine(array[sum], array[sum + 1]);
                            sum += 1;
                            break;

                        //贝塞尔 2次内外如果两个都是3次
                        case 2:
                            point = new System.Drawing.PointF[3];
                            point[0] = array[sum];
                            point[1] = array[sum + 1];
                            point[2] = array[sum + 2];
                            graphicsPath.AddBezier(point[0],
                                new PointF(point[0].X + 2 * (point[1].X - point[0].X) / 3, point[0].Y + 2 * (point[1].Y - point[0].Y) / 3),
                                new PointF(point[2].X + 2 * (point[1].X - point[2].X) / 3, point[2].Y + 2 * (point[1].Y - point[2].Y) / 3),
                                point[2]);
                            sum += 2;
                            break;

                        //贝塞尔 3次
                        case 3:
                            //两个切点4个控制
                            point = new System.Drawing.PointF[4];
                            point[0] = array[sum];
                            point[1] = array[sum + 1];
                            point[2] = array[sum + 2];
                            point[3] = array[sum + 3];
                            graphicsPath.AddBezier(point[0], point[1], point[2], point[3]);
                            sum += 3;
                            break;
                        //回到原点close
                        case 4:
                            sum += 1;
                            // As in getTextPathGraphic, contours reach the fill only through code
                            // 4, while quadratics become cubic Béziers, as in
                            // show_patadata_image.
                            graphicsPath2.AddPath(graphicsPath, false);
                            graphicsPath.Dispose();
                            break;

                        default:
                            break;

                    }

                }
                //新样式  抗锯齿
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                graphicsPath2.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                System.Drawing.SolidBrush solidBrush = new SolidBrush(color);
                graphics.FillPath(solidBrush, graphicsPath2);
                graphicsPath2.Dispose();
                graphics.Dispose();
            }
            catch
            {
            }

            return image;
        }
    }
}
