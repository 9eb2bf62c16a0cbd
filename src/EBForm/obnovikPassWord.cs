/*
 * Asks for a password in a small modal form and turns the entry into a key. On OK the number
 * passed to the constructor and the trimmed text are joined with a comma, and
 * obnovikMD5.md5rawUTF8 turns that string into the bytes that getPassWord returns. The static mOk
 * flag tells callers whether OK or Cancel closed the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElroTo.Class;

namespace ElroTo.EBForm
{
    public class obnovikPassWord : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnEsc;
        private System.Windows.Forms.TextBox txtPassWord;
        private System.Windows.Forms.Label label1;

        private string mPassWord = "";
        private long mData;
        /// <summary>
        /// Static, so it is shared by every instance; each dialog clears it when it loads and only
        /// OK sets it true, so closing the window any other way reads as Cancel.
        /// </summary>
        public static bool mOk = false;
        /// <summary>
        /// Stays null until OK is pressed, so getPassWord returns null after Cancel.
        /// </summary>
        private byte[] newKey;
        public obnovikPassWord(long data)
        {
            InitializeComponent();
            this.mData = data;
        }
        public obnovikPassWord(long data, string title)
        {
            InitializeComponent();
            this.mData = data;
            this.Text = title;
        }
        private void btnOk_Click(object sender, EventArgs e)
        {
            // With data 42 and the entry " abc ", the string becomes "42,abc", so the same
            // password gives a different key for each number.
            mPassWord = mData.ToString() + "," + txtPassWord.Text.Trim();
            newKey = obnovikMD5.md5rawUTF8(mPassWord);
            // Overwrites the joined string with the raw, untrimmed text after the key is made.
            mPassWord = txtPassWord.Text;
            mOk = true;
            this.Close();
        }
        public byte[] getPassWord()
        {
            return newKey;
        }
        private void btnEsc_Click(object sender, EventArgs e)
        {
            mPassWord = "";
            mOk = false;
            this.Close();
        }
        private void obnovikPassWord_Load(object sender, EventArgs e)
        {
            // Clears any earlier text and answer and puts the caret in the password box so typing
            // can start at once.
            mOk = false;
            this.txtPassWord.Focus();
            this.txtPassWord.Text = "";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.btnEsc = new System.Windows.Forms.Button();
            this.txtPassWord = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(22, 69);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(71, 28);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnEsc
            // 
            this.btnEsc.Location = new System.Drawing.Point(136, 69);
            this.btnEsc.Name = "btnEsc";
            this.btnEsc.Size = new System.Drawing.Size(71, 28);
            this.btnEsc.TabIndex = 2;
            this.btnEsc.Text = "取消";
            this.btnEsc.UseVisualStyleBackColor = true;
            this.btnEsc.Click += new System.EventHandler(this.btnEsc_Click);
            // 
            // txtPassWord
            // 
            this.txtPassWord.Location = new System.Drawing.Point(89, 23);
            this.txtPassWord.Name = "txtPassWord";
            this.txtPassWord.PasswordChar = '*';
            this.txtPassWord.Size = new System.Drawing.Size(118, 21);
            this.txtPassWord.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "请输入密码";
            // 
            // obnovikPassWord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(241, 109);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtPassWord);
            this.Controls.Add(this.btnEsc);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "obnovikPassWord";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " ";
            this.Load += new System.EventHandler(this.obnovikPassWord_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
