using System.Windows.Forms;
using Xunit;

namespace SimpleWinUSBDemo.Tests
{
	public class ConnectTests
	{
		[Fact]
		public void StartsWithItsTitleAndTheDeviceButtonsDisabled()
		{
			using (Window window = new Window())
			{
				Assert.Equal("Handheld Fluorometer (User) - v3.0.0", window.Form.Text);
				Assert.All(Window.DeviceButtons, button => Assert.False(window.Field<Button>(button).Enabled));
			}
		}

		[Fact]
		public void ConnectTakesTheRowOfTheHwWordAndTheTubeAndEnablesTheDevice()
		{
			using (Window window = new Window("0 2", "5 3"))
			{
				window.Click("Connect_btn");

				Assert.Equal(new[] { "Connect the device!", "\tDevice connected!" }, window.Lines);
				Assert.Equal(1u, window.Field<uint>("m_addressType"));
				Assert.Equal("3", window.Field<TextBox>("Edit_Tube").Text);
				Assert.All(Window.DeviceButtons, button => Assert.True(window.Field<Button>(button).Enabled));
				Assert.True(window.Field<TextBox>("Edit_Addr").Enabled);
				Assert.True(window.Field<TextBox>("Edit_SN").Enabled);
				Assert.True(window.Field<DataGridView>("dataGridView_Calib").Enabled);
			}
		}

		[Fact]
		public void ConnectWithNoDeviceEnablesNothing()
		{
			using (Window window = new Window())
			{
				window.Click("Connect_btn");

				Assert.Equal(new[] { "Connect the device!", "\tDevice not found!" }, window.Lines);
				Assert.All(Window.DeviceButtons, button => Assert.False(window.Field<Button>(button).Enabled));
			}
		}
	}
}
