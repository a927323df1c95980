using System;
using System.Linq;
using System.Windows.Forms;

namespace Dark.Tests
{
	/// <summary>
	/// Answers the next file dialog the code shows (Mono's dialog form): types the path into the
	/// file name box and presses Save or Open. It first clicks Personal, as Mono's dialog opens in
	/// Desktop when the folder it remembers is gone, and refuses to save or open while in a folder
	/// that does not exist.
	/// </summary>
	static class FileDialogs
	{
		public static void Answer(string path)
		{
			MetaDriver.WhenShown(f => f.GetType().Name == "DialogForm", dialog =>
			{
				Control places = dialog.Controls.Cast<Control>().First(c => c.GetType().Name == "PopupButtonPanel");
				Control personal = places.Controls.Cast<Control>().First(c => c.Text == "Personal");
				MetaDriver.Call(personal, "OnClick", EventArgs.Empty);
				dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
				dialog.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
			});
		}
	}
}
