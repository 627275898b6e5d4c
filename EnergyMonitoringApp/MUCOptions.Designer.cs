namespace EnergyMonitoringApp
{
    partial class MUCOptions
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.labelAdresse = new System.Windows.Forms.Label();
            this.textBoxAdresse = new System.Windows.Forms.TextBox();
            this.labelPasswort = new System.Windows.Forms.Label();
            this.textBoxPasswort = new System.Windows.Forms.TextBox();
            this.buttonErkennen = new System.Windows.Forms.Button();
            this.labelProfil = new System.Windows.Forms.Label();
            this.comboBoxProfil = new System.Windows.Forms.ComboBox();
            this.buttonAuslesen = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labelAdresse
            // 
            this.labelAdresse.AutoSize = true;
            this.labelAdresse.Location = new System.Drawing.Point(34, 8);
            this.labelAdresse.Name = "labelAdresse";
            this.labelAdresse.Size = new System.Drawing.Size(0, 13);
            this.labelAdresse.TabIndex = 0;
            // 
            // textBoxAdresse
            // 
            this.textBoxAdresse.Location = new System.Drawing.Point(37, 24);
            this.textBoxAdresse.Name = "textBoxAdresse";
            this.textBoxAdresse.Size = new System.Drawing.Size(196, 20);
            this.textBoxAdresse.TabIndex = 1;
            // 
            // labelPasswort
            // 
            this.labelPasswort.AutoSize = true;
            this.labelPasswort.Location = new System.Drawing.Point(34, 50);
            this.labelPasswort.Name = "labelPasswort";
            this.labelPasswort.Size = new System.Drawing.Size(0, 13);
            this.labelPasswort.TabIndex = 2;
            // 
            // textBoxPasswort
            // 
            this.textBoxPasswort.Location = new System.Drawing.Point(37, 66);
            this.textBoxPasswort.Name = "textBoxPasswort";
            this.textBoxPasswort.PasswordChar = '*';
            this.textBoxPasswort.Size = new System.Drawing.Size(196, 20);
            this.textBoxPasswort.TabIndex = 3;
            // 
            // buttonErkennen
            // 
            this.buttonErkennen.Location = new System.Drawing.Point(37, 92);
            this.buttonErkennen.Name = "buttonErkennen";
            this.buttonErkennen.Size = new System.Drawing.Size(95, 23);
            this.buttonErkennen.TabIndex = 4;
            this.buttonErkennen.UseVisualStyleBackColor = true;
            this.buttonErkennen.Click += new System.EventHandler(this.buttonErkennen_Click);
            // 
            // labelProfil
            // 
            this.labelProfil.AutoSize = true;
            this.labelProfil.Location = new System.Drawing.Point(34, 122);
            this.labelProfil.Name = "labelProfil";
            this.labelProfil.Size = new System.Drawing.Size(0, 13);
            this.labelProfil.TabIndex = 5;
            // 
            // comboBoxProfil
            // 
            this.comboBoxProfil.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProfil.Enabled = false;
            this.comboBoxProfil.FormattingEnabled = true;
            this.comboBoxProfil.Location = new System.Drawing.Point(37, 138);
            this.comboBoxProfil.Name = "comboBoxProfil";
            this.comboBoxProfil.Size = new System.Drawing.Size(196, 21);
            this.comboBoxProfil.TabIndex = 6;
            this.comboBoxProfil.SelectedIndexChanged += new System.EventHandler(this.comboBoxProfil_SelectedIndexChanged);
            // 
            // buttonAuslesen
            // 
            this.buttonAuslesen.Enabled = false;
            this.buttonAuslesen.Location = new System.Drawing.Point(37, 165);
            this.buttonAuslesen.Name = "buttonAuslesen";
            this.buttonAuslesen.Size = new System.Drawing.Size(95, 23);
            this.buttonAuslesen.TabIndex = 7;
            this.buttonAuslesen.UseVisualStyleBackColor = true;
            this.buttonAuslesen.Click += new System.EventHandler(this.buttonAuslesen_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(138, 169);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(95, 16);
            this.progressBar1.TabIndex = 8;
            // 
            // MUCOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelAdresse);
            this.Controls.Add(this.textBoxAdresse);
            this.Controls.Add(this.labelPasswort);
            this.Controls.Add(this.textBoxPasswort);
            this.Controls.Add(this.buttonErkennen);
            this.Controls.Add(this.labelProfil);
            this.Controls.Add(this.comboBoxProfil);
            this.Controls.Add(this.buttonAuslesen);
            this.Controls.Add(this.progressBar1);
            this.Name = "MUCOptions";
            this.Size = new System.Drawing.Size(298, 210);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelAdresse;
        private System.Windows.Forms.TextBox textBoxAdresse;
        private System.Windows.Forms.Label labelPasswort;
        private System.Windows.Forms.TextBox textBoxPasswort;
        private System.Windows.Forms.Button buttonErkennen;
        private System.Windows.Forms.Label labelProfil;
        private System.Windows.Forms.ComboBox comboBoxProfil;
        private System.Windows.Forms.Button buttonAuslesen;
        private System.Windows.Forms.ProgressBar progressBar1;
    }
}
