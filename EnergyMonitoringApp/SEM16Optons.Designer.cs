namespace EnergyMonitoringApp
{
    partial class SEM16Optons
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
            this.labelSem = new System.Windows.Forms.Label();
            this.listBoxSem = new System.Windows.Forms.ListBox();
            this.buttonSuchen = new System.Windows.Forms.Button();
            this.buttonAuslesen = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelTeil = new System.Windows.Forms.Label();
            this.comboBoxTeil = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // labelSem
            // 
            this.labelSem.AutoSize = true;
            this.labelSem.Location = new System.Drawing.Point(47, 4);
            this.labelSem.Name = "labelSem";
            this.labelSem.Size = new System.Drawing.Size(0, 13);
            this.labelSem.TabIndex = 0;
            // 
            // listBoxSem
            // 
            this.listBoxSem.FormattingEnabled = true;
            this.listBoxSem.Location = new System.Drawing.Point(50, 20);
            this.listBoxSem.Name = "listBoxSem";
            this.listBoxSem.Size = new System.Drawing.Size(196, 56);
            this.listBoxSem.TabIndex = 1;
            // 
            // buttonSuchen
            // 
            this.buttonSuchen.Location = new System.Drawing.Point(50, 82);
            this.buttonSuchen.Name = "buttonSuchen";
            this.buttonSuchen.Size = new System.Drawing.Size(95, 23);
            this.buttonSuchen.TabIndex = 2;
            this.buttonSuchen.UseVisualStyleBackColor = true;
            this.buttonSuchen.Click += new System.EventHandler(this.buttonSuchen_Click);
            // 
            // buttonAuslesen
            // 
            this.buttonAuslesen.Enabled = false;
            this.buttonAuslesen.Location = new System.Drawing.Point(151, 82);
            this.buttonAuslesen.Name = "buttonAuslesen";
            this.buttonAuslesen.Size = new System.Drawing.Size(95, 23);
            this.buttonAuslesen.TabIndex = 3;
            this.buttonAuslesen.UseVisualStyleBackColor = true;
            this.buttonAuslesen.Click += new System.EventHandler(this.buttonAuslesen_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(50, 112);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(196, 16);
            this.progressBar1.TabIndex = 4;
            // 
            // labelTeil
            // 
            this.labelTeil.AutoSize = true;
            this.labelTeil.Location = new System.Drawing.Point(47, 138);
            this.labelTeil.Name = "labelTeil";
            this.labelTeil.Size = new System.Drawing.Size(0, 13);
            this.labelTeil.TabIndex = 5;
            // 
            // comboBoxTeil
            // 
            this.comboBoxTeil.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTeil.Enabled = false;
            this.comboBoxTeil.FormattingEnabled = true;
            this.comboBoxTeil.Location = new System.Drawing.Point(50, 154);
            this.comboBoxTeil.Name = "comboBoxTeil";
            this.comboBoxTeil.Size = new System.Drawing.Size(196, 21);
            this.comboBoxTeil.TabIndex = 6;
            this.comboBoxTeil.SelectedIndexChanged += new System.EventHandler(this.comboBoxTeil_SelectedIndexChanged);
            // 
            // SEM16Optons
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelSem);
            this.Controls.Add(this.listBoxSem);
            this.Controls.Add(this.buttonSuchen);
            this.Controls.Add(this.buttonAuslesen);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.labelTeil);
            this.Controls.Add(this.comboBoxTeil);
            this.Name = "SEM16Optons";
            this.Size = new System.Drawing.Size(296, 206);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelSem;
        private System.Windows.Forms.ListBox listBoxSem;
        private System.Windows.Forms.Button buttonSuchen;
        private System.Windows.Forms.Button buttonAuslesen;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labelTeil;
        private System.Windows.Forms.ComboBox comboBoxTeil;
    }
}
