/*
 * Starts the login window unless another process with the same name is already running; in that
 * case it shows a notice and returns without opening any window.
 */
using System;
using System.Windows.Forms;

namespace ElroTo
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Matching by process name also counts this process, so a count above one means
            // another copy is running.
            string str_Name = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            if (System.Diagnostics.Process.GetProcessesByName(str_Name).Length > 1)
            {
                DialogResult dr = MessageBox.Show("已运行本程序！", "提示！");
                if (dr == DialogResult.Yes)
                {
                    Application.Exit();
                }
                else if (dr == DialogResult.No)
                {
                    Application.Exit();
                }

            }
            else
            {
                Application.Run(new obnovikLogin());
            }
        }
    }
}
