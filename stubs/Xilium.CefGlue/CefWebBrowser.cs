// Stand-in for Xilium.CefGlue's WinForms browser control: it draws nothing, it only reads the page
// at StartUrl and takes its <title> as Title, raising TitleChanged off the UI thread as Chromium does.
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Xilium.CefGlue.WindowsForms
{
    public class CefWebBrowser : Control
    {
        public string StartUrl { get; set; }

        public string Title { get; private set; }

        public event EventHandler TitleChanged;

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                // A page without a title, or one that can't be read (about:blank, a missing file), shows its URL.
                var title = StartUrl;
                try
                {
                    var m = Regex.Match(new WebClient().DownloadString(StartUrl), "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (m.Success)
                        title = WebUtility.HtmlDecode(m.Groups[1].Value.Trim());
                }
                catch (Exception) { }
                Title = title;
                TitleChanged?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
