using System.Linq;
using System.Windows.Forms;

namespace Dark.Tests
{
	/// <summary>
	/// Answers the next file dialog the code shows (Mono's dialog form): types the path into the
	/// file name box and presses Save or Open, once the dialog has listed its folder (pressing
	/// earlier hangs it).
	/// </summary>
	static class FileDialogs
	{
		public static void Answer(string path)
		{
			Timer timer = new Timer { Interval = 100 };
			int ticks = 0;
			timer.Tick += (s, e) =>
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm");
				if (dialog == null || ++ticks < 15) return;
				timer.Stop();
				dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
				dialog.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
			};
			timer.Start();
		}
	}
}
