#region using directives

using System;
using System.Data;
using System.Windows.Forms;

#endregion

namespace BrabeLor
{
    /// <summary>
    /// Shows the progress of a split: the file being written, the folder, the item count and a
    /// progress bar. Each member may be called from a worker thread and runs on the control's own.
    /// </summary>
    public class SplitStatus : UserControl
    {
        #region Variables Declaration

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ProgressBar progressBar_Split;
        private System.Windows.Forms.Label lblPstName;
        private System.Windows.Forms.Label lblFolderName;
        private System.Windows.Forms.Label lblItemCount;

        #endregion

        #region Constructor

        public SplitStatus()
        {
            InitializeComponent();
        }

        #endregion

        #region Function(s)

        /// <summary>
        /// Sets the progress bar; a value past 100 shows a full bar.
        /// </summary>
        /// <param name="percent">Percent done</param>
        public void UpdateProgressBarValue(int percent)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<int>(UpdateProgressBarValue), percent);
                return;
            }
            progressBar_Split.Visible = true;
            progressBar_Split.Value = Math.Min(percent, progressBar_Split.Maximum);
        }

        /// <summary>
        /// Shows the file being written and the folder being split.
        /// </summary>
        /// <param name="pstName">Output file name</param>
        /// <param name="folderCount">Number of folders done</param>
        /// <param name="folderName">Folder being split</param>
        public void UpdateLabelText(string pstName, long folderCount, string folderName)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string, long, string>(UpdateLabelText), pstName, folderCount, folderName);
                return;
            }
            lblPstName.Text = "PST File: " + pstName;
            lblFolderName.Text = "Folder (" + folderCount + "): " + folderName;
        }

        /// <summary>
        /// Shows how many items of the folder were copied into the file.
        /// </summary>
        /// <param name="itemCount">Items copied</param>
        /// <param name="folderName">Folder being split</param>
        /// <param name="pstName">Output file name</param>
        public void UpdateItemCntByDate(long itemCount, string folderName, string pstName)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<long, string, string>(UpdateItemCntByDate), itemCount, folderName, pstName);
                return;
            }
            lblItemCount.Text = "Items copied: " + itemCount + " from " + folderName;
        }

        /// <summary>
        /// Hides the progress bar and writes the comparison report.
        /// </summary>
        /// <param name="compareTable">Item counts per folder and file</param>
        /// <param name="csvPath">Report file path</param>
        public void HideProgressBar(DataTable compareTable, string csvPath)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<DataTable, string>(HideProgressBar), compareTable, csvPath);
                return;
            }
            progressBar_Split.Visible = false;
            new CSVReport().CreateCSVfile(compareTable, csvPath);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method initializes the control for user interface.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar_Split = new System.Windows.Forms.ProgressBar();
            this.lblPstName = new System.Windows.Forms.Label();
            this.lblFolderName = new System.Windows.Forms.Label();
            this.lblItemCount = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblPstName
            // 
            this.lblPstName.AutoEllipsis = true;
            this.lblPstName.Location = new System.Drawing.Point(0, 0);
            this.lblPstName.Name = "lblPstName";
            this.lblPstName.Size = new System.Drawing.Size(460, 18);
            this.lblPstName.TabIndex = 0;
            // 
            // lblFolderName
            // 
            this.lblFolderName.AutoEllipsis = true;
            this.lblFolderName.Location = new System.Drawing.Point(0, 20);
            this.lblFolderName.Name = "lblFolderName";
            this.lblFolderName.Size = new System.Drawing.Size(460, 18);
            this.lblFolderName.TabIndex = 1;
            // 
            // lblItemCount
            // 
            this.lblItemCount.AutoEllipsis = true;
            this.lblItemCount.Location = new System.Drawing.Point(0, 40);
            this.lblItemCount.Name = "lblItemCount";
            this.lblItemCount.Size = new System.Drawing.Size(460, 18);
            this.lblItemCount.TabIndex = 2;
            // 
            // progressBar_Split
            // 
            this.progressBar_Split.Location = new System.Drawing.Point(0, 62);
            this.progressBar_Split.Name = "progressBar_Split";
            this.progressBar_Split.Size = new System.Drawing.Size(460, 20);
            this.progressBar_Split.TabIndex = 3;
            this.progressBar_Split.Visible = false;
            // 
            // SplitStatus
            // 
            this.Controls.Add(this.lblPstName);
            this.Controls.Add(this.lblFolderName);
            this.Controls.Add(this.lblItemCount);
            this.Controls.Add(this.progressBar_Split);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SplitStatus";
            this.Size = new System.Drawing.Size(460, 84);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
