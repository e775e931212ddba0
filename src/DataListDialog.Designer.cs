using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualC;
using System.Drawing;

namespace SimpleWinUSBDemo
{
    partial class DataListDialog : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null) 
                    { 
                        components.Dispose(); 
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataList = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Delete_Item = new System.Windows.Forms.ToolStripMenuItem();
            this.Clear_Item = new System.Windows.Forms.ToolStripMenuItem();
            this.Delete_btn = new System.Windows.Forms.Button();
            this.Save_btn = new System.Windows.Forms.Button();
            this.Cancel_btn = new System.Windows.Forms.Button();
            this.Update_btn = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataList
            // 
            this.dataList.ContextMenuStrip = this.contextMenuStrip1;
            this.dataList.FormattingEnabled = true;
            this.dataList.ItemHeight = 12;
            this.dataList.Location = new System.Drawing.Point(34, 12);
            this.dataList.Name = "dataList";
            this.dataList.ScrollAlwaysVisible = true;
            this.dataList.Size = new System.Drawing.Size(362, 304);
            this.dataList.TabIndex = 0;
            this.dataList.SelectedIndexChanged += new System.EventHandler(this.dataList_SelectedIndexChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Delete_Item,
            this.Clear_Item});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(184, 48);
            // 
            // Delete_Item
            // 
            this.Delete_Item.Name = "Delete_Item";
            this.Delete_Item.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.Delete_Item.Size = new System.Drawing.Size(183, 22);
            this.Delete_Item.Text = "Delete Item";
            this.Delete_Item.Click += new System.EventHandler(this.Delete_Item_Click);
            // 
            // Clear_Item
            // 
            this.Clear_Item.Name = "Clear_Item";
            this.Clear_Item.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Back) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Shift));
            this.Clear_Item.Size = new System.Drawing.Size(183, 22);
            this.Clear_Item.Text = "Clear all";
            this.Clear_Item.Click += new System.EventHandler(this.Clear_Item_Click);
            // 
            // Delete_btn
            // 
            this.Delete_btn.Location = new System.Drawing.Point(162, 336);
            this.Delete_btn.Name = "Delete_btn";
            this.Delete_btn.Size = new System.Drawing.Size(79, 24);
            this.Delete_btn.TabIndex = 1;
            this.Delete_btn.Text = "&Delete Item";
            this.Delete_btn.UseVisualStyleBackColor = true;
            this.Delete_btn.Click += new System.EventHandler(this.Delete_btn_Click);
            // 
            // Save_btn
            // 
            this.Save_btn.Location = new System.Drawing.Point(247, 336);
            this.Save_btn.Name = "Save_btn";
            this.Save_btn.Size = new System.Drawing.Size(79, 24);
            this.Save_btn.TabIndex = 2;
            this.Save_btn.Text = "&Save Data";
            this.Save_btn.UseVisualStyleBackColor = true;
            this.Save_btn.Click += new System.EventHandler(this.Save_btn_Click);
            // 
            // Cancel_btn
            // 
            this.Cancel_btn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_btn.Location = new System.Drawing.Point(332, 336);
            this.Cancel_btn.Name = "Cancel_btn";
            this.Cancel_btn.Size = new System.Drawing.Size(79, 24);
            this.Cancel_btn.TabIndex = 3;
            this.Cancel_btn.Text = "&Cancel";
            this.Cancel_btn.UseVisualStyleBackColor = true;
            // 
            // Update_btn
            // 
            this.Update_btn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Update_btn.Location = new System.Drawing.Point(23, 336);
            this.Update_btn.Name = "Update_btn";
            this.Update_btn.Size = new System.Drawing.Size(133, 24);
            this.Update_btn.TabIndex = 4;
            this.Update_btn.Text = "&Update and Return";
            this.Update_btn.UseVisualStyleBackColor = true;
            this.Update_btn.Click += new System.EventHandler(this.Update_btn_Click);
            // 
            // DataListDialog
            // 
            this.AcceptButton = this.Update_btn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel_btn;
            this.ClientSize = new System.Drawing.Size(423, 381);
            this.Controls.Add(this.Update_btn);
            this.Controls.Add(this.Cancel_btn);
            this.Controls.Add(this.Save_btn);
            this.Controls.Add(this.Delete_btn);
            this.Controls.Add(this.dataList);
            this.MaximizeBox = false;
            this.Name = "DataListDialog";
            this.Text = "Current Data List";
            this.Load += new System.EventHandler(this.DataListDialog_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox dataList            = default;
        private System.Windows.Forms.Button  Delete_btn          = default;
        private System.Windows.Forms.Button  Save_btn            = default;
        private System.Windows.Forms.Button  Cancel_btn          = default;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1 = default;
        private System.Windows.Forms.ContextMenuStrip    contextMenuStrip1 = default;
        private System.Windows.Forms.ToolStripMenuItem    Delete_Item       = default;
        private System.Windows.Forms.ToolStripMenuItem    Clear_Item        = default;
        private uint dCount                                         = default;
        private MyDataType[] tempData                               = default;
        private System.Windows.Forms.Button Update_btn = default;
    }
}
