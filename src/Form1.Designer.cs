namespace ELTADOR.BPS.TranslationImportExport
{
    partial class Form1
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.connectionLabel = new System.Windows.Forms.Label();
            this.connectionComboBox = new System.Windows.Forms.ComboBox();
            this.languageLabel = new System.Windows.Forms.Label();
            this.languageComboBox = new System.Windows.Forms.ComboBox();
            this.processLabel = new System.Windows.Forms.Label();
            this.processComboBox = new System.Windows.Forms.ComboBox();
            this.exportProcessButton = new System.Windows.Forms.Button();
            this.applicationLabel = new System.Windows.Forms.Label();
            this.applicationComboBox = new System.Windows.Forms.ComboBox();
            this.exportApplicationButton = new System.Windows.Forms.Button();
            this.unicodeCheckBox = new System.Windows.Forms.CheckBox();
            this.importButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // connectionLabel
            // 
            this.connectionLabel.AutoSize = true;
            this.connectionLabel.Location = new System.Drawing.Point(12, 15);
            this.connectionLabel.Name = "connectionLabel";
            this.connectionLabel.Text = "Połączenie:";
            // 
            // connectionComboBox
            // 
            this.connectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.connectionComboBox.Location = new System.Drawing.Point(100, 12);
            this.connectionComboBox.Name = "connectionComboBox";
            this.connectionComboBox.Size = new System.Drawing.Size(300, 21);
            this.connectionComboBox.SelectedIndexChanged += new System.EventHandler(this.connectionComboBox_SelectedIndexChanged);
            // 
            // languageLabel
            // 
            this.languageLabel.AutoSize = true;
            this.languageLabel.Location = new System.Drawing.Point(12, 48);
            this.languageLabel.Name = "languageLabel";
            this.languageLabel.Text = "Język:";
            // 
            // languageComboBox
            // 
            this.languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.languageComboBox.Location = new System.Drawing.Point(100, 45);
            this.languageComboBox.Name = "languageComboBox";
            this.languageComboBox.Size = new System.Drawing.Size(300, 21);
            // 
            // processLabel
            // 
            this.processLabel.AutoSize = true;
            this.processLabel.Location = new System.Drawing.Point(12, 81);
            this.processLabel.Name = "processLabel";
            this.processLabel.Text = "Proces:";
            // 
            // processComboBox
            // 
            this.processComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.processComboBox.Location = new System.Drawing.Point(100, 78);
            this.processComboBox.Name = "processComboBox";
            this.processComboBox.Size = new System.Drawing.Size(300, 21);
            // 
            // exportProcessButton
            // 
            this.exportProcessButton.Location = new System.Drawing.Point(410, 76);
            this.exportProcessButton.Name = "exportProcessButton";
            this.exportProcessButton.Size = new System.Drawing.Size(160, 25);
            this.exportProcessButton.Text = "Eksportuj proces";
            this.exportProcessButton.Click += new System.EventHandler(this.exportProcessButton_Click);
            // 
            // applicationLabel
            // 
            this.applicationLabel.AutoSize = true;
            this.applicationLabel.Location = new System.Drawing.Point(12, 114);
            this.applicationLabel.Name = "applicationLabel";
            this.applicationLabel.Text = "Aplikacja:";
            // 
            // applicationComboBox
            // 
            this.applicationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.applicationComboBox.Location = new System.Drawing.Point(100, 111);
            this.applicationComboBox.Name = "applicationComboBox";
            this.applicationComboBox.Size = new System.Drawing.Size(300, 21);
            // 
            // exportApplicationButton
            // 
            this.exportApplicationButton.Location = new System.Drawing.Point(410, 109);
            this.exportApplicationButton.Name = "exportApplicationButton";
            this.exportApplicationButton.Size = new System.Drawing.Size(160, 25);
            this.exportApplicationButton.Text = "Eksportuj aplikację";
            this.exportApplicationButton.Click += new System.EventHandler(this.exportApplicationButton_Click);
            // 
            // unicodeCheckBox
            // 
            this.unicodeCheckBox.AutoSize = true;
            this.unicodeCheckBox.Location = new System.Drawing.Point(100, 147);
            this.unicodeCheckBox.Name = "unicodeCheckBox";
            this.unicodeCheckBox.Text = "Unicode";
            // 
            // importButton
            // 
            this.importButton.Location = new System.Drawing.Point(410, 142);
            this.importButton.Name = "importButton";
            this.importButton.Size = new System.Drawing.Size(160, 25);
            this.importButton.Text = "Importuj tłumaczenia";
            this.importButton.Click += new System.EventHandler(this.importButton_Click);
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(584, 181);
            this.Controls.Add(this.connectionLabel);
            this.Controls.Add(this.connectionComboBox);
            this.Controls.Add(this.languageLabel);
            this.Controls.Add(this.languageComboBox);
            this.Controls.Add(this.processLabel);
            this.Controls.Add(this.processComboBox);
            this.Controls.Add(this.exportProcessButton);
            this.Controls.Add(this.applicationLabel);
            this.Controls.Add(this.applicationComboBox);
            this.Controls.Add(this.exportApplicationButton);
            this.Controls.Add(this.unicodeCheckBox);
            this.Controls.Add(this.importButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Form1";
            this.Text = "Import i eksport tłumaczeń";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        internal System.Windows.Forms.Label connectionLabel;
        internal System.Windows.Forms.ComboBox connectionComboBox;
        internal System.Windows.Forms.Label languageLabel;
        internal System.Windows.Forms.ComboBox languageComboBox;
        internal System.Windows.Forms.Label processLabel;
        internal System.Windows.Forms.ComboBox processComboBox;
        internal System.Windows.Forms.Button exportProcessButton;
        internal System.Windows.Forms.Label applicationLabel;
        internal System.Windows.Forms.ComboBox applicationComboBox;
        internal System.Windows.Forms.Button exportApplicationButton;
        internal System.Windows.Forms.CheckBox unicodeCheckBox;
        internal System.Windows.Forms.Button importButton;
    }
}
