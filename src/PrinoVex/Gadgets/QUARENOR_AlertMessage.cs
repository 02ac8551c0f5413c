/*
 * Modal alert dialog built in code, with a label for the text, an icon from a four-image list, and
 * either an OK button or Yes/No buttons on a panel docked at the bottom. A constructor chooses
 * which buttons show and, in the three-argument form, which icon. SetMessage fills the label and
 * can be called after construction. The Yes, No and OK buttons each carry a DialogResult, so
 * ShowDialog returns Yes, No or OK. The window's close button is disabled through CreateParams, so
 * the user has to pick a button.
 */
#region using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace PrinoVex.Gadgets
{
    /// <summary>
    /// This class creates Controls For Quarenor Message
    /// </summary> 
    public class QUARENOR_AlertMessage : Form
    {
        #region Variables Declaration

        #region Private Variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button btnOK;
        /// <summary>
        /// Internal so code in the same assembly can reach it; SetMessage writes its Text.
        /// </summary>
        internal System.Windows.Forms.Label Message;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;
        /// <summary>
        /// Image order matters: the three-argument constructor maps ERROR, INFORMATION, WARNING and
        /// QUESTION to indexes 0 to 3.
        /// </summary>
        private System.Windows.Forms.ImageList imageList_ErrorImage;
        private System.Windows.Forms.PictureBox pictureBox_ErrorImg;

        /// <summary>
        /// Win32 class style bit OR-ed into CreateParams.ClassStyle to disable the window's Close
        /// command and its title-bar close button.
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 0x200;

        #endregion

        #endregion

        #region Constructor

        #region Set Message

        /// <summary>
        /// Puts at most one line break into a long message: when it exceeds 80 characters, the last
        /// space within the first 79 becomes the break. For a 100-character message whose last such
        /// space is at index 70, line one holds characters 0 to 69 and line two holds the 29 after
        /// the space. With no space after index 0, the text stays on one line. message must not be
        /// null, since its Length is read.
        /// </summary>
        internal void SetMessage(string message)
        {
            string messageString = null ;
            
            messageString = message;
            if (message.Length > 80)
            {
                messageString = message.Substring(0, 79);
                int ilastIndex = messageString.LastIndexOf(' ');
                if (ilastIndex > 0)
                {
                    messageString = message.Substring(0, ilastIndex);
                    messageString = messageString + System.Environment.NewLine +
                                    message.Substring(ilastIndex + 1, message.Length - (ilastIndex + 1));
                }
                else
                {
                    messageString = message;
                }
            }
            this.Message.Text = messageString;
        }

        #endregion
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams myCp = base.CreateParams;
                myCp.ClassStyle = myCp.ClassStyle | CP_NOCLOSE_BUTTON;
                return myCp;
            }
        }
        /// <summary>
        /// This function calls the InitializeComponent(); then pass message and Choice for show the button
        /// </summary>
        public QUARENOR_AlertMessage(Choice type)
        {            
            components = null;
            InitializeComponent();

            // Choice.YESNO shows Yes and No; every other Choice falls to default and shows only
            // OK.
            switch (type)
            {
                case Choice.YESNO:
                    {
                        btnNo.Visible = true;
                        btnYes.Visible = true;
                        btnOK.Visible = false;
                    }
                    break;
                default:
                    {
                        btnOK.Visible = true;
                        btnNo.Visible = false;
                        btnYes.Visible = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// This function calls the InitializeComponent(); then pass message and Choice for show the button
        /// </summary>
        /// <param name="company">string</param>
        /// <param name="type">Choice</param>
        /// <param name="iconType">IconType</param>
        public QUARENOR_AlertMessage(string company, Choice type, IconType iconType)
        {
            components = null;
            InitializeComponent();
            
            // company must not be null, because ToUpper is called on it.
            switch (company.ToUpper())
            {
                case "QUARENOR":
                    break;                
            }

            switch (type)
            {
                case Choice.YESNO:
                    {
                       btnNo.Visible = true;
                       btnYes.Visible = true;
                       btnOK.Visible = false;
                    }
                    break;                
                default:
                    {
                      btnOK.Visible = true;
                      btnNo.Visible = false;
                      btnYes.Visible = false;
                    }
                    break;                
            }

            // IconType values other than these four leave the picture box without an image.
            switch (iconType)
            {
                case IconType.ERROR:
                    {
                        pictureBox_ErrorImg.Image = imageList_ErrorImage.Images[0];
                    }
                    break;
                case IconType.INFORMATION:
                    {
                        pictureBox_ErrorImg.Image = imageList_ErrorImage.Images[1];
                    }
                    break;
                case IconType.WARNING:
                    {
                        pictureBox_ErrorImg.Image = imageList_ErrorImage.Images[2];
                    }
                    break;
                case IconType.QUESTION:
                    {
                        pictureBox_ErrorImg.Image = imageList_ErrorImage.Images[3];
                    }
                    break;
            }

        }

        #endregion

        #region Events

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // InitializeComponent also gives btnOK DialogResult.OK, so a modal caller sees OK
            // after Close.
            this.Close();
        }

        private void btnNo_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and makes ShowDialog return this
            // value.
            this.DialogResult = System.Windows.Forms.DialogResult.No;
        }

        private void btnYes_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
        }

        private void QUARENOR_AlertMessage_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
        #endregion

        #region Function(s)

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the image list, so disposing it also releases the icon images.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QUARENOR_AlertMessage));
            this.btnOK = new System.Windows.Forms.Button();
            this.Message = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.imageList_ErrorImage = new System.Windows.Forms.ImageList(this.components);
            this.pictureBox_ErrorImg = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ErrorImg)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnOK.Location = new System.Drawing.Point(207, 9);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // Message
            // 
            this.Message.BackColor = System.Drawing.Color.Transparent;
            this.Message.Location = new System.Drawing.Point(50, 23);
            this.Message.Name = "Message";
            this.Message.Size = new System.Drawing.Size(461, 51);
            this.Message.TabIndex = 1;
            this.Message.Text = "label1";
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::PrinoVex.Gadgets.Properties.Resources.helpHead;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.btnYes);
            this.panel1.Controls.Add(this.btnNo);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 74);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(511, 39);
            this.panel1.TabIndex = 2;
            // 
            // btnYes
            // 
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnYes.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnYes.Location = new System.Drawing.Point(157, 9);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.TabIndex = 2;
            this.btnYes.Text = "Yes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Visible = false;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnNo
            // 
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNo.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnNo.Location = new System.Drawing.Point(238, 9);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.TabIndex = 1;
            this.btnNo.Text = "No";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Visible = false;
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // imageList_ErrorImage
            // 
            this.imageList_ErrorImage.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_ErrorImage.ImageStream")));
            this.imageList_ErrorImage.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_ErrorImage.Images.SetKeyName(0, "error.png");
            this.imageList_ErrorImage.Images.SetKeyName(1, "information.png");
            this.imageList_ErrorImage.Images.SetKeyName(2, "warning.png");
            this.imageList_ErrorImage.Images.SetKeyName(3, "question.svg.png");
            // 
            // pictureBox_ErrorImg
            // 
            this.pictureBox_ErrorImg.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_ErrorImg.Location = new System.Drawing.Point(12, 9);
            this.pictureBox_ErrorImg.Name = "pictureBox_ErrorImg";
            this.pictureBox_ErrorImg.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_ErrorImg.TabIndex = 3;
            this.pictureBox_ErrorImg.TabStop = false;
            // 
            // QUARENOR_AlertMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::PrinoVex.Gadgets.Properties.Resources.quarenor_formBack;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(511, 113);
            this.Controls.Add(this.pictureBox_ErrorImg);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Message);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QUARENOR_AlertMessage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AlertMessage";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QUARENOR_AlertMessage_FormClosing);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ErrorImg)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
