/*
 * A window filled by a web browser control that displays a release-notes HTML file; SetHTM
 * resolves a relative path against the current directory and navigates to its file URI.
 */
using System;
using System.Windows.Forms;

namespace ScanTrustServiceGui.Dialogs
{
    /// <summary>
    /// A window that shows the release notes HTML file.
    /// </summary>
    public class ReleaseNotes : Form
    {
        private WebBrowser webBrowser = new WebBrowser { Dock = DockStyle.Fill };

        public ReleaseNotes()
        {
            Controls.Add(webBrowser);
            Text = "Release Notes";
            ClientSize = new System.Drawing.Size(640, 480);
        }

        public void SetHTM(string path)
        {
            webBrowser.Navigate(new Uri(System.IO.Path.GetFullPath(path)));
        }
    }
}
