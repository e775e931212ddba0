using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SimpleWinUSBDemo.Tests
{
	public class FactoryControlTests
	{
		private static Window Connect(params string[] memory)
		{
			Window window = new Window(memory);
			window.Click("Connect_btn");
			return window;
		}

		private static string MeasureOne(string tube)
		{
			using (Window window = Connect("0 1", "5 " + tube))
			{
				window.Click("Measure_One_btn");
				return window.Last;
			}
		}

		[Fact]
		public void MeasureOneShowsTheSampleWithTheTubesDecimals()
		{
			Environment.SetEnvironmentVariable("FLUOROMETER_SAMPLE", "1234");
			try
			{
				Assert.Equal("\tData: 123.4", MeasureOne("1"));
				Assert.Equal("\tData: 1.234", MeasureOne("3"));
				Assert.Equal("\tData: 1234", MeasureOne("4"));
			}
			finally
			{
				Environment.SetEnvironmentVariable("FLUOROMETER_SAMPLE", null);
			}
		}

		[Fact]
		public void MeasureMultipleFillsTheBufferThroughTimer1()
		{
			Environment.SetEnvironmentVariable("FLUOROMETER_SAMPLE", "1234");
			try
			{
				using (Window window = Connect("0 1", "5 1"))
				{
					Timer timer = window.Field<Timer>("timer1");
					timer.Interval = 10;
					window.Field<TextBox>("Edit_DataCount").Text = "3";
					window.Click("Measure_Multi_btn");
					Assert.False(window.Field<Button>("Measure_One_btn").Enabled);
					Window.RunUntil(() => !timer.Enabled);

					Assert.Equal(new[] { "Measure multiple data!", "\t1: 123.4", "\t2: 123.4", "\t3: 123.4", "\t3 data measured!" },
						window.Lines.Skip(2));
					Assert.Equal(3u, window.Field<uint>("dataCount"));
					Assert.Equal(new uint[] { 1, 2, 3 }, window.Field<MyDataType[]>("myData").Select(data => data.Index));
					Assert.Equal(DateTime.Now.Year, (int)window.Field<MyDataType[]>("myData")[2].Year);
					Assert.True(window.Field<Button>("Measure_One_btn").Enabled);
					Assert.True(window.Field<Button>("Data_List_btn").Enabled);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("FLUOROMETER_SAMPLE", null);
			}
		}

		[Fact]
		public void MeasureMultipleRefusesACountThatIsNoNumberAboveZero()
		{
			using (Window window = Connect("0 1"))
			{
				foreach (string count in new[] { "0", "x" })
				{
					window.Field<TextBox>("Edit_DataCount").Text = count;
					window.Click("Measure_Multi_btn");

					Assert.Equal("\tInvalid data count!", window.Last);
					Assert.False(window.Field<Timer>("timer1").Enabled);
				}
			}
		}

		[Fact]
		public void TimeSynchronizationSendsThePcsClockAndFullyControlFlips()
		{
			using (Window window = Connect("0 1"))
			{
				window.Click("Set_Time_btn");
				DateTime sent = DateTime.ParseExact(window.Last, "'\tTime set to 'yyyy-MM-dd HH:mm:ss'!'", CultureInfo.InvariantCulture);
				Assert.InRange((DateTime.Now - sent).TotalSeconds, 0, 5);

				window.Click("USB_Control_btn");
				Assert.Equal("\tFully control on!", window.Last);
				Assert.Equal(1u, window.Field<uint>("nControlFlag"));
				window.Click("USB_Control_btn");
				Assert.Equal("\tFully control off!", window.Last);
				Assert.Equal(0u, window.Field<uint>("nControlFlag"));
			}
		}

		[Fact]
		public void OneDataIsReadAndWrittenAtItsAddress()
		{
			using (Window window = Connect("0 1", "40 9"))
			{
				TextBox address = window.Field<TextBox>("Edit_Addr");
				TextBox data = window.Field<TextBox>("Edit_Data");
				address.Text = "40";
				window.Click("Btn_ReadOneData");
				Assert.Equal("\tData at 40: 9", window.Last);
				Assert.Equal("9", data.Text);

				data.Text = "65535";
				window.Click("Btn_WriteOneData");
				Assert.Equal("\tData at 40 set to 65535!", window.Last);
				data.Text = "0";
				window.Click("Btn_ReadOneData");
				Assert.Equal("65535", data.Text);

				data.Text = "65536";
				window.Click("Btn_WriteOneData");
				Assert.Equal("\tInvalid address or data!", window.Last);
				data.Text = "1";
				address.Text = "1024";
				window.Click("Btn_ReadOneData");
				Assert.Equal("\tRead failed!", window.Last);
				window.Click("Btn_WriteOneData");
				Assert.Equal("\tWrite failed!", window.Last);
				address.Text = "forty";
				window.Click("Btn_ReadOneData");
				Assert.Equal("\tInvalid address!", window.Last);
			}
		}

		[Fact]
		public void FactoryInfoIsReadFromAndWrittenToTheRowOfTheHwWord()
		{
			// A row-1 device: Median ADC at 7, Low ADC at 8, Data Count at 9, calibration at 264, 276 and 288.
			using (Window window = Connect("0 2", "1 3", "2 1021", "5 1", "6 3900", "7 2050", "8 120", "9 400",
				"264 100", "287 111", "288 120"))
			{
				string[] boxes = { "Edit_HW", "Edit_FW", "Edit_SN", "Edit_Tube", "Edit_HighADC", "Edit_MedianADC", "Edit_LowADC", "Edit_DataCount" };
				DataGridView grid = window.Field<DataGridView>("dataGridView_Calib");
				window.Click("Btn_ReadFactoryInfo");

				Assert.Equal("\tFactory info read!", window.Last);
				Assert.Equal(new[] { "2", "3", "1021", "1", "3900", "2050", "120", "400" }, boxes.Select(box => window.Field<TextBox>(box).Text));
				Assert.Equal(12, grid.Rows.Cast<DataGridViewRow>().Count(row => !row.IsNewRow));
				Assert.Equal(new[] { "1", "100", "0", "120" }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value.ToString()));
				Assert.Equal(new[] { "12", "0", "111", "0" }, grid.Rows[11].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value.ToString()));

				window.Field<TextBox>("Edit_SN").Text = "77";
				window.Field<TextBox>("Edit_Tube").Text = "2";
				grid.Rows[11].Cells[3].Value = "5";
				window.Click("Btn_WriteFactoryInfo");
				Assert.Equal("\tFactory info written!", window.Last);
				Assert.Equal(2, window.Field<ushort>("wDecimal"));

				window.Field<TextBox>("Edit_SN").Text = "99";
				window.Field<TextBox>("Edit_HighADC").Text = "x";
				window.Click("Btn_WriteFactoryInfo");
				Assert.Equal("\tInvalid factory info!", window.Last);

				window.Click("Btn_ReadFactoryInfo");
				Assert.Equal("77", window.Field<TextBox>("Edit_SN").Text);
				Assert.Equal("3900", window.Field<TextBox>("Edit_HighADC").Text);
				Assert.Equal("5", grid.Rows[11].Cells[3].Value.ToString());
			}
		}
	}
}
