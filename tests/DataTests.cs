using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SimpleWinUSBDemo.Tests
{
	public class DataTests
	{
		// A row-0 device (HW 1, Data Count at 51) of tube 2, its assays' counts at 63, 61 and 59.
		private static readonly string[] Row0 = { "0 1", "5 2", "51 80", "63 2", "61 1", "59 3",
			"1 2026 12 1 9 30 15 1234", "1 2026 12 1 9 31 0 100", "2 2026 12 2 10 0 0 5",
			"3 2026 12 3 11 0 0 31", "3 2026 12 3 11 1 0 32", "3 2026 12 3 11 2 0 33" };

		private static Window ReadAllData(params string[] memory)
		{
			Window window = new Window(memory);
			window.Click("Connect_btn");
			window.Click("Read_Eeprom_btn");
			return window;
		}

		[Fact]
		public void ReadAllDataPutsEachAssayInItsBlockOnARow0Device()
		{
			using (Window window = ReadAllData(Row0))
			{
				MyDataType[] data = window.Field<MyDataType[]>("myData");

				Assert.Equal(new[] { "Read all data!", "\t6 data read!" }, window.Lines.Skip(2));
				Assert.Equal(240u, window.Field<uint>("dataCount"));
				Assert.Equal(new uint[] { 1, 2026, 12, 1, 9, 30, 15, 1234 }, new[] { data[0].Index, data[0].Year,
					data[0].Month, data[0].Day, data[0].Hour, data[0].Minute, data[0].Second, data[0].Data });
				Assert.Equal(new uint[] { 1234, 100, 0, 5, 0, 31, 32, 33, 0 },
					new[] { 0, 1, 2, 80, 81, 160, 161, 162, 163 }.Select(i => data[i].Data));
				Assert.Equal(3u, data[162].Index);
				Assert.False(window.Field<ProgressBar>("progressBar1").Visible);
				Assert.True(window.Field<Button>("Data_List_btn").Enabled);
			}
		}

		[Fact]
		public void ReadAllDataReadsTwoAssaysOnARow1Device()
		{
			using (Window window = ReadAllData("0 2", "9 400", "512 1", "767 1", "1022 1",
				"1 2026 1 1 0 0 0 7", "2 2026 1 1 0 0 0 8", "3 2026 1 1 0 0 0 9"))
			{
				MyDataType[] data = window.Field<MyDataType[]>("myData");

				Assert.Equal("\t2 data read!", window.Last);
				Assert.Equal(800u, window.Field<uint>("dataCount"));
				Assert.Equal(new uint[] { 7, 8 }, new[] { data[0].Data, data[400].Data });
				Assert.Equal(0u, window.Field<uint>("m_numCount3"));
			}
		}

		[Fact]
		public void ReadAllDataFailsOnACountPastTheReadings()
		{
			using (Window window = ReadAllData("0 1", "51 80", "63 2", "1 2026 1 1 0 0 0 7"))
			{
				Assert.Equal("\tRead failed!", window.Last);
				Assert.False(window.Field<ProgressBar>("progressBar1").Visible);
			}
		}

		[Fact]
		public void SaveDataWritesTheAssaysWithTheTubesDecimals()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
			using (Window window = ReadAllData(Row0))
			{
				window.SaveAs(path);

				Assert.Equal("\t240 Data saved!", window.Last);
				Assert.Equal(new[] { "Index,Assay1,Assay2,Assay3", "1,12.34,0.05,0.31", "2,1.00,,0.32", "3,,,0.33" },
					File.ReadAllLines(path));
			}
			File.Delete(path);
		}

		[Fact]
		public void SaveDataWritesTwoAssaysWhateverTheDataCount()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
			using (Window window = ReadAllData("0 2", "5 1", "9 3", "512 2", "767 1",
				"1 2026 1 1 0 0 0 70", "1 2026 1 1 0 1 0 71", "2 2026 1 1 0 0 0 80"))
			{
				window.SaveAs(path);

				Assert.Equal("\t6 Data saved!", window.Last);
				Assert.Equal(new[] { "Index,Assay1,Assay2", "1,7.0,8.0", "2,7.1," }, File.ReadAllLines(path));
			}
			File.Delete(path);
		}

		[Fact]
		public void EraseAllDataZeroesTheCountsAndKeepsTheBuffer()
		{
			using (Window window = ReadAllData(Row0))
			{
				window.Click("Clear_Eeprom_btn");

				Assert.Equal(new[] { "Erase all data!", "\tAll data erased!" }, window.Lines.Skip(4));
				Assert.Equal(1234u, window.Field<MyDataType[]>("myData")[0].Data);
				window.Click("Read_Eeprom_btn");
				Assert.Equal("\t0 data read!", window.Last);
			}
		}

		// Opens the data list on the buffer, deletes its first row and closes it with the button.
		private static void DeleteFirstRowInDataList(Window window, string button)
		{
			Window.WhenShown(delegate
			{
				DataListDialog dialog = Application.OpenForms.OfType<DataListDialog>().Single();
				Window.Get<ListBox>(dialog, "dataList").SelectedIndex = 0;
				Window.Get<Button>(dialog, "Delete_btn").PerformClick();
				Window.Get<Button>(dialog, button).PerformClick();
			});
			window.Click("Data_List_btn");
		}

		[Fact]
		public void DataListUpdatesTheBufferOnlyOnUpdateAndReturn()
		{
			using (Window window = ReadAllData(Row0))
			{
				DeleteFirstRowInDataList(window, "Cancel_btn");
				Assert.Equal(240u, window.Field<uint>("dataCount"));

				DeleteFirstRowInDataList(window, "Update_btn");
				Assert.Equal(239u, window.Field<uint>("dataCount"));
				Assert.Equal("\t239 data left in buffer!", window.Last);
				Assert.Equal(100u, window.Field<MyDataType[]>("myData")[0].Data);
			}
		}

		[Fact]
		public void ClearInformationEmptiesTheList()
		{
			using (Window window = ReadAllData(Row0))
			{
				window.Click("Clear_Infolist_btn");

				Assert.Empty(window.Lines);
			}
		}
	}
}
