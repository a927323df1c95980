using System.Linq;
using System.Windows.Forms;

namespace Dark.Tests
{
	/// <summary>
	/// Answers the next file dialog the code shows (Mono's dialog form): types the path into the
	/// file name box and presses Save or Open, every half second until the dialog closes (a press
	/// it was not ready for is lost).
	/// </summary>
	static class FileDialogs
	{
		public static void Answer(string path)
		{
			Timer timer = new Timer { Interval = 100 };
			Form dialog = null;
			int ticks = 0;
			timer.Tick += (s, e) =>
			{
				if (dialog == null)
				{
					dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
					if (dialog == null) return;
					dialog.VisibleChanged += (a, b) => timer.Stop();
				}
				if (++ticks % 5 != 0) return;
				dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
				dialog.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
			};
			timer.Start();
		}
	}
}
