namespace NsfToPstConvertor
{
    partial class ConvertForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertForm));
            this.label1 = new System.Windows.Forms.Label();
            this.txtOutput = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnConvertNow = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.lblMess1 = new System.Windows.Forms.Label();
            this.grpMBox = new System.Windows.Forms.GroupBox();
            this.rdSingle = new System.Windows.Forms.RadioButton();
            this.rdMultiple = new System.Windows.Forms.RadioButton();
            this.lblSelectedOptions = new System.Windows.Forms.Label();
            this.lblTypeOfNSF = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdPST = new System.Windows.Forms.RadioButton();
            this.rdVCF = new System.Windows.Forms.RadioButton();
            this.rdMBox = new System.Windows.Forms.RadioButton();
            this.rdMSG = new System.Windows.Forms.RadioButton();
            this.rdEMLx = new System.Windows.Forms.RadioButton();
            this.rdEML = new System.Windows.Forms.RadioButton();
            this.saveFileDialog2 = new System.Windows.Forms.SaveFileDialog();
            this.lblMess = new System.Windows.Forms.TextBox();
            this.grpMBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(31, 247);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(116, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Select Output Location";
            // 
            // txtOutput
            // 
            this.txtOutput.BackColor = System.Drawing.Color.White;
            this.txtOutput.Location = new System.Drawing.Point(34, 267);
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.ReadOnly = true;
            this.txtOutput.Size = new System.Drawing.Size(483, 20);
            this.txtOutput.TabIndex = 12;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Image = ((System.Drawing.Image)(resources.GetObject("btnBrowse.Image")));
            this.btnBrowse.Location = new System.Drawing.Point(416, 293);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(101, 30);
            this.btnBrowse.TabIndex = 13;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBrowse.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnConvertNow
            // 
            this.btnConvertNow.Image = ((System.Drawing.Image)(resources.GetObject("btnConvertNow.Image")));
            this.btnConvertNow.Location = new System.Drawing.Point(229, 409);
            this.btnConvertNow.Name = "btnConvertNow";
            this.btnConvertNow.Size = new System.Drawing.Size(101, 30);
            this.btnConvertNow.TabIndex = 15;
            this.btnConvertNow.Text = "Convert Now";
            this.btnConvertNow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnConvertNow.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnConvertNow.UseVisualStyleBackColor = true;
            this.btnConvertNow.Click += new System.EventHandler(this.convertButton_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Personal Storage File (*.pst)|*.pst";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(30, 381);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(487, 13);
            this.progressBar1.TabIndex = 16;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "browse.png");
            this.imageList1.Images.SetKeyName(1, "1454350782_contact-new.png");
            this.imageList1.Images.SetKeyName(2, "1454350808_calendar-clock.png");
            this.imageList1.Images.SetKeyName(3, "1454350864_tasks.png");
            this.imageList1.Images.SetKeyName(4, "journal.png");
            this.imageList1.Images.SetKeyName(5, "notes.png");
            this.imageList1.Images.SetKeyName(6, "rss.png");
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "PST File Format (*.pst)|*.pst";
            // 
            // progressBar2
            // 
            this.progressBar2.Location = new System.Drawing.Point(30, 381);
            this.progressBar2.MarqueeAnimationSpeed = 1;
            this.progressBar2.Maximum = 1;
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(487, 13);
            this.progressBar2.Step = 1;
            this.progressBar2.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar2.TabIndex = 48;
            this.progressBar2.Visible = false;
            // 
            // lblMess1
            // 
            this.lblMess1.AutoSize = true;
            this.lblMess1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMess1.ForeColor = System.Drawing.Color.Red;
            this.lblMess1.Location = new System.Drawing.Point(38, 297);
            this.lblMess1.Name = "lblMess1";
            this.lblMess1.Size = new System.Drawing.Size(0, 16);
            this.lblMess1.TabIndex = 51;
            // 
            // grpMBox
            // 
            this.grpMBox.Controls.Add(this.rdSingle);
            this.grpMBox.Controls.Add(this.rdMultiple);
            this.grpMBox.Location = new System.Drawing.Point(249, 218);
            this.grpMBox.Name = "grpMBox";
            this.grpMBox.Size = new System.Drawing.Size(283, 36);
            this.grpMBox.TabIndex = 57;
            this.grpMBox.TabStop = false;
            this.grpMBox.Text = "MBox Type";
            this.grpMBox.Visible = false;
            // 
            // rdSingle
            // 
            this.rdSingle.AutoSize = true;
            this.rdSingle.Location = new System.Drawing.Point(70, 9);
            this.rdSingle.Name = "rdSingle";
            this.rdSingle.Size = new System.Drawing.Size(54, 17);
            this.rdSingle.TabIndex = 1;
            this.rdSingle.Text = "Single";
            this.rdSingle.UseVisualStyleBackColor = true;
            // 
            // rdMultiple
            // 
            this.rdMultiple.AutoSize = true;
            this.rdMultiple.Checked = true;
            this.rdMultiple.Location = new System.Drawing.Point(182, 9);
            this.rdMultiple.Name = "rdMultiple";
            this.rdMultiple.Size = new System.Drawing.Size(61, 17);
            this.rdMultiple.TabIndex = 0;
            this.rdMultiple.TabStop = true;
            this.rdMultiple.Text = "Multiple";
            this.rdMultiple.UseVisualStyleBackColor = true;
            // 
            // lblSelectedOptions
            // 
            this.lblSelectedOptions.AutoSize = true;
            this.lblSelectedOptions.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelectedOptions.ForeColor = System.Drawing.Color.Brown;
            this.lblSelectedOptions.Location = new System.Drawing.Point(46, 161);
            this.lblSelectedOptions.Name = "lblSelectedOptions";
            this.lblSelectedOptions.Size = new System.Drawing.Size(439, 30);
            this.lblSelectedOptions.TabIndex = 56;
            this.lblSelectedOptions.Text = "*** Selected Folders means it will include all the folders which are checked in the treeview\r\nshown at the leftside of the form while exporting EML/EMLx/MSG/V-Card/MBox files.";
            // 
            // lblTypeOfNSF
            // 
            this.lblTypeOfNSF.AutoSize = true;
            this.lblTypeOfNSF.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTypeOfNSF.ForeColor = System.Drawing.Color.Brown;
            this.lblTypeOfNSF.Location = new System.Drawing.Point(46, 119);
            this.lblTypeOfNSF.Name = "lblTypeOfNSF";
            this.lblTypeOfNSF.Size = new System.Drawing.Size(441, 30);
            this.lblTypeOfNSF.TabIndex = 55;
            this.lblTypeOfNSF.Text = "*** EML File Format means it will export all the messages of the PST File into EML File \r\nFormat.";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdPST);
            this.groupBox2.Controls.Add(this.rdVCF);
            this.groupBox2.Controls.Add(this.rdMBox);
            this.groupBox2.Controls.Add(this.rdMSG);
            this.groupBox2.Controls.Add(this.rdEMLx);
            this.groupBox2.Controls.Add(this.rdEML);
            this.groupBox2.Location = new System.Drawing.Point(31, 9);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(486, 93);
            this.groupBox2.TabIndex = 54;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Export Type";
            // 
            // rdPST
            // 
            this.rdPST.AutoSize = true;
            this.rdPST.Checked = true;
            this.rdPST.Location = new System.Drawing.Point(34, 36);
            this.rdPST.Name = "rdPST";
            this.rdPST.Size = new System.Drawing.Size(98, 17);
            this.rdPST.TabIndex = 8;
            this.rdPST.TabStop = true;
            this.rdPST.Text = "Convert to PST";
            this.rdPST.UseVisualStyleBackColor = true;
            this.rdPST.Click += new System.EventHandler(this.rdPST_Click);
            // 
            // rdVCF
            // 
            this.rdVCF.AutoSize = true;
            this.rdVCF.Location = new System.Drawing.Point(322, -67);
            this.rdVCF.Name = "rdVCF";
            this.rdVCF.Size = new System.Drawing.Size(124, 17);
            this.rdVCF.TabIndex = 7;
            this.rdVCF.Text = "Export v-cards (*.vcf)";
            this.rdVCF.UseVisualStyleBackColor = true;
            // 
            // rdMBox
            // 
            this.rdMBox.AutoSize = true;
            this.rdMBox.Location = new System.Drawing.Point(333, 52);
            this.rdMBox.Name = "rdMBox";
            this.rdMBox.Size = new System.Drawing.Size(147, 17);
            this.rdMBox.TabIndex = 5;
            this.rdMBox.Text = "MBox File Format (*.mbox)";
            this.rdMBox.UseVisualStyleBackColor = true;
            this.rdMBox.Click += new System.EventHandler(this.rdMBox_Click);
            // 
            // rdMSG
            // 
            this.rdMSG.AutoSize = true;
            this.rdMSG.Location = new System.Drawing.Point(333, 19);
            this.rdMSG.Name = "rdMSG";
            this.rdMSG.Size = new System.Drawing.Size(138, 17);
            this.rdMSG.TabIndex = 4;
            this.rdMSG.Text = "MSG File Format (*.msg)";
            this.rdMSG.UseVisualStyleBackColor = true;
            this.rdMSG.Click += new System.EventHandler(this.rdMSG_Click);
            // 
            // rdEMLx
            // 
            this.rdEMLx.AutoSize = true;
            this.rdEMLx.Location = new System.Drawing.Point(153, 52);
            this.rdEMLx.Name = "rdEMLx";
            this.rdEMLx.Size = new System.Drawing.Size(146, 17);
            this.rdEMLx.TabIndex = 3;
            this.rdEMLx.Text = "EMLx File  Format (*.emlx)";
            this.rdEMLx.UseVisualStyleBackColor = true;
            this.rdEMLx.Click += new System.EventHandler(this.rdEMLx_Click);
            // 
            // rdEML
            // 
            this.rdEML.AutoSize = true;
            this.rdEML.Location = new System.Drawing.Point(153, 19);
            this.rdEML.Name = "rdEML";
            this.rdEML.Size = new System.Drawing.Size(136, 17);
            this.rdEML.TabIndex = 2;
            this.rdEML.Text = "EML File  Format (*.eml)";
            this.rdEML.UseVisualStyleBackColor = true;
            this.rdEML.Click += new System.EventHandler(this.rdEML_Click);
            // 
            // saveFileDialog2
            // 
            this.saveFileDialog2.Filter = "MBOX File Format (*.mbox)|*.mbox";
            // 
            // lblMess
            // 
            this.lblMess.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.lblMess.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblMess.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMess.ForeColor = System.Drawing.Color.ForestGreen;
            this.lblMess.Location = new System.Drawing.Point(31, 335);
            this.lblMess.Multiline = true;
            this.lblMess.Name = "lblMess";
            this.lblMess.Size = new System.Drawing.Size(510, 33);
            this.lblMess.TabIndex = 58;
            this.lblMess.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ConvertForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.ClientSize = new System.Drawing.Size(560, 465);
            this.Controls.Add(this.lblMess);
            this.Controls.Add(this.grpMBox);
            this.Controls.Add(this.lblSelectedOptions);
            this.Controls.Add(this.lblTypeOfNSF);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.lblMess1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnConvertNow);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtOutput);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConvertForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Conversion Form - Full Version";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConvertForm_FormClosing);
            this.Load += new System.EventHandler(this.ConvertForm_Load);
            this.grpMBox.ResumeLayout(false);
            this.grpMBox.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtOutput;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnConvertNow;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.Label lblMess1;
        private System.Windows.Forms.GroupBox grpMBox;
        private System.Windows.Forms.RadioButton rdSingle;
        private System.Windows.Forms.RadioButton rdMultiple;
        private System.Windows.Forms.Label lblSelectedOptions;
        private System.Windows.Forms.Label lblTypeOfNSF;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdVCF;
        private System.Windows.Forms.RadioButton rdMBox;
        private System.Windows.Forms.RadioButton rdMSG;
        private System.Windows.Forms.RadioButton rdEMLx;
        private System.Windows.Forms.RadioButton rdEML;
        private System.Windows.Forms.RadioButton rdPST;
        private System.Windows.Forms.SaveFileDialog saveFileDialog2;
        private System.Windows.Forms.TextBox lblMess;
    }
}
