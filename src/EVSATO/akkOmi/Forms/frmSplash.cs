/*
 * Shows the product name and version on a white, borderless, top-most form, and FadeInAndOut runs
 * the whole fade on the calling thread. Each step sets Opacity, pumps messages with
 * Application.DoEvents and sleeps 50 ms, blocking the caller until the form closes.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EVSATO.AppFramework.Forms;

namespace EVSATO.akkOmi.Forms
{
    /// <summary>
    /// The start-up splash: the product name and version on a small borderless form.
    /// </summary>
    public class frmSplash : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblProductName;
        private System.Windows.Forms.Label lblVersion;

        public frmSplash()
        {
            InitializeComponent();

            lblProductName.Text = Application.ProductName;
            lblVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// Shows the splash, fades it in, holds it, fades it out and closes it, then returns.
        /// </summary>
        internal void FadeInAndOut()
        {
            setSplashOpacityDel setOpacity = new setSplashOpacityDel(setSplashOpacity);

            setOpacity(0);
            this.Show();
            // One call at zero, 20 up, 30 at full and 20 down make 71 calls of 50 ms, about 3.5
            // seconds.
            for (int step = 1; step <= 20; step++)
            {
                setOpacity(step / 20.0);
            }
            for (int wait = 0; wait < 30; wait++)
            {
                setOpacity(1);
            }
            for (int step = 19; step >= 0; step--)
            {
                setOpacity(step / 20.0);
            }
            this.Close();
        }

        private void setSplashOpacity(double opacity)
        {
            this.Opacity = opacity;
            // The loop holds the UI thread, so without this the form would not repaint between
            // steps.
            Application.DoEvents();
            Thread.Sleep(50);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lblProductName = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblProductName
            // 
            this.lblProductName.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold);
            this.lblProductName.Location = new System.Drawing.Point(12, 30);
            this.lblProductName.Name = "lblProductName";
            this.lblProductName.Size = new System.Drawing.Size(336, 40);
            this.lblProductName.TabIndex = 0;
            this.lblProductName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(12, 80);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(336, 20);
            this.lblVersion.TabIndex = 1;
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmSplash
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(360, 130);
            this.Controls.Add(this.lblProductName);
            this.Controls.Add(this.lblVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmSplash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
