/*
 * Collects a source PST path, a destination folder, an output format and one of four split
 * options. On Split it opens the source store through a Redemption RDOSession and hands it, with
 * the shared SplitStatus control, to the matching Split class. Before the split starts, the
 * handler stores the destination path and a summary of the chosen option in static fields of
 * Message, then disables the buttons. The buttons come back through the split object's
 * EnableHelpDelegate, which calls enableHelp, or through the catch block when starting fails.
 * Radio changes run showSplitOption, which swaps the option text and shows only the input that
 * applies.
 */
#region using directives

using System;
using System.IO;
using System.Windows.Forms;
using PrinoVex.Gadgets;
using Redemption;

#endregion

namespace BrabeLor
{
    /// <summary>
    /// The main window: source file, destination folder, output format and split option, the
    /// split status, and the Split and Close buttons.
    /// </summary>
    public class frmMainForm : Form
    {
        #region Variables Declaration

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.TextBox txtSource;
        private System.Windows.Forms.Button btnBrowseSource;
        private System.Windows.Forms.Label lblDestination;
        private System.Windows.Forms.TextBox txtDestination;
        private System.Windows.Forms.Button btnBrowseDestination;
        private System.Windows.Forms.GroupBox grpFormat;
        private System.Windows.Forms.RadioButton rbOldFormat;
        private System.Windows.Forms.RadioButton rbNewFormat;
        private System.Windows.Forms.GroupBox grpSplitOption;
        private System.Windows.Forms.RadioButton rbByDate;
        private System.Windows.Forms.RadioButton rbBySize;
        private System.Windows.Forms.RadioButton rbByYear;
        private System.Windows.Forms.RadioButton rbByFolder;
        private System.Windows.Forms.Label lblOptionMessage;
        private System.Windows.Forms.Label lblOptionInput;
        private System.Windows.Forms.DateTimePicker dtpDate;
        /// <summary>
        /// Size limit in MB, read by both the size split and the folder split; InitializeComponent
        /// bounds it to 5 through 10240 and starts it at 5.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudSize;
        private System.Windows.Forms.Label lblMB;
        private System.Windows.Forms.ComboBox cmbFromYear;
        private System.Windows.Forms.Label lblToYear;
        private System.Windows.Forms.ComboBox cmbToYear;
        /// <summary>
        /// Progress display passed to the constructor of whichever Split class runs.
        /// </summary>
        private BrabeLor.SplitStatus splitStatus;
        private System.Windows.Forms.Button btnSplit;
        private System.Windows.Forms.Button btnClose;

        #endregion

        #region Constructor

        public frmMainForm()
        {
            InitializeComponent();
            this.Text = Message.ProductName + " " + Message.ProductVersion;
            // The picker starts at midnight today, so a chosen day splits at its start.
            dtpDate.Value = DateTime.Today;
            // Fills both boxes with the same list, every year from 1990 through the current year;
            // the DropDownList style keeps the user to these entries.
            for (int iYear = 1990; iYear <= DateTime.Today.Year; iYear++)
            {
                cmbFromYear.Items.Add(iYear.ToString());
                cmbToYear.Items.Add(iYear.ToString());
            }
            // rbByDate is checked in InitializeComponent before its CheckedChanged handler is
            // attached, so without this call the option labels would start blank.
            showSplitOption();
        }

        #endregion

        #region Events

