namespace EnergyMonitoringApp
{
    partial class BenutzerdefOptions
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.radioBlau1 = new System.Windows.Forms.RadioButton();
            this.radioRot1 = new System.Windows.Forms.RadioButton();
            this.radioGruen1 = new System.Windows.Forms.RadioButton();
            this.radioBlau2 = new System.Windows.Forms.RadioButton();
            this.radioRot2 = new System.Windows.Forms.RadioButton();
            this.radioGruen2 = new System.Windows.Forms.RadioButton();
            this.radioButtonPlus = new System.Windows.Forms.RadioButton();
            this.radioButtonMinus = new System.Windows.Forms.RadioButton();
            this.radioButtonAn = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonVerschieben = new System.Windows.Forms.RadioButton();
            this.radioButtonCut = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
            this.labelVon = new System.Windows.Forms.Label();
            this.labelBis = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioBlau1
            // 
            this.radioBlau1.BackColor = System.Drawing.Color.Blue;
            this.radioBlau1.Location = new System.Drawing.Point(11, 16);
            this.radioBlau1.Name = "radioBlau1";
            this.radioBlau1.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.radioBlau1.Size = new System.Drawing.Size(56, 24);
            this.radioBlau1.TabIndex = 0;
            this.radioBlau1.TabStop = true;
            this.radioBlau1.UseVisualStyleBackColor = false;
            this.radioBlau1.CheckedChanged += new System.EventHandler(this.radioBlau1_CheckedChanged);
            // 
            // radioRot1
            // 
            this.radioRot1.BackColor = System.Drawing.Color.Red;
            this.radioRot1.Location = new System.Drawing.Point(11, 45);
            this.radioRot1.Name = "radioRot1";
            this.radioRot1.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.radioRot1.Size = new System.Drawing.Size(56, 24);
            this.radioRot1.TabIndex = 1;
            this.radioRot1.TabStop = true;
            this.radioRot1.UseVisualStyleBackColor = false;
            this.radioRot1.CheckedChanged += new System.EventHandler(this.radioRot1_CheckedChanged);
            // 
            // radioGruen1
            // 
            this.radioGruen1.BackColor = System.Drawing.Color.Green;
            this.radioGruen1.Location = new System.Drawing.Point(11, 75);
            this.radioGruen1.Name = "radioGruen1";
            this.radioGruen1.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.radioGruen1.Size = new System.Drawing.Size(56, 24);
            this.radioGruen1.TabIndex = 2;
            this.radioGruen1.TabStop = true;
            this.radioGruen1.UseVisualStyleBackColor = false;
            this.radioGruen1.CheckedChanged += new System.EventHandler(this.radioGruen1_CheckedChanged);
            // 
            // radioBlau2
            // 
            this.radioBlau2.BackColor = System.Drawing.Color.Blue;
            this.radioBlau2.Location = new System.Drawing.Point(11, 16);
            this.radioBlau2.Name = "radioBlau2";
            this.radioBlau2.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.radioBlau2.Size = new System.Drawing.Size(56, 24);
            this.radioBlau2.TabIndex = 3;
            this.radioBlau2.TabStop = true;
            this.radioBlau2.UseVisualStyleBackColor = false;
            this.radioBlau2.CheckedChanged += new System.EventHandler(this.radioBlau2_CheckedChanged);
            // 
            // radioRot2
            // 
            this.radioRot2.BackColor = System.Drawing.Color.Red;
            this.radioRot2.Location = new System.Drawing.Point(11, 45);
            this.radioRot2.Name = "radioRot2";
            this.radioRot2.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.radioRot2.Size = new System.Drawing.Size(56, 24);
            this.radioRot2.TabIndex = 4;
            this.radioRot2.TabStop = true;
            this.radioRot2.UseVisualStyleBackColor = false;
            this.radioRot2.CheckedChanged += new System.EventHandler(this.radioRot2_CheckedChanged);
            // 
            // radioGruen2
            // 
            this.radioGruen2.BackColor = System.Drawing.Color.Green;
            this.radioGruen2.Location = new System.Drawing.Point(11, 75);
            this.radioGruen2.Name = "radioGruen2";
            this.radioGruen2.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.radioGruen2.Size = new System.Drawing.Size(56, 24);
            this.radioGruen2.TabIndex = 5;
            this.radioGruen2.TabStop = true;
            this.radioGruen2.UseVisualStyleBackColor = false;
            this.radioGruen2.CheckedChanged += new System.EventHandler(this.radioGruen2_CheckedChanged);
            // 
            // radioButtonPlus
            // 
            this.radioButtonPlus.AutoSize = true;
            this.radioButtonPlus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonPlus.Location = new System.Drawing.Point(8, 20);
            this.radioButtonPlus.Name = "radioButtonPlus";
            this.radioButtonPlus.Size = new System.Drawing.Size(14, 13);
            this.radioButtonPlus.TabIndex = 6;
            this.radioButtonPlus.TabStop = true;
            this.radioButtonPlus.UseVisualStyleBackColor = true;
            this.radioButtonPlus.CheckedChanged += new System.EventHandler(this.radioButtonPlus_CheckedChanged);
            // 
            // radioButtonMinus
            // 
            this.radioButtonMinus.AutoSize = true;
            this.radioButtonMinus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonMinus.Location = new System.Drawing.Point(8, 48);
            this.radioButtonMinus.Name = "radioButtonMinus";
            this.radioButtonMinus.Size = new System.Drawing.Size(14, 13);
            this.radioButtonMinus.TabIndex = 7;
            this.radioButtonMinus.TabStop = true;
            this.radioButtonMinus.UseVisualStyleBackColor = true;
            this.radioButtonMinus.CheckedChanged += new System.EventHandler(this.radioButtonMinus_CheckedChanged);
            // 
            // radioButtonAn
            // 
            this.radioButtonAn.AutoSize = true;
            this.radioButtonAn.Location = new System.Drawing.Point(8, 79);
            this.radioButtonAn.Name = "radioButtonAn";
            this.radioButtonAn.Size = new System.Drawing.Size(14, 13);
            this.radioButtonAn.TabIndex = 8;
            this.radioButtonAn.TabStop = true;
            this.radioButtonAn.UseVisualStyleBackColor = true;
            this.radioButtonAn.CheckedChanged += new System.EventHandler(this.radioButtonAn_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioGruen2);
            this.groupBox2.Controls.Add(this.radioRot2);
            this.groupBox2.Controls.Add(this.radioBlau2);
            this.groupBox2.Location = new System.Drawing.Point(203, 15);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(78, 109);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioGruen1);
            this.groupBox1.Controls.Add(this.radioRot1);
            this.groupBox1.Controls.Add(this.radioBlau1);
            this.groupBox1.Location = new System.Drawing.Point(115, 15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(78, 109);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            // 
            // radioButtonVerschieben
            // 
            this.radioButtonVerschieben.AutoSize = true;
            this.radioButtonVerschieben.Location = new System.Drawing.Point(8, 138);
            this.radioButtonVerschieben.Name = "radioButtonVerschieben";
            this.radioButtonVerschieben.Size = new System.Drawing.Size(14, 13);
            this.radioButtonVerschieben.TabIndex = 4;
            this.radioButtonVerschieben.TabStop = true;
            this.radioButtonVerschieben.UseVisualStyleBackColor = true;
            this.radioButtonVerschieben.CheckedChanged += new System.EventHandler(this.radioButtonVerschieben_CheckedChanged);
            // 
            // radioButtonCut
            // 
            this.radioButtonCut.AutoSize = true;
            this.radioButtonCut.Location = new System.Drawing.Point(8, 108);
            this.radioButtonCut.Name = "radioButtonCut";
            this.radioButtonCut.Size = new System.Drawing.Size(14, 13);
            this.radioButtonCut.TabIndex = 3;
            this.radioButtonCut.TabStop = true;
            this.radioButtonCut.UseVisualStyleBackColor = true;
            this.radioButtonCut.CheckedChanged += new System.EventHandler(this.radioButtonCut_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButtonVerschieben);
            this.groupBox3.Controls.Add(this.radioButtonAn);
            this.groupBox3.Controls.Add(this.radioButtonCut);
            this.groupBox3.Controls.Add(this.radioButtonMinus);
            this.groupBox3.Controls.Add(this.radioButtonPlus);
            this.groupBox3.Location = new System.Drawing.Point(4, 15);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(102, 171);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CustomFormat = "dd/MM/yyyy HH:mm";
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker1.Location = new System.Drawing.Point(153, 136);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(128, 20);
            this.dateTimePicker1.TabIndex = 12;
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            // 
            // dateTimePicker2
            // 
            this.dateTimePicker2.CustomFormat = "dd.MM.yyyy HH:mm";
            this.dateTimePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker2.Location = new System.Drawing.Point(153, 162);
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.dateTimePicker2.Size = new System.Drawing.Size(128, 20);
            this.dateTimePicker2.TabIndex = 13;
            this.dateTimePicker2.ValueChanged += new System.EventHandler(this.dateTimePicker2_ValueChanged);
            // 
            // labelVon
            // 
            this.labelVon.AutoSize = true;
            this.labelVon.Enabled = false;
            this.labelVon.Location = new System.Drawing.Point(115, 140);
            this.labelVon.Name = "labelVon";
            this.labelVon.Size = new System.Drawing.Size(0, 13);
            this.labelVon.TabIndex = 14;
            // 
            // labelBis
            // 
            this.labelBis.AutoSize = true;
            this.labelBis.Enabled = false;
            this.labelBis.Location = new System.Drawing.Point(115, 166);
            this.labelBis.Name = "labelBis";
            this.labelBis.Size = new System.Drawing.Size(0, 13);
            this.labelBis.TabIndex = 15;
            // 
            // BenutzerdefOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelBis);
            this.Controls.Add(this.labelVon);
            this.Controls.Add(this.dateTimePicker2);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Name = "BenutzerdefOptions";
            this.Size = new System.Drawing.Size(287, 197);
            this.Load += new System.EventHandler(this.BenutzerdefOptions_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton radioBlau1;
        private System.Windows.Forms.RadioButton radioRot1;
        private System.Windows.Forms.RadioButton radioGruen1;
        private System.Windows.Forms.RadioButton radioBlau2;
        private System.Windows.Forms.RadioButton radioRot2;
        private System.Windows.Forms.RadioButton radioGruen2;
        private System.Windows.Forms.RadioButton radioButtonPlus;
        private System.Windows.Forms.RadioButton radioButtonMinus;
        private System.Windows.Forms.RadioButton radioButtonAn;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioButtonVerschieben;
        private System.Windows.Forms.RadioButton radioButtonCut;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.DateTimePicker dateTimePicker2;
        private System.Windows.Forms.Label labelVon;
        private System.Windows.Forms.Label labelBis;

    }
}
