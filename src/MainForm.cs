/*
 * A window filled by a CefGlue web browser control, whose page title becomes the window caption
 * and whose start address is exposed as StartUrl.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Xilium.CefGlue.WindowsForms;

namespace Infragistics.Prototypes.Shell.Win.Render
{
	public class MainForm : Form
	{
		private IContainer components = null;
		private readonly CefWebBrowser _browser;

		public MainForm()
		{
			InitializeComponent ();

			_browser = new CefWebBrowser() { Dock = DockStyle.Fill };
			// BeginInvoke queues the caption update onto the form's UI thread instead of setting
			// Text on the thread that raised the event.
			_browser.TitleChanged += (s, e) => this.BeginInvoke(new Action(() => Text = _browser.Title));

			Controls.Add(_browser);
		}

		public string StartUrl
		{
			get { return _browser.StartUrl; }
			set { _browser.StartUrl = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Text = "Form1";
		}
		#endregion
	}
}
