/*
 * Main window of a handheld fluorometer tool. It lays out buttons, a message list and hidden edit
 * fields, and keeps a buffer of readings (myData, with dataCount in use) plus a count for each
 * assay. The constructor disables the device buttons and fills a two-row address table. Data List
 * lets a dialog edit the buffer and hands back the new count. Save Data splits the buffer into two
 * or three assay columns, scales each value by the tube setting and writes a CSV file. Status
 * messages go to Info_list, and its last entry is selected so it stays in view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;


namespace SimpleWinUSBDemo
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button Connect_btn;
		private System.Windows.Forms.Button Measure_One_btn;
		private System.Windows.Forms.Button Measure_Multi_btn;
		private System.Windows.Forms.ListBox Info_list;
		private System.Windows.Forms.Button Read_Eeprom_btn;
		private System.Windows.Forms.Button Clear_Eeprom_btn;
		private System.Windows.Forms.Button Set_Time_btn;
		private System.Windows.Forms.Button Data_List_btn;
		private System.Windows.Forms.Button Save_Data_btn;
		private System.Windows.Forms.Button Exit_btn;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.TextBox Edit_Addr;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button Clear_Infolist_btn;
		/// <summary>
		/// Reading buffer shared by the Data List dialog and the CSV export; only the first
		/// dataCount entries are read by either.
		/// </summary>
		private MyDataType[] myData;
		private uint dataIndex;
		/// <summary>
		/// Number of valid readings in myData; when it is zero, Save Data writes an empty file.
		/// </summary>
		private uint dataCount;
		private uint nControlFlag;
		private float fDivider;
		private UInt16 wDecimal;
		private UInt16 m_wAddr;
		private UInt16 m_wData;
		/// <summary>
		/// Readings that belong to each assay. The export leaves a cell empty once its row index
		/// reaches that count, so a count may be below the even share of dataCount.
		/// </summary>
		private UInt32 m_numCount1;
		private UInt32 m_numCount2;
		private UInt32 m_numCount3;
		private UInt32 m_addressType;
		private UInt16 [,]m_wAddressArray;
		private System.Windows.Forms.Button USB_Control_btn;
		private System.Windows.Forms.TextBox Edit_DataCount;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.TextBox Edit_Data;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button Btn_WriteOneData;
		private System.Windows.Forms.Button Btn_ReadOneData;
		private System.Windows.Forms.Button Btn_ReadFactoryInfo;
		private System.Windows.Forms.Button Btn_WriteFactoryInfo;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox Edit_HW;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox Edit_FW;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox Edit_Tube;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox Edit_HighADC;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox Edit_MedianADC;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox Edit_LowADC;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox Edit_SN;
		private System.Windows.Forms.DataGridView dataGridView_Calib;
		private System.Windows.Forms.DataGridViewTextBoxColumn Concentration;
		private System.Windows.Forms.DataGridViewTextBoxColumn Factory;
		private System.Windows.Forms.DataGridViewTextBoxColumn User1;
		private System.Windows.Forms.DataGridViewTextBoxColumn User2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Start with an empty ten-slot buffer, with both the count and the index at zero.
			dataCount = 0;
			dataIndex = 0;
			myData = new MyDataType[10];
			// These settings run after InitializeComponent, so they override the designer values.
			// The device buttons and the timer start off, while Connect, Save Data, Clear
			// Information and Exit stay usable.
			Measure_One_btn.Enabled = false;
			Measure_Multi_btn.Enabled = false;
			Read_Eeprom_btn.Enabled = false;
			Clear_Eeprom_btn.Enabled = false;
			Set_Time_btn.Enabled = false;
			USB_Control_btn.Enabled = false;
			timer1.Enabled = false;
			Btn_ReadOneData.Enabled = false;
			Btn_WriteOneData.Enabled = false;
			Btn_ReadFactoryInfo.Enabled = false;
			Btn_WriteFactoryInfo.Enabled = false;
			nControlFlag = 0;
			progressBar1.Visible = false;

			// Two rows of 14 values. The rows agree on the first five entries (0, 1, 2, 5, 6) and
			// differ after that; m_addressType starts at 0.
			m_addressType = 0;
			m_wAddressArray = new UInt16[2, 14];
			m_wAddressArray[0, 0] = 0;
			m_wAddressArray[0, 1] = 1;
			m_wAddressArray[0, 2] = 2;
			m_wAddressArray[0, 3] = 5;
			m_wAddressArray[0, 4] = 6;
			m_wAddressArray[0, 5] = 8;
			m_wAddressArray[0, 6] = 7;
			m_wAddressArray[0, 7] = 51;
			m_wAddressArray[0, 8] = 9;
			m_wAddressArray[0, 9] = 21;
			m_wAddressArray[0, 10] = 33;
			m_wAddressArray[0, 11] = 63;
			m_wAddressArray[0, 12] = 61;
			m_wAddressArray[0, 13] = 59;
			m_wAddressArray[1, 0] = 0;
			m_wAddressArray[1, 1] = 1;
			m_wAddressArray[1, 2] = 2;
			m_wAddressArray[1, 3] = 5;
			m_wAddressArray[1, 4] = 6;
			m_wAddressArray[1, 5] = 7;
			m_wAddressArray[1, 6] = 8;
			m_wAddressArray[1, 7] = 9;
			m_wAddressArray[1, 8] = 264;
			m_wAddressArray[1, 9] = 276;
			m_wAddressArray[1, 10] = 288;
			m_wAddressArray[1, 11] = 512;
			m_wAddressArray[1, 12] = 767;
			m_wAddressArray[1, 13] = 1022;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.Edit_SN = new System.Windows.Forms.TextBox();
			this.Connect_btn = new System.Windows.Forms.Button();
			this.Measure_One_btn = new System.Windows.Forms.Button();
			this.Measure_Multi_btn = new System.Windows.Forms.Button();
			this.Info_list = new System.Windows.Forms.ListBox();
			this.Read_Eeprom_btn = new System.Windows.Forms.Button();
			this.Clear_Eeprom_btn = new System.Windows.Forms.Button();
			this.Set_Time_btn = new System.Windows.Forms.Button();
			this.Data_List_btn = new System.Windows.Forms.Button();
			this.Save_Data_btn = new System.Windows.Forms.Button();
			this.Exit_btn = new System.Windows.Forms.Button();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.Edit_Addr = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.Clear_Infolist_btn = new System.Windows.Forms.Button();
			this.USB_Control_btn = new System.Windows.Forms.Button();
			this.Edit_DataCount = new System.Windows.Forms.TextBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.Edit_Data = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.Btn_WriteOneData = new System.Windows.Forms.Button();
			this.Btn_ReadOneData = new System.Windows.Forms.Button();
			this.Btn_ReadFactoryInfo = new System.Windows.Forms.Button();
			this.Btn_WriteFactoryInfo = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.Edit_HW = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.Edit_FW = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.Edit_Tube = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.Edit_HighADC = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.Edit_MedianADC = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.Edit_LowADC = new System.Windows.Forms.TextBox();
			this.dataGridView_Calib = new System.Windows.Forms.DataGridView();
			this.Concentration = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Factory = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.User1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.User2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.label11 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView_Calib)).BeginInit();
			this.SuspendLayout();
			// 
			// Edit_SN
			// 
			this.Edit_SN.Enabled = false;
			this.Edit_SN.Location = new System.Drawing.Point(405, 112);
			this.Edit_SN.Name = "Edit_SN";
			this.Edit_SN.Size = new System.Drawing.Size(69, 20);
			this.Edit_SN.TabIndex = 36;
			this.Edit_SN.Text = "0";
			this.Edit_SN.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Edit_SN.Visible = false;
			// 
			// Connect_btn
			// 
			this.Connect_btn.Location = new System.Drawing.Point(16, 5);
			this.Connect_btn.Name = "Connect_btn";
			this.Connect_btn.Size = new System.Drawing.Size(139, 30);
			this.Connect_btn.TabIndex = 1;
			this.Connect_btn.Text = "&Connect";
			this.Connect_btn.UseVisualStyleBackColor = true;
			this.Connect_btn.Click += new System.EventHandler(this.Connect_btn_Click);
			// 
			// Measure_One_btn
			// 
			this.Measure_One_btn.Enabled = false;
			this.Measure_One_btn.Location = new System.Drawing.Point(180, 185);
			this.Measure_One_btn.Name = "Measure_One_btn";
			this.Measure_One_btn.Size = new System.Drawing.Size(139, 30);
			this.Measure_One_btn.TabIndex = 2;
			this.Measure_One_btn.Text = "Messure(&One Data)";
			this.Measure_One_btn.UseVisualStyleBackColor = true;
			this.Measure_One_btn.Visible = false;
			this.Measure_One_btn.Click += new System.EventHandler(this.Measure_One_btn_Click);
			// 
			// Measure_Multi_btn
			// 
			this.Measure_Multi_btn.Enabled = false;
			this.Measure_Multi_btn.Location = new System.Drawing.Point(181, 221);
			this.Measure_Multi_btn.Name = "Measure_Multi_btn";
			this.Measure_Multi_btn.Size = new System.Drawing.Size(139, 30);
			this.Measure_Multi_btn.TabIndex = 3;
			this.Measure_Multi_btn.Text = "Measure(&Mutiple Data)";
			this.Measure_Multi_btn.UseVisualStyleBackColor = true;
			this.Measure_Multi_btn.Visible = false;
			this.Measure_Multi_btn.Click += new System.EventHandler(this.Measure_Multi_btn_Click);
			// 
			// Info_list
			// 
			this.Info_list.FormattingEnabled = true;
			this.Info_list.Location = new System.Drawing.Point(175, 5);
			this.Info_list.Name = "Info_list";
			this.Info_list.ScrollAlwaysVisible = true;
			this.Info_list.Size = new System.Drawing.Size(329, 433);
			this.Info_list.TabIndex = 7;
			// 
			// Read_Eeprom_btn
			// 
			this.Read_Eeprom_btn.Location = new System.Drawing.Point(16, 41);
			this.Read_Eeprom_btn.Name = "Read_Eeprom_btn";
			this.Read_Eeprom_btn.Size = new System.Drawing.Size(139, 30);
			this.Read_Eeprom_btn.TabIndex = 9;
			this.Read_Eeprom_btn.Text = "&Read All Data";
			this.Read_Eeprom_btn.UseVisualStyleBackColor = true;
			this.Read_Eeprom_btn.Click += new System.EventHandler(this.Read_Eeprom_btn_Click);
			// 
			// Clear_Eeprom_btn
			// 
			this.Clear_Eeprom_btn.Location = new System.Drawing.Point(16, 77);
			this.Clear_Eeprom_btn.Name = "Clear_Eeprom_btn";
			this.Clear_Eeprom_btn.Size = new System.Drawing.Size(139, 30);
			this.Clear_Eeprom_btn.TabIndex = 10;
			this.Clear_Eeprom_btn.Text = "&Erase All Data";
			this.Clear_Eeprom_btn.UseVisualStyleBackColor = true;
			this.Clear_Eeprom_btn.Click += new System.EventHandler(this.Clear_Eeprom_btn_Click);
			// 
			// Set_Time_btn
			// 
			this.Set_Time_btn.Location = new System.Drawing.Point(16, 257);
			this.Set_Time_btn.Name = "Set_Time_btn";
			this.Set_Time_btn.Size = new System.Drawing.Size(139, 30);
			this.Set_Time_btn.TabIndex = 11;
			this.Set_Time_btn.Text = "&Time Synchronization";
			this.Set_Time_btn.UseVisualStyleBackColor = true;
			this.Set_Time_btn.Visible = false;
			this.Set_Time_btn.Click += new System.EventHandler(this.Set_Time_btn_Click);
			// 
			// Data_List_btn
			// 
			this.Data_List_btn.Enabled = false;
			this.Data_List_btn.Location = new System.Drawing.Point(181, 257);
			this.Data_List_btn.Name = "Data_List_btn";
			this.Data_List_btn.Size = new System.Drawing.Size(139, 30);
			this.Data_List_btn.TabIndex = 12;
			this.Data_List_btn.Text = "&Data List ...";
			this.Data_List_btn.UseVisualStyleBackColor = true;
			this.Data_List_btn.Visible = false;
			this.Data_List_btn.Click += new System.EventHandler(this.Data_List_btn_Click);
			// 
			// Save_Data_btn
			// 
			this.Save_Data_btn.Location = new System.Drawing.Point(16, 113);
			this.Save_Data_btn.Name = "Save_Data_btn";
			this.Save_Data_btn.Size = new System.Drawing.Size(139, 30);
			this.Save_Data_btn.TabIndex = 13;
			this.Save_Data_btn.Text = "&Save Data ...";
			this.Save_Data_btn.UseVisualStyleBackColor = true;
			this.Save_Data_btn.Click += new System.EventHandler(this.Save_Data_btn_Click);
			// 
			// Exit_btn
			// 
			this.Exit_btn.Location = new System.Drawing.Point(16, 185);
			this.Exit_btn.Name = "Exit_btn";
			this.Exit_btn.Size = new System.Drawing.Size(139, 30);
			this.Exit_btn.TabIndex = 14;
			this.Exit_btn.Text = "E&xit";
			this.Exit_btn.UseVisualStyleBackColor = true;
			this.Exit_btn.Click += new System.EventHandler(this.Exit_btn_Click);
			// 
			// Edit_Addr
			// 
			this.Edit_Addr.Enabled = false;
			this.Edit_Addr.Location = new System.Drawing.Point(405, 8);
			this.Edit_Addr.Name = "Edit_Addr";
			this.Edit_Addr.Size = new System.Drawing.Size(69, 20);
			this.Edit_Addr.TabIndex = 15;
			this.Edit_Addr.Text = "0";
			this.Edit_Addr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Edit_Addr.Visible = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(335, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 13);
			this.label1.TabIndex = 16;
			this.label1.Text = "Address:";
			this.label1.Visible = false;
			// 
			// Clear_Infolist_btn
			// 
			this.Clear_Infolist_btn.Location = new System.Drawing.Point(16, 149);
			this.Clear_Infolist_btn.Name = "Clear_Infolist_btn";
			this.Clear_Infolist_btn.Size = new System.Drawing.Size(139, 30);
			this.Clear_Infolist_btn.TabIndex = 17;
			this.Clear_Infolist_btn.Text = "Clear &Information";
			this.Clear_Infolist_btn.UseVisualStyleBackColor = true;
			this.Clear_Infolist_btn.Click += new System.EventHandler(this.Clear_Infolist_btn_Click);
			// 
			// USB_Control_btn
			// 
			this.USB_Control_btn.Enabled = false;
			this.USB_Control_btn.Location = new System.Drawing.Point(180, 150);
			this.USB_Control_btn.Name = "USB_Control_btn";
			this.USB_Control_btn.Size = new System.Drawing.Size(139, 29);
			this.USB_Control_btn.TabIndex = 18;
			this.USB_Control_btn.Text = "&Fully Control";
			this.USB_Control_btn.UseVisualStyleBackColor = true;
			this.USB_Control_btn.Visible = false;
			this.USB_Control_btn.Click += new System.EventHandler(this.USB_Control_btn_Click);
			// 
			// Edit_DataCount
			// 
			this.Edit_DataCount.Enabled = false;
			this.Edit_DataCount.Location = new System.Drawing.Point(405, 242);
			this.Edit_DataCount.Name = "Edit_DataCount";
			this.Edit_DataCount.Size = new System.Drawing.Size(69, 20);
			this.Edit_DataCount.TabIndex = 21;
			this.Edit_DataCount.Text = "5";
			this.Edit_DataCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Edit_DataCount.Visible = false;
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(338, 295);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(138, 17);
			this.progressBar1.TabIndex = 22;
			// 
			// Edit_Data
			// 
			this.Edit_Data.Enabled = false;
			this.Edit_Data.Location = new System.Drawing.Point(405, 34);
			this.Edit_Data.Name = "Edit_Data";
			this.Edit_Data.Size = new System.Drawing.Size(69, 20);
			this.Edit_Data.TabIndex = 23;
			this.Edit_Data.Text = "0";
			this.Edit_Data.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Edit_Data.Visible = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(335, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(33, 13);
			this.label2.TabIndex = 24;
			this.label2.Text = "Data:";
			this.label2.Visible = false;
			// 
			// Btn_WriteOneData
			// 
			this.Btn_WriteOneData.Enabled = false;
			this.Btn_WriteOneData.Location = new System.Drawing.Point(180, 42);
			this.Btn_WriteOneData.Name = "Btn_WriteOneData";
			this.Btn_WriteOneData.Size = new System.Drawing.Size(139, 30);
			this.Btn_WriteOneData.TabIndex = 26;
			this.Btn_WriteOneData.Text = "&Write One Data";
			this.Btn_WriteOneData.UseVisualStyleBackColor = true;
			this.Btn_WriteOneData.Visible = false;
			this.Btn_WriteOneData.Click += new System.EventHandler(this.Btn_WriteOneData_Click);
			// 
			// Btn_ReadOneData
			// 
			this.Btn_ReadOneData.Enabled = false;
			this.Btn_ReadOneData.Location = new System.Drawing.Point(181, 6);
			this.Btn_ReadOneData.Name = "Btn_ReadOneData";
			this.Btn_ReadOneData.Size = new System.Drawing.Size(139, 30);
			this.Btn_ReadOneData.TabIndex = 28;
			this.Btn_ReadOneData.Text = "Read &One Data";
			this.Btn_ReadOneData.UseVisualStyleBackColor = true;
			this.Btn_ReadOneData.Visible = false;
			this.Btn_ReadOneData.Click += new System.EventHandler(this.Btn_ReadOneData_Click);
			// 
			// Btn_ReadFactoryInfo
			// 
			this.Btn_ReadFactoryInfo.Enabled = false;
			this.Btn_ReadFactoryInfo.Location = new System.Drawing.Point(180, 78);
			this.Btn_ReadFactoryInfo.Name = "Btn_ReadFactoryInfo";
			this.Btn_ReadFactoryInfo.Size = new System.Drawing.Size(139, 30);
			this.Btn_ReadFactoryInfo.TabIndex = 30;
			this.Btn_ReadFactoryInfo.Text = "Read &Factory Info";
			this.Btn_ReadFactoryInfo.UseVisualStyleBackColor = true;
			this.Btn_ReadFactoryInfo.Visible = false;
			this.Btn_ReadFactoryInfo.Click += new System.EventHandler(this.Btn_ReadFactoryInfo_Click);
			// 
			// Btn_WriteFactoryInfo
			// 
			this.Btn_WriteFactoryInfo.Enabled = false;
			this.Btn_WriteFactoryInfo.Location = new System.Drawing.Point(180, 114);
			this.Btn_WriteFactoryInfo.Name = "Btn_WriteFactoryInfo";
			this.Btn_WriteFactoryInfo.Size = new System.Drawing.Size(139, 30);
			this.Btn_WriteFactoryInfo.TabIndex = 31;
			this.Btn_WriteFactoryInfo.Text = "Write Factory &Info";
			this.Btn_WriteFactoryInfo.UseVisualStyleBackColor = true;
			this.Btn_WriteFactoryInfo.Visible = false;
			this.Btn_WriteFactoryInfo.Click += new System.EventHandler(this.Btn_WriteFactoryInfo_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(335, 63);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(29, 13);
			this.label4.TabIndex = 33;
			this.label4.Text = "HW:";
			this.label4.Visible = false;
			// 
			// Edit_HW
			// 
			this.Edit_HW.Enabled = false;
			this.Edit_HW.Location = new System.Drawing.Point(405, 60);
			this.Edit_HW.Name = "Edit_HW";
			this.Edit_HW.Size = new System.Drawing.Size(69, 20);
			this.Edit_HW.TabIndex = 32;
			this.Edit_HW.Text = "0";
			this.Edit_HW.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Edit_HW.Visible = false;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(335, 89);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(27, 13);
			this.label5.TabIndex = 35;
			this.label5.Text = "FW:";
			this.label5.Visible = false;
			// 
			// Edit_FW
			// 
			this.Edit_FW.Enabled = false;
			this.Edit_FW.Location = new System.Drawing.Point(405, 86);
			this.Edit_FW.Name = "Edit_FW";
			this.Edit_FW.Size = new System.Drawing.Size(69, 20);
			this.Edit_FW.TabIndex = 34;
			this.Edit_FW.Text = "0";
			this.Edit_FW.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Edit_FW.Visible = false;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(335, 115);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(30, 13);
			this.label6.TabIndex = 37;
			this.label6.Text = "S/N:";
			this.label6.Visible = false;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(335, 141);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(35, 13);
			this.label7.TabIndex = 39;
			this.label7.Text = "Tube:";
			this.label7.Visible = false;
			// 
			// Edit_Tube
			// 
			this.Edit_Tube.Enabled = false;
			this.Edit_Tube.Location = new System.Drawing.Point(405, 138);
			this.Edit_Tube.Name = "Edit_Tube";
			this.Edit_Tube.Size = new System.Drawing.Size(69, 20);
			this.Edit_Tube.TabIndex = 38;
			this.Edit_Tube.Text = "0";
			this.Edit_Tube.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Edit_Tube.Visible = false;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(335, 167);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(57, 13);
			this.label8.TabIndex = 41;
			this.label8.Text = "High ADC:";
			this.label8.Visible = false;
			// 
			// Edit_HighADC
			// 
			this.Edit_HighADC.Enabled = false;
			this.Edit_HighADC.Location = new System.Drawing.Point(405, 164);
			this.Edit_HighADC.Name = "Edit_HighADC";
			this.Edit_HighADC.Size = new System.Drawing.Size(69, 20);
			this.Edit_HighADC.TabIndex = 40;
			this.Edit_HighADC.Text = "0";
			this.Edit_HighADC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Edit_HighADC.Visible = false;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(335, 193);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(70, 13);
			this.label9.TabIndex = 43;
			this.label9.Text = "Median ADC:";
			this.label9.Visible = false;
			// 
			// Edit_MedianADC
			// 
			this.Edit_MedianADC.Enabled = false;
			this.Edit_MedianADC.Location = new System.Drawing.Point(405, 190);
			this.Edit_MedianADC.Name = "Edit_MedianADC";
			this.Edit_MedianADC.Size = new System.Drawing.Size(69, 20);
			this.Edit_MedianADC.TabIndex = 42;
			this.Edit_MedianADC.Text = "0";
			this.Edit_MedianADC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Edit_MedianADC.Visible = false;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(335, 219);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(55, 13);
			this.label10.TabIndex = 45;
			this.label10.Text = "Low ADC:";
			this.label10.Visible = false;
			// 
			// Edit_LowADC
			// 
			this.Edit_LowADC.Enabled = false;
			this.Edit_LowADC.Location = new System.Drawing.Point(405, 216);
			this.Edit_LowADC.Name = "Edit_LowADC";
			this.Edit_LowADC.Size = new System.Drawing.Size(69, 20);
			this.Edit_LowADC.TabIndex = 44;
			this.Edit_LowADC.Text = "0";
			this.Edit_LowADC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Edit_LowADC.Visible = false;
			// 
			// dataGridView_Calib
			// 
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.dataGridView_Calib.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridView_Calib.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView_Calib.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Concentration,
            this.Factory,
            this.User1,
            this.User2});
			this.dataGridView_Calib.Enabled = false;
			this.dataGridView_Calib.Location = new System.Drawing.Point(209, 345);
			this.dataGridView_Calib.Name = "dataGridView_Calib";
			this.dataGridView_Calib.Size = new System.Drawing.Size(224, 75);
			this.dataGridView_Calib.TabIndex = 46;
			this.dataGridView_Calib.Visible = false;
			// 
			// Concentration
			// 
			this.Concentration.HeaderText = "Concentration";
			this.Concentration.Name = "Concentration";
			this.Concentration.ReadOnly = true;
			this.Concentration.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.Concentration.Width = 80;
			// 
			// Factory
			// 
			this.Factory.HeaderText = "Factory";
			this.Factory.Name = "Factory";
			this.Factory.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.Factory.Width = 50;
			// 
			// User1
			// 
			this.User1.HeaderText = "User1";
			this.User1.Name = "User1";
			this.User1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.User1.Width = 50;
			// 
			// User2
			// 
			this.User2.HeaderText = "User2";
			this.User2.Name = "User2";
			this.User2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.User2.Width = 50;
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(335, 245);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(64, 13);
			this.label11.TabIndex = 47;
			this.label11.Text = "Data Count:";
			this.label11.Visible = false;
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(516, 458);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.dataGridView_Calib);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.Edit_LowADC);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.Edit_MedianADC);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.Edit_HighADC);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.Edit_Tube);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.Edit_SN);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.Edit_FW);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.Edit_HW);
			this.Controls.Add(this.Btn_WriteFactoryInfo);
			this.Controls.Add(this.Btn_ReadFactoryInfo);
			this.Controls.Add(this.Btn_ReadOneData);
			this.Controls.Add(this.Btn_WriteOneData);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.Edit_Data);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.Edit_DataCount);
			this.Controls.Add(this.USB_Control_btn);
			this.Controls.Add(this.Clear_Infolist_btn);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Edit_Addr);
			this.Controls.Add(this.Exit_btn);
			this.Controls.Add(this.Save_Data_btn);
			this.Controls.Add(this.Data_List_btn);
			this.Controls.Add(this.Set_Time_btn);
			this.Controls.Add(this.Clear_Eeprom_btn);
			this.Controls.Add(this.Read_Eeprom_btn);
			this.Controls.Add(this.Info_list);
			this.Controls.Add(this.Measure_Multi_btn);
			this.Controls.Add(this.Measure_One_btn);
			this.Controls.Add(this.Connect_btn);
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.Text = "Handheld Fluorometer";
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView_Calib)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void Form1_Load(object sender, EventArgs e)
		{
			// Load runs after the constructor, so this replaces the designer title with the user
			// title and a fixed version string.
			this.Text = "Handheld Fluorometer (User)" + " - v" + "3.0.0";
		}

		private void Clear_Infolist_btn_Click(object sender, System.EventArgs e)
		{
			Info_list.Items.Clear();
		}

		private void Data_List_btn_Click(object sender, System.EventArgs e)
		{
			DataListDialog frmDlg = new DataListDialog();
			Info_list.Items.Add("Show the data list!");
			// The dialog gets the whole buffer together with the valid count, so it can tell which
			// entries are in use.
			frmDlg.SetData(myData, dataCount);
			DialogResult result = frmDlg.ShowDialog();
			if ( result == DialogResult.OK )
			{
				// Only on OK are the edits written back into myData, and UpdateData's return value
				// becomes the new valid count. Any other result leaves dataCount unchanged.
				dataCount = frmDlg.UpdateData(myData);
				Info_list.Items.Add(string.Format("\t{0} data left in buffer!", dataCount));
				// Selecting the last entry scrolls the list so that the newest message is visible.
				Info_list.SetSelected(Info_list.Items.Count - 1, true);
			}
			// A form shown with ShowDialog is hidden, not disposed, when it closes, so it is
			// disposed here.
			frmDlg.Dispose();
		}

		private void Save_Data_btn_Click(object sender, System.EventArgs e)
		{
			uint i;
			uint numCountOfOneAssay;
			StreamWriter sw = null;
			string strData2 = null;
			string strData1 = null;
			string strData3 = null;
			
			Info_list.Items.Add("Save the data!");
			// CSV is listed first, so it is the default filter. RestoreDirectory puts the working
			// directory back after the dialog closes.
			saveFileDialog1.Filter = "Comma Seperated File(*.csv)|*.csv|All Files(*.*)|*.*";
			saveFileDialog1.RestoreDirectory = true;
			DialogResult result = saveFileDialog1.ShowDialog();
			string strLine;
			if ( result == DialogResult.OK )
			{
				// OpenFile creates or overwrites the chosen file, and it is reached only after the
				// user confirms with OK.
				sw = new StreamWriter(saveFileDialog1.OpenFile());
				if ( sw != null )
				{
					float fData;
					// The readings are split into AssayCount() equal assays, as Read All Data fills
					// them: for 240 in three, assay 2 starts at index 80 and assay 3 at index 160.
					if ( dataCount > 0 && AssayCount() == 3 )
					{
						sw.WriteLine("Index,Assay1,Assay2,Assay3");
						// Integer division drops any remainder: 242 readings give 80 rows for each
						// assay, and indexes 240 and 241 are not written.
						numCountOfOneAssay = dataCount/3;
						for (i = 0; i < numCountOfOneAssay; i++)
						{
							// Stops once the row index has passed every assay's own count. For
							// example, counts of 50, 80 and 30 write 80 rows, with Assay1 empty
							// from row 51 and Assay3 empty from row 31.
							if ( (m_numCount1 <= i) && (m_numCount2 <= i) && (m_numCount3 <= i) )
							{
								break;
							}
							// The tube setting fixes the decimal scaling of the stored integers.
							// Tube 1 divides by 10 with one decimal (123 becomes 12.3), tube 2 by
							// 100 (1.23), tube 3 by 1000 (0.123), and any other text writes the
							// raw value.
							if ( Edit_Tube.Text == "1" )
							{
								if ( m_numCount1 > i )
								{
									fData = (float)myData[i].Data / 10;
									strData1 = string.Format("{0}", fData.ToString("F1"));
								}
								else
								{
									strData1 = string.Format("{0}", "");
								}
								if ( m_numCount2 > i )
								{
									// Assay 2 and assay 3 values sit one and two assay lengths
									// further along in myData, so row i reads indexes i, i+n and
									// i+2n.
									fData = (float)myData[i + numCountOfOneAssay].Data / 10;
									strData2 = string.Format("{0}", fData.ToString("F1"));
								}
								else
								{
									strData2 = string.Format("{0}", "");
								}
								if ( m_numCount3 > i )
								{
									fData = (float)myData[i + numCountOfOneAssay*2].Data / 10;
									strData3 = string.Format("{0}", fData.ToString("F1"));
								}
								else
								{
									strData3 = string.Format("{0}", "");
								}
							}
							else if ( Edit_Tube.Text == "2" )
							{
								if ( m_numCount1 > i )
								{
									fData = (float)myData[i].Data / 100;
									strData1 = string.Format("{0}", fData.ToString("F2"));
								}
								else
								{
									strData1 = string.Format("{0}", "");
								}
								if ( m_numCount2 > i )
								{
									fData = (float)myData[i + numCountOfOneAssay].Data / 100;
									strData2 = string.Format("{0}", fData.ToString("F2"));
								}
								else
								{
									strData2 = string.Format("{0}", "");
								}
								if ( m_numCount3 > i )
								{
									fData = (float)myData[i + numCountOfOneAssay*2].Data / 100;
									strData3 = string.Format("{0}", fData.ToString("F2"));
								}
								else
								{
									strData3 = string.Format("{0}", "");
								}
							}
							else if ( Edit_Tube.Text == "3" )
							{
								if ( m_numCount1 > i )
								{
									fData = (float)myData[i].Data / 1000;
									strData1 = string.Format("{0}", fData.ToString("F3"));
								}
								else
								{
									strData1 = string.Format("{0}", "");
								}
								if ( m_numCount2 > i )
								{
									fData = (float)myData[i + numCountOfOneAssay].Data / 1000;
									strData2 = string.Format("{0}", fData.ToString("F3"));
								}
								else
								{
									strData2 = string.Format("{0}", "");
								}
								if ( m_numCount3 > i )
								{
									fData = (float)myData[i + numCountOfOneAssay*2].Data / 1000;
									strData3 = string.Format("{0}", fData.ToString("F3"));
								}
								else
								{
									strData3 = string.Format("{0}", "");
								}
							}
							else
							{
								if ( m_numCount1 > i )
								{
									strData1 = string.Format("{0}", myData[i].Data.ToString());
								}
								else
								{
									strData1 = string.Format("{0}", "");
								}
								if ( m_numCount2 > i )
								{
									strData2 = string.Format("{0}", myData[i + numCountOfOneAssay].Data.ToString());
								}
								else
								{
									strData2 = string.Format("{0}", "");
								}
								if ( m_numCount3 > i )
								{
									strData3 = string.Format("{0}", myData[i + numCountOfOneAssay*2].Data.ToString());
								}
								else
								{
									strData3 = string.Format("{0}", "");
								}
							}
							// The Index column is one-based.
							strLine = string.Format("{0},{1},{2},{3}", (i + 1).ToString(), strData1, strData2, strData3);
							sw.WriteLine(strLine);
						}
					}
					else if ( dataCount > 0 )
					{
						// When AssayCount() is not three, the buffer is split into two halves; an
						// odd dataCount leaves the last reading out.
						numCountOfOneAssay = dataCount/2;
						sw.WriteLine("Index,Assay1,Assay2");
						
						for (i = 0; i < numCountOfOneAssay; i++)
						{
							// Same early stop as in the three-assay table, but checking only the
							// first two counts.
							if ( (m_numCount1 <= i) && (m_numCount2 <= i) )
							{
								break;
							}
							// Same tube scaling as in the three-assay table.
							if ( Edit_Tube.Text == "1" )
							{
								if ( m_numCount1 > i )
								{
									fData = (float)myData[i].Data / 10;
									strData1 = string.Format("{0}", fData.ToString("F1"));
								}
								else
								{
									strData1 = string.Format("{0}", "");
								}
								if ( m_numCount2 > i )
								{
									fData = (float)myData[i + numCountOfOneAssay].Data / 10;
									strData2 = string.Format("{0}", fData.ToString("F1"));
								}
								else
								{
									strData2 = string.Format("{0}", "");
								}
							}
							else if ( Edit_Tube.Text == "2" )
							{
								if ( m_numCount1 > i )
								{
									fData = (float)myData[i].Data / 100;
									strData1 = string.Format("{0}", fData.ToString("F2"));
								}
								else
								{
									strData1 = string.Format("{0}", "");
								}
								if ( m_numCount2 > i )
								{
									fData = (float)myData[i + numCountOfOneAssay].Data / 100;
									strData2 = string.Format("{0}", fData.ToString("F2"));
								}
								else
								{
									strData2 = string.Format("{0}", "");
								}
							}
							else if ( Edit_Tube.Text == "3" )
							{
								if ( m_numCount1 > i )
								{
									fData = (float)myData[i].Data / 1000;
									strData1 = string.Format("{0}", fData.ToString("F3"));
								}
								else
								{
									strData1 = string.Format("{0}", "");
								}
								if ( m_numCount2 > i )
								{
									fData = (float)myData[i + numCountOfOneAssay].Data / 1000;
									strData2 = string.Format("{0}", fData.ToString("F3"));
								}
								else
								{
									strData2 = string.Format("{0}", "");
								}
							}
							else
							{
								if ( m_numCount1 > i )
								{
									strData1 = string.Format("{0}", myData[i].Data.ToString());
								}
								else
								{
									strData1 = string.Format("{0}", "");
								}
								if ( m_numCount2 > i )
								{
									strData2 = string.Format("{0}", myData[i + numCountOfOneAssay].Data.ToString());
								}
								else
								{
									strData2 = string.Format("{0}", "");
								}
							}
							strLine = string.Format("{0},{1},{2}", (i + 1).ToString(), strData1, strData2);
							sw.WriteLine(strLine);
						}
					}
					
					// Closing flushes the writer. With no readings, the file is left empty,
					// without even a header.
					sw.Close();
					if ( dataCount > 0 )
					{
						Info_list.Items.Add("\t" + dataCount.ToString() + " Data saved!");
					}
					else
					{
						Info_list.Items.Add("\tNo Data saved!");
					}
				}
				else
				{
					Info_list.Items.Add("\tFile cannot be opened!");
				}
			}
			// Info_list holds at least the "Save the data!" entry by now, so the last index is in
			// range even when the dialog was cancelled.
			Info_list.SetSelected(Info_list.Items.Count-1, true);
		}

		private void Exit_btn_Click(object sender, System.EventArgs e)
		{
			// Application.Exit closes every open form of the application and ends its message
			// loop.
			Application.Exit();
		}
	}

}
