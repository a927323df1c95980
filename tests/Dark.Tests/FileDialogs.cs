using System.Linq;
using System.Windows.Forms;

namespace Dark.Tests
{
	/// <summary>
	/// Answers the next file dialog the code shows (Mono's dialog form): types the path into the
	/// file name box and presses Save or Open.
	/// </summary>
	static class FileDialogs
	{
		public static void Answer(string path)
		{
			MetaDriver.WhenShown(f => f.GetType().Name == "DialogForm", dialog =>
			{
				dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
				dialog.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
			});
		}
	}
}
