namespace EnergyMonitoringApp
{
    partial class ProfilHinzufuegen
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfilHinzufuegen));
            this.profilAuswahl = new System.Windows.Forms.ComboBox();
            this.datenQuelleSchrift = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonAbbrechen = new System.Windows.Forms.Button();
            this.sem16Options1 = new EnergyMonitoringApp.SEM16Optons();
            this.datenbankOptions1 = new EnergyMonitoringApp.DatenbankOptions();
            this.benutzerdefOptions1 = new EnergyMonitoringApp.BenutzerdefOptions();
            this.mucOptions1 = new EnergyMonitoringApp.MUCOptions();
            this.SuspendLayout();
            // 
            // profilAuswahl
            // 
            this.profilAuswahl.AccessibleName = "";
            this.profilAuswahl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.profilAuswahl.FormattingEnabled = true;
            this.profilAuswahl.Location = new System.Drawing.Point(50, 38);
            this.profilAuswahl.MaximumSize = new System.Drawing.Size(145, 0);
            this.profilAuswahl.MinimumSize = new System.Drawing.Size(145, 0);
            this.profilAuswahl.Name = "profilAuswahl";
            this.profilAuswahl.Size = new System.Drawing.Size(145, 21);
            this.profilAuswahl.TabIndex = 0;
            this.profilAuswahl.Tag = "";
            this.profilAuswahl.SelectedIndexChanged += new System.EventHandler(this.profilAuswahl_SelectedIndexChanged);
            // 
            // datenQuelleSchrift
            // 
            this.datenQuelleSchrift.AutoSize = true;
            this.datenQuelleSchrift.Location = new System.Drawing.Point(47, 22);
            this.datenQuelleSchrift.Name = "datenQuelleSchrift";
            this.datenQuelleSchrift.Size = new System.Drawing.Size(0, 13);
            this.datenQuelleSchrift.TabIndex = 1;
            // 
            // buttonOk
            // 
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new System.Drawing.Point(59, 277);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.Location = new System.Drawing.Point(153, 277);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new System.Drawing.Size(75, 23);
            this.buttonAbbrechen.TabIndex = 3;
            this.buttonAbbrechen.UseVisualStyleBackColor = true;
            this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
            // 
            // sem16Options1
            // 
            this.sem16Options1.Location = new System.Drawing.Point(0, 65);
            this.sem16Options1.Name = "sem16Options1";
            this.sem16Options1.Sem = null;
            this.sem16Options1.Size = new System.Drawing.Size(296, 206);
            this.sem16Options1.TabIndex = 4;
            this.sem16Options1.Load += new System.EventHandler(this.sem16Options1_Load);
            // 
            // datenbankOptions1
            // 
            this.datenbankOptions1.AutoSize = true;
            this.datenbankOptions1.Daten = null;
            this.datenbankOptions1.LgNr = 0;
            this.datenbankOptions1.Location = new System.Drawing.Point(12, 65);
            this.datenbankOptions1.Name = "datenbankOptions1";
            this.datenbankOptions1.Size = new System.Drawing.Size(284, 206);
            this.datenbankOptions1.TabIndex = 7;
            // 
            // benutzerdefOptions1
            // 
            this.benutzerdefOptions1.AutoSize = true;
            this.benutzerdefOptions1.ChosenLastgang = 0;
            this.benutzerdefOptions1.Lg1 = 0;
            this.benutzerdefOptions1.Lg2 = 1;
            this.benutzerdefOptions1.Location = new System.Drawing.Point(13, 65);
            this.benutzerdefOptions1.Name = "benutzerdefOptions1";
            this.benutzerdefOptions1.Op = 0;
            this.benutzerdefOptions1.Size = new System.Drawing.Size(283, 206);
            this.benutzerdefOptions1.TabIndex = 6;
            // 
            // mucOptions1
            // 
            this.mucOptions1.Form = null;
            this.mucOptions1.Location = new System.Drawing.Point(13, 61);
            this.mucOptions1.Muc = null;
            this.mucOptions1.Name = "mucOptions1";
            this.mucOptions1.ProfileIndex = 0;
            this.mucOptions1.ProfileMedium = 0;
            this.mucOptions1.Size = new System.Drawing.Size(298, 210);
            this.mucOptions1.TabIndex = 5;
            // 
            // ProfilHinzufuegen
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonAbbrechen;
            // Escape clicks buttonAbbrechen; without a DialogResult the click handler alone decides
            // whether the dialog closes.
            this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.None;
            this.ClientSize = new System.Drawing.Size(307, 316);
            this.Controls.Add(this.buttonAbbrechen);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.datenQuelleSchrift);
            this.Controls.Add(this.profilAuswahl);
            this.Controls.Add(this.sem16Options1);
            this.Controls.Add(this.datenbankOptions1);
            this.Controls.Add(this.benutzerdefOptions1);
            this.Controls.Add(this.mucOptions1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProfilHinzufuegen";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProfilHinzufuegen_FormClosing);
            this.Load += new System.EventHandler(this.ProfilHinzufuegen_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox profilAuswahl;
        private System.Windows.Forms.Label datenQuelleSchrift;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonAbbrechen;
        private SEM16Optons sem16Options1;
        private MUCOptions mucOptions1;
        private BenutzerdefOptions benutzerdefOptions1;
        private DatenbankOptions datenbankOptions1;
    }
}
