/*
 * Holds a private copy of data records, shows each as one list line, and lets the user delete
 * entries, clear them or save them to a text file. The caller calls SetData before showing the
 * dialog and, when it closes with OK, calls UpdateData to read back the edited records. List rows
 * and tempData entries share positions, and dCount counts the valid entries. Each delete removes
 * the list row and shifts tempData in step.
 */
using System.Windows.Forms;
using Microsoft.VisualC;
using System;
using System.IO;

namespace SimpleWinUSBDemo
{
    public struct MyDataType
    {
        public uint Index;
        public uint Year;
        public uint Month;
        public uint Day;
        public uint Hour;
        public uint Minute;
        public uint Second;
        public uint Data;
        public void SetData(uint ind, uint ye, uint mon, uint day, uint h, uint m, uint s, uint dat)
        {
            Index = ind;
            Year = ye;
            Month = mon;
            Day = day;
            Hour = h;
            Minute = m;
            Second = s;
            Data = dat;
        }
        /// <summary>
        /// Shows only Index and Data, each right-aligned in a ten-character field and separated by
        /// a tab. This same text is used for list rows and for saved lines.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0,10}\t{1,10}", Index, Data);
        }
    }
    public partial class DataListDialog : Form
    {
        public DataListDialog()
        {
            InitializeComponent();
            Delete_btn.Enabled = false;
            Delete_Item.Enabled = false;
            Clear_Item.Enabled = false;
        }
        
        /// <summary>
        /// Copies the first count records, so data must hold at least that many. With count zero, a
        /// placeholder row is shown and tempData is left as it was.
        /// </summary>
        public void SetData(MyDataType[] data, uint count)
        {
            dCount = count; // set count
            // if count == 0 then show "no data listed"
            if (dCount == 0)
            {
                dataList.Items.Add("no data listed");
                return;
            }
            // copy the data and assign to dataList
            tempData = new MyDataType[dCount];
            for (uint i = 0; i < dCount; i++)
            {
                tempData[i] = data[i];
                dataList.Items.Add(tempData[i].ToString());
            }
            Clear_Item.Enabled = true;                              // enable Clear Item
            // Selecting a row raises SelectedIndexChanged, which also enables Delete_btn.
            dataList.SetSelected(dataList.Items.Count - 1, true);   // select the last item
            Delete_Item.Enabled = true;                             // then enable Delete Item
        }

        /// <summary>
        /// Writes the dCount kept records back to the front of data, which must be at least that
        /// long, and returns the new count. Slots past that count are left unchanged.
        /// </summary>
        public uint UpdateData(MyDataType[] data)
        {
            for (uint i = 0; i < dCount; i++)
                data[i] = tempData[i];
            return dCount;
        }

        #region Event Handlers

        private void Save_btn_Click(object sender, EventArgs e)
        {
            uint i;
            StreamWriter sw = null;
        
            saveFileDialog1.Filter = "Text File(*.txt)|*.txt|All Files(*.*)|*.*";
            saveFileDialog1.RestoreDirectory = true;

            DialogResult dr = saveFileDialog1.ShowDialog();        // show the dialog
            if (dr == DialogResult.OK)
            {
                // Writes one ToString line for each of the dCount records and then closes the
                // writer.
                sw = new StreamWriter(saveFileDialog1.OpenFile());
                if (sw != null) 
                { 
                    for (i = 0; i < dCount; i++)
                        sw.WriteLine(tempData[i].ToString());
                    sw.Close();
                    MessageBox.Show(string.Format("{0} data saved!", dCount),
                        "Data Save", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                }
                else
                    MessageBox.Show("File canNOT opened!",
                        "Data Save Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
            }
        }

        private void dataList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (dataList.SelectedIndex < dataList.Items.Count)
                Delete_btn.Enabled = true;
            Delete_Item.Enabled = true;
        }

        private void Delete_btn_Click(object sender, EventArgs e)
        {
            uint i;
            if (dataList.SelectedIndex < 0) return;
            // The row is removed before tempData is shifted, so both stay aligned by index.
            uint inx = (uint)dataList.SelectedIndex;
            dataList.Items.RemoveAt((int)inx);
            // With no records, only the placeholder row is removed and the count stays at zero.
            if (dCount == 0) return;
            dCount--;
            if(dCount == 0) Clear_Item.Enabled = false;
            // Example: with dCount 4 and row 1 deleted, entries 2 and 3 move to 1 and 2 and dCount
            // becomes 3. Slot 3 keeps an old copy but lies past the count.
            for (i = inx; i < dCount; i++)
                tempData[i] = tempData[i+1];
            Delete_Item.Enabled = false;
            Delete_btn.Enabled = false;
            return;
        }

        private void Delete_Item_Click(object sender, EventArgs e)
        {
            uint i;
            if (dataList.SelectedIndex < 0) return;
            uint inx = (uint)dataList.SelectedIndex;
            // Unlike the button, the count is checked before removing, so the placeholder row is
            // kept.
            if (dCount == 0) return;
            dataList.Items.RemoveAt((int)inx);
            dCount--;
            if (dCount == 0) Clear_Item.Enabled = false;
            for (i = inx; i < dCount; i++)
                tempData[i] = tempData[i + 1];
            Delete_Item.Enabled = false;
            Delete_btn.Enabled = false;
            return;
        }

        private void Clear_Item_Click(object sender, EventArgs e)
        {
            // tempData is kept, but every loop stops at dCount, so its contents are ignored.
            dataList.Items.Clear();
            dCount = 0;
        }
        private void Update_btn_Click(object sender, EventArgs e)
        {
        }
        private void DataListDialog_Load(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
