/*
 * Shows one text box bound two-way to the scan user setting.
 */
using System.Drawing;
using System.Windows.Forms;
using TimbroDigitale.My;

namespace TimbroDigitale
{
	public class Form1 : Form
	{
		internal TextBox TextBox1;

		public Form1()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.TextBox1 = new TextBox();
			this.SuspendLayout();
			// The text box shows the user setting scan and writes it back as the user types
			this.TextBox1.DataBindings.Add(new Binding("Text", MySettings.Default, "scan", true, DataSourceUpdateMode.OnPropertyChanged));
			this.TextBox1.Location = new Point(12, 12);
			this.TextBox1.Name = "TextBox1";
			this.TextBox1.Size = new Size(260, 20);
			this.TextBox1.TabIndex = 0;
			this.TextBox1.Text = MySettings.Default.scan;
			this.ClientSize = new Size(284, 45);
			this.Controls.Add(this.TextBox1);
			this.Name = "Form1";
			this.Text = "TimbroDigitale";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