        private void btnBrowseSource_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = Message.OpenFileFilter;
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtSource.Text = openFileDialog.FileName;
                }
            }
        }

        private void btnBrowseDestination_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtDestination.Text = folderBrowserDialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Wired to all four split radios. A switch raises CheckedChanged on both the button losing
        /// the check and the one gaining it, so this may run twice; each run reads the current
        /// state, so the result is the same.
        /// </summary>
        private void rbSplitOption_CheckedChanged(object sender, EventArgs e)
        {
            showSplitOption();
        }

        private void btnSplit_Click(object sender, EventArgs e)
        {
            try
            {
                // The source must name an existing file. The destination below is checked only for
                // text, because CreateDirectory makes the folder when it is missing.
                if (txtSource.Text.Trim() == string.Empty || !File.Exists(txtSource.Text))
                {
                    Util.ShowAlert(Message.CompanyName, Message.ProductName, Message.SourceFileSelect, Choice.OK, IconType.WARNING);
                    return;
                }
                if (txtDestination.Text.Trim() == string.Empty)
                {
                    Util.ShowAlert(Message.CompanyName, Message.ProductName, Message.DestFileSelect, Choice.OK, IconType.WARNING);
                    return;
                }
                // The demo notice only informs; the split still runs after the user dismisses it.
                if (!Util.IsFullVersion())
                {
                    Util.ShowAlert(Message.CompanyName, Message.ProductName, Message.DemoMsg, Choice.OK, IconType.INFORMATION);
                }

                RDOSession objRDOSession = new RDOSession();
                RDOPstStore objSourceStore = objRDOSession.LogonPstStore(txtSource.Text);
                // The Split classes join file names to this path directly, so it ends with "\".
                Message.destinationPath = txtDestination.Text + "\\" + Message.DestinationFolderName + "\\";
                Directory.CreateDirectory(Message.destinationPath);
                // A checked new-format radio means Unicode output, which is the default.
                bool bIsUnicode = rbNewFormat.Checked;
                // Converts MB to KB: the default 5 gives 5120 and the maximum 10240 gives
                // 10485760.
                long lSizeKB = (long)nudSize.Value * 1024;
                // Disabled before dispatch so a second split cannot start; enableHelp or the catch
                // block below turns them back on.
                enableButtons(false);

                if (rbByDate.Checked)
                {
                    // Records the option's name, label and shown value in Message before the split
                    // object is created.
                    setSelectedSplit(Message.SelectSubDate, Message.SelectDate, dtpDate.Value.ToShortDateString());
                    SplitByDate objSplitByDate = new SplitByDate(splitStatus);
                    objSplitByDate.EnableHelpDelegate += enableHelp;
                    objSplitByDate.SplitOld(dtpDate.Value, objSourceStore, Message.destinationPath, bIsUnicode, objRDOSession);
                }
                else if (rbBySize.Checked)
                {
                    setSelectedSplit(Message.SelectSubSize, Message.SelectSize, nudSize.Value + " MB");
                    SplitBySize objSplitBySize = new SplitBySize(splitStatus);
                    objSplitBySize.EnableHelpDelegate += enableHelp;
                    objSplitBySize.splitBySize(Message.destinationPath, lSizeKB, bIsUnicode, objSourceStore, objRDOSession);
                }
                else if (rbByYear.Checked)
                {
                    setSelectedSplit(Message.SelectSubYear, Message.SelectYear, cmbFromYear.Text + " - " + cmbToYear.Text);
                    SplitByYear objSplitByYear = new SplitByYear(splitStatus);
                    objSplitByYear.EnableHelpDelegate += enableHelp;
                    // The to year is passed before the from year, unlike the order of the text
                    // recorded above.
                    objSplitByYear.SplitYear(Message.destinationPath, bIsUnicode, cmbToYear.Text, cmbFromYear.Text, objSourceStore, objRDOSession);
                }
                else
                {
                    // Returns at once; the split goes on in a worker thread that raises
                    // EnableHelpDelegate when it ends.
                    setSelectedSplit(Message.SelectSubFolder, Message.SelectFolder, nudSize.Value + " MB");
                    SplitByFolder objSplitByFolder = new SplitByFolder(splitStatus);
                    objSplitByFolder.EnableHelpDelegate += enableHelp;
                    objSplitByFolder.splitByFolder(Message.destinationPath, lSizeKB, bIsUnicode, objSourceStore, objRDOSession);
                }
            }
            catch (Exception ex)
            {
                // The log line holds a timestamp, the form and method, the stack trace, and then
                // the message on a new line. The buttons are re-enabled afterwards so the user can
                // try again.
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  frmMainForm    ->  btnSplit_Click    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                enableButtons(true);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs for the Close button and for any other close of the window, so each route asks the
        /// same question.
        /// </summary>
        private void frmMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // No keeps the window open.
            if (Util.ShowAlert(Message.CompanyName, Message.ProductName, Message.CloseMessage, Choice.YESNO, IconType.QUESTION) != DialogResult.Yes)
            {
                e.Cancel = true;
            }
        }

        #endregion

        #region Function(s)

        /// <summary>
        /// Enables the buttons again when a split ends; a folder split ends on a worker thread.
        /// </summary>
        private void enableHelp()
        {
            // BeginInvoke queues the call on the UI thread without making the calling thread wait
            // for it.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(enableHelp));
                return;
            }
            enableButtons(true);
        }

        private void enableButtons(bool f_bEnabled)
        {
            btnSplit.Enabled = f_bEnabled;
            btnClose.Enabled = f_bEnabled;
            btnBrowseSource.Enabled = f_bEnabled;
            btnBrowseDestination.Enabled = f_bEnabled;
        }

        /// <summary>
        /// Writes static fields of Message; they keep the last split's values until the next Split
        /// click overwrites them.
        /// </summary>
        private void setSelectedSplit(string f_selectedSplit, string f_optionLabel, string f_optionText)
        {
            Message.selectedSplit = f_selectedSplit;
            Message.subSplitOptionLabel = f_optionLabel;
            Message.subSplitOptionText = f_optionText;
        }

        /// <summary>
        /// Shows the message and the input of the split option chosen.
        /// </summary>
        private void showSplitOption()
        {
            if (rbByDate.Checked)
            {
                lblOptionMessage.Text = Message.DateMessage;
                lblOptionInput.Text = Message.SelectDate;
            }
            else if (rbBySize.Checked)
            {
                lblOptionMessage.Text = Message.SizeMessage;
                lblOptionInput.Text = Message.SelectSize;
            }
            else if (rbByYear.Checked)
            {
                lblOptionMessage.Text = Message.YearMessage;
                lblOptionInput.Text = Message.SelectYear;
            }
            else
            {
                lblOptionMessage.Text = Message.FolderMessage;
                lblOptionInput.Text = Message.SelectFolder;
            }
            // dtpDate, nudSize and cmbFromYear share one spot in the group box, so exactly one
            // input set is visible at a time; nudSize serves both the size split and the folder
            // split.
            dtpDate.Visible = rbByDate.Checked;
            nudSize.Visible = rbBySize.Checked || rbByFolder.Checked;
            lblMB.Visible = nudSize.Visible;
            cmbFromYear.Visible = rbByYear.Checked;
            lblToYear.Visible = rbByYear.Checked;
            cmbToYear.Visible = rbByYear.Checked;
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
        /// This method initializes the Form for user interface.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSource = new System.Windows.Forms.Label();
            this.txtSource = new System.Windows.Forms.TextBox();
            this.btnBrowseSource = new System.Windows.Forms.Button();
            this.lblDestination = new System.Windows.Forms.Label();
            this.txtDestination = new System.Windows.Forms.TextBox();
            this.btnBrowseDestination = new System.Windows.Forms.Button();
            this.grpFormat = new System.Windows.Forms.GroupBox();
            this.rbOldFormat = new System.Windows.Forms.RadioButton();
            this.rbNewFormat = new System.Windows.Forms.RadioButton();
            this.grpSplitOption = new System.Windows.Forms.GroupBox();
            this.rbByDate = new System.Windows.Forms.RadioButton();
            this.rbBySize = new System.Windows.Forms.RadioButton();
            this.rbByYear = new System.Windows.Forms.RadioButton();
            this.rbByFolder = new System.Windows.Forms.RadioButton();
            this.lblOptionMessage = new System.Windows.Forms.Label();
            this.lblOptionInput = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.nudSize = new System.Windows.Forms.NumericUpDown();
            this.lblMB = new System.Windows.Forms.Label();
            this.cmbFromYear = new System.Windows.Forms.ComboBox();
            this.lblToYear = new System.Windows.Forms.Label();
            this.cmbToYear = new System.Windows.Forms.ComboBox();
            this.splitStatus = new BrabeLor.SplitStatus();
            this.btnSplit = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpFormat.SuspendLayout();
            this.grpSplitOption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSource
            // 
            this.lblSource.Location = new System.Drawing.Point(12, 12);
            this.lblSource.Name = "lblSource";
            this.lblSource.Size = new System.Drawing.Size(380, 16);
            this.lblSource.Text = "Source PST File:";
            // 
            // txtSource
            // 
            this.txtSource.Location = new System.Drawing.Point(12, 30);
            this.txtSource.Name = "txtSource";
            this.txtSource.Size = new System.Drawing.Size(380, 21);
            this.txtSource.TabIndex = 0;
            // 
            // btnBrowseSource
            // 
            this.btnBrowseSource.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowseSource.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnBrowseSource.Location = new System.Drawing.Point(400, 29);
            this.btnBrowseSource.Name = "btnBrowseSource";
            this.btnBrowseSource.Size = new System.Drawing.Size(85, 23);
            this.btnBrowseSource.TabIndex = 1;
            this.btnBrowseSource.Text = "Browse";
            this.btnBrowseSource.UseVisualStyleBackColor = true;
            this.btnBrowseSource.Click += new System.EventHandler(this.btnBrowseSource_Click);
            // 
            // lblDestination
            // 
            this.lblDestination.Location = new System.Drawing.Point(12, 60);
            this.lblDestination.Name = "lblDestination";
            this.lblDestination.Size = new System.Drawing.Size(380, 16);
            this.lblDestination.Text = "Destination Folder:";
            // 
            // txtDestination
            // 
            this.txtDestination.Location = new System.Drawing.Point(12, 78);
            this.txtDestination.Name = "txtDestination";
            this.txtDestination.Size = new System.Drawing.Size(380, 21);
            this.txtDestination.TabIndex = 2;
            // 
            // btnBrowseDestination
            // 
            this.btnBrowseDestination.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowseDestination.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnBrowseDestination.Location = new System.Drawing.Point(400, 77);
            this.btnBrowseDestination.Name = "btnBrowseDestination";
            this.btnBrowseDestination.Size = new System.Drawing.Size(85, 23);
            this.btnBrowseDestination.TabIndex = 3;
            this.btnBrowseDestination.Text = "Browse";
            this.btnBrowseDestination.UseVisualStyleBackColor = true;
            this.btnBrowseDestination.Click += new System.EventHandler(this.btnBrowseDestination_Click);
            // 
            // grpFormat
            // 
            this.grpFormat.Controls.Add(this.rbOldFormat);
            this.grpFormat.Controls.Add(this.rbNewFormat);
            this.grpFormat.Location = new System.Drawing.Point(12, 110);
            this.grpFormat.Name = "grpFormat";
            this.grpFormat.Size = new System.Drawing.Size(473, 50);
            this.grpFormat.TabIndex = 4;
            this.grpFormat.TabStop = false;
            this.grpFormat.Text = "Output Format";
            // 
            // rbOldFormat
            // 
            this.rbOldFormat.Location = new System.Drawing.Point(10, 20);
            this.rbOldFormat.Name = "rbOldFormat";
            this.rbOldFormat.Size = new System.Drawing.Size(220, 20);
            this.rbOldFormat.TabIndex = 0;
            this.rbOldFormat.Text = Message.OldOutlookFormat;
            // 
            // rbNewFormat
            // 
            this.rbNewFormat.Checked = true;
            this.rbNewFormat.Location = new System.Drawing.Point(240, 20);
            this.rbNewFormat.Name = "rbNewFormat";
            this.rbNewFormat.Size = new System.Drawing.Size(225, 20);
            this.rbNewFormat.TabIndex = 1;
            this.rbNewFormat.TabStop = true;
            this.rbNewFormat.Text = Message.NewOutlookFormat;
            // 
            // grpSplitOption
            // 
            this.grpSplitOption.Controls.Add(this.rbByDate);
            this.grpSplitOption.Controls.Add(this.rbBySize);
            this.grpSplitOption.Controls.Add(this.rbByYear);
            this.grpSplitOption.Controls.Add(this.rbByFolder);
            this.grpSplitOption.Controls.Add(this.lblOptionMessage);
            this.grpSplitOption.Controls.Add(this.lblOptionInput);
            this.grpSplitOption.Controls.Add(this.dtpDate);
            this.grpSplitOption.Controls.Add(this.nudSize);
            this.grpSplitOption.Controls.Add(this.lblMB);
            this.grpSplitOption.Controls.Add(this.cmbFromYear);
            this.grpSplitOption.Controls.Add(this.lblToYear);
            this.grpSplitOption.Controls.Add(this.cmbToYear);
            this.grpSplitOption.Location = new System.Drawing.Point(12, 168);
            this.grpSplitOption.Name = "grpSplitOption";
            this.grpSplitOption.Size = new System.Drawing.Size(473, 140);
            this.grpSplitOption.TabIndex = 5;
            this.grpSplitOption.TabStop = false;
            this.grpSplitOption.Text = "Split Option";
            // 
            // rbByDate
            // 
            this.rbByDate.Checked = true;
            this.rbByDate.Location = new System.Drawing.Point(10, 20);
            this.rbByDate.Name = "rbByDate";
            this.rbByDate.Size = new System.Drawing.Size(105, 20);
            this.rbByDate.TabIndex = 0;
            this.rbByDate.TabStop = true;
            this.rbByDate.Text = Message.SelectSubDate;
            this.rbByDate.CheckedChanged += new System.EventHandler(this.rbSplitOption_CheckedChanged);
            // 
            // rbBySize
            // 
            this.rbBySize.Location = new System.Drawing.Point(125, 20);
            this.rbBySize.Name = "rbBySize";
            this.rbBySize.Size = new System.Drawing.Size(105, 20);
            this.rbBySize.TabIndex = 1;
            this.rbBySize.Text = Message.SelectSubSize;
            this.rbBySize.CheckedChanged += new System.EventHandler(this.rbSplitOption_CheckedChanged);
            // 
            // rbByYear
            // 
            this.rbByYear.Location = new System.Drawing.Point(240, 20);
            this.rbByYear.Name = "rbByYear";
            this.rbByYear.Size = new System.Drawing.Size(105, 20);
            this.rbByYear.TabIndex = 2;
            this.rbByYear.Text = Message.SelectSubYear;
            this.rbByYear.CheckedChanged += new System.EventHandler(this.rbSplitOption_CheckedChanged);
            // 
            // rbByFolder
            // 
            this.rbByFolder.Location = new System.Drawing.Point(355, 20);
            this.rbByFolder.Name = "rbByFolder";
            this.rbByFolder.Size = new System.Drawing.Size(110, 20);
            this.rbByFolder.TabIndex = 3;
            this.rbByFolder.Text = Message.SelectSubFolder;
            this.rbByFolder.CheckedChanged += new System.EventHandler(this.rbSplitOption_CheckedChanged);
            // 
            // lblOptionMessage
            // 
            this.lblOptionMessage.Location = new System.Drawing.Point(10, 48);
            this.lblOptionMessage.Name = "lblOptionMessage";
            this.lblOptionMessage.Size = new System.Drawing.Size(455, 32);
            // 
            // lblOptionInput
            // 
            this.lblOptionInput.Location = new System.Drawing.Point(10, 88);
            this.lblOptionInput.Name = "lblOptionInput";
            this.lblOptionInput.Size = new System.Drawing.Size(100, 16);
            // 
            // dtpDate
            // 
            this.dtpDate.Location = new System.Drawing.Point(10, 106);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(220, 21);
            this.dtpDate.TabIndex = 4;
            // 
            // nudSize
            // 
            this.nudSize.Location = new System.Drawing.Point(10, 106);
            this.nudSize.Maximum = new decimal(new int[] { 10240, 0, 0, 0 });
            this.nudSize.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudSize.Name = "nudSize";
            this.nudSize.Size = new System.Drawing.Size(80, 21);
            this.nudSize.TabIndex = 5;
            this.nudSize.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // lblMB
            // 
            this.lblMB.Location = new System.Drawing.Point(95, 108);
            this.lblMB.Name = "lblMB";
            this.lblMB.Size = new System.Drawing.Size(30, 16);
            this.lblMB.Text = "MB";
            // 
            // cmbFromYear
            // 
            this.cmbFromYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFromYear.Location = new System.Drawing.Point(10, 106);
            this.cmbFromYear.Name = "cmbFromYear";
            this.cmbFromYear.Size = new System.Drawing.Size(90, 21);
            this.cmbFromYear.TabIndex = 6;
            // 
            // lblToYear
            // 
            this.lblToYear.Location = new System.Drawing.Point(110, 108);
            this.lblToYear.Name = "lblToYear";
            this.lblToYear.Size = new System.Drawing.Size(25, 16);
            this.lblToYear.Text = "to";
            // 
            // cmbToYear
            // 
            this.cmbToYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbToYear.Location = new System.Drawing.Point(140, 106);
            this.cmbToYear.Name = "cmbToYear";
            this.cmbToYear.Size = new System.Drawing.Size(90, 21);
            this.cmbToYear.TabIndex = 7;
            // 
            // splitStatus
            // 
            this.splitStatus.Location = new System.Drawing.Point(12, 318);
            this.splitStatus.Name = "splitStatus";
            this.splitStatus.Size = new System.Drawing.Size(473, 84);
            this.splitStatus.TabIndex = 6;
            // 
            // btnSplit
            // 
            this.btnSplit.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSplit.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnSplit.Location = new System.Drawing.Point(319, 412);
            this.btnSplit.Name = "btnSplit";
            this.btnSplit.Size = new System.Drawing.Size(80, 23);
            this.btnSplit.TabIndex = 7;
            this.btnSplit.Text = "Split";
            this.btnSplit.UseVisualStyleBackColor = true;
            this.btnSplit.Click += new System.EventHandler(this.btnSplit_Click);
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnClose.Location = new System.Drawing.Point(405, 412);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 23);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(497, 447);
            this.Controls.Add(this.lblSource);
            this.Controls.Add(this.txtSource);
            this.Controls.Add(this.btnBrowseSource);
            this.Controls.Add(this.lblDestination);
            this.Controls.Add(this.txtDestination);
            this.Controls.Add(this.btnBrowseDestination);
            this.Controls.Add(this.grpFormat);
            this.Controls.Add(this.grpSplitOption);
            this.Controls.Add(this.splitStatus);
            this.Controls.Add(this.btnSplit);
            this.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMainForm_FormClosing);
            this.grpFormat.ResumeLayout(false);
            this.grpSplitOption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
