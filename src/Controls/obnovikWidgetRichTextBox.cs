/*
 * Makes a rich text box with a transparent background; the style bit that permits transparency is
 * set first, because BackColor does not accept Color.Transparent without it. The text itself is
 * still drawn by the native control.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ElroTo.Controls
{
    public class obnovikWidgetRichTextBox : RichTextBox
    {
        public obnovikWidgetRichTextBox()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        private IContainer components;
    }
}
