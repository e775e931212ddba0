using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimpleWinUSBDemo.Tests
{
	/// <summary>
	/// Form1 as Program starts it, shown, with the stand-in device reading a memory file of the
	/// test's own. Its lines are entries of that file; with none there is no device.
	/// </summary>
	internal sealed class Window : IDisposable
	{
		internal static readonly string[] DeviceButtons = { "Measure_One_btn", "Measure_Multi_btn", "Read_Eeprom_btn",
			"Clear_Eeprom_btn", "Set_Time_btn", "USB_Control_btn", "Btn_ReadOneData", "Btn_WriteOneData",
			"Btn_ReadFactoryInfo", "Btn_WriteFactoryInfo" };
		internal readonly Form1 Form;
		private readonly string memoryFile = Path.GetTempFileName();

		internal Window(params string[] memory)
		{
			File.WriteAllLines(memoryFile, memory);
			Environment.SetEnvironmentVariable("FLUOROMETER_MEMORY", (memory.Length > 0) ? memoryFile : null);
			Form = new Form1();
			Form.Show();
		}

		internal string[] Lines
		{
			get { return Field<ListBox>("Info_list").Items.Cast<object>().Select(item => item.ToString()).ToArray(); }
		}

		internal string Last
		{
			get { return Lines.Last(); }
		}

		/// <summary>
		/// Clicks a visible button; a hidden one's Click handler is called as its click would.
		/// </summary>
		internal void Click(string button)
		{
			Button control = Field<Button>(button);
			if ( control.Visible )
			{
				control.PerformClick();
				return;
			}
			typeof(Form1).GetMethod(button + "_Click", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(Form, new object[] { control, EventArgs.Empty });
		}

		internal T Field<T>(string name)
		{
			return Get<T>(Form, name);
		}

		internal static T Get<T>(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
				if ( field != null )
				{
					return (T)field.GetValue(owner);
				}
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}

		/// <summary>
		/// Runs answer once the modal dialog that the next click opens is up.
		/// </summary>
		internal static void WhenShown(Action answer)
		{
			Timer timer = new Timer();
			timer.Interval = 300;
			timer.Tick += delegate
			{
				timer.Dispose();
				answer();
			};
			timer.Start();
		}

		/// <summary>
		/// Answers Save Data's file dialog with path, as Mono's dialog takes a typed name.
		/// </summary>
		internal void SaveAs(string path)
		{
			SaveFileDialog dialog = Field<SaveFileDialog>("saveFileDialog1");
			WhenShown(delegate
			{
				Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
				Get<Button>(dialog, "openSaveButton").PerformClick();
			});
			Click("Save_Data_btn");
		}

		/// <summary>
		/// Lets the message loop run until the condition holds or some seconds have passed.
		/// </summary>
		internal static void RunUntil(Func<bool> condition)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while ( !condition() && watch.Elapsed < TimeSpan.FromSeconds(10) )
			{
				Application.DoEvents();
			}
		}

		public void Dispose()
		{
			Form.Dispose();
			File.Delete(memoryFile);
		}
	}
}
