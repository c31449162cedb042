/*
 * Checks that MainForm's caption takes the title of the page it opens. It writes a temporary HTML
 * page, shows the form on that page's file URL, and pumps window messages for up to five seconds
 * until the caption matches or time runs out.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Infragistics.Prototypes.Shell.Win.Render;
using Xunit;

public class MainFormTests
{
    [Fact]
    public void TitleFollowsThePage()
    {
        var page = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".html");
        File.WriteAllText(page, "<html><head><title>Preview page</title></head><body></body></html>");
        using (var form = new MainForm { StartUrl = new Uri(page).AbsoluteUri })
        {
            form.Show();
            var clock = Stopwatch.StartNew();
            while (form.Text != "Preview page" && clock.Elapsed < TimeSpan.FromSeconds(5))
                Application.DoEvents();

            Assert.Equal("Preview page", form.Text);
        }
        File.Delete(page);
    }
}
