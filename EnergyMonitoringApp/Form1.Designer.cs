namespace EnergyMonitoringApp
{
    partial class Form1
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuAnsicht = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLinien = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSaeulen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHilfe = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLizenz = new System.Windows.Forms.ToolStripMenuItem();
            this.graphik = new EnergyMonitoringApp.Graphik();
            this.saeulendiagramm = new EnergyMonitoringApp.Saeulendiagramm();
            this.graphenBedienleiste = new EnergyMonitoringApp.GraphenBedienleiste();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAnsicht,
            this.menuHilfe});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1000, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // menuAnsicht
            // 
            this.menuAnsicht.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuLinien,
            this.menuSaeulen});
            this.menuAnsicht.Name = "menuAnsicht";
            // 
            // menuLinien
            // 
            this.menuLinien.Name = "menuLinien";
            this.menuLinien.Click += new System.EventHandler(this.menuLinien_Click);
            // 
            // menuSaeulen
            // 
            this.menuSaeulen.Name = "menuSaeulen";
            this.menuSaeulen.Click += new System.EventHandler(this.menuSaeulen_Click);
            // 
            // menuHilfe
            // 
            this.menuHilfe.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuLizenz});
            this.menuHilfe.Name = "menuHilfe";
            // 
            // menuLizenz
            // 
            this.menuLizenz.Name = "menuLizenz";
            this.menuLizenz.Click += new System.EventHandler(this.menuLizenz_Click);
            // 
            // graphik
            // 
            this.graphik.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphik.Location = new System.Drawing.Point(0, 27);
            this.graphik.Name = "graphik";
            this.graphik.Size = new System.Drawing.Size(790, 630);
            this.graphik.TabIndex = 1;
            // 
            // saeulendiagramm
            // 
            this.saeulendiagramm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.saeulendiagramm.Location = new System.Drawing.Point(0, 27);
            this.saeulendiagramm.Name = "saeulendiagramm";
            this.saeulendiagramm.Size = new System.Drawing.Size(790, 630);
            this.saeulendiagramm.TabIndex = 2;
            this.saeulendiagramm.Visible = false;
            // 
            // graphenBedienleiste
            // 
            this.graphenBedienleiste.AutoSize = true;
            this.graphenBedienleiste.Dock = System.Windows.Forms.DockStyle.Right;
            this.graphenBedienleiste.Location = new System.Drawing.Point(796, 27);
            this.graphenBedienleiste.Name = "graphenBedienleiste";
            this.graphenBedienleiste.Size = new System.Drawing.Size(198, 518);
            this.graphenBedienleiste.TabIndex = 3;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 660);
            this.Controls.Add(this.graphik);
            this.Controls.Add(this.saeulendiagramm);
            this.Controls.Add(this.graphenBedienleiste);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(1016, 698);
            this.Name = "Form1";
            this.Load += new System.EventHandler(this.Form1_Resize);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuAnsicht;
        private System.Windows.Forms.ToolStripMenuItem menuLinien;
        private System.Windows.Forms.ToolStripMenuItem menuSaeulen;
        private System.Windows.Forms.ToolStripMenuItem menuHilfe;
        private System.Windows.Forms.ToolStripMenuItem menuLizenz;
        private Graphik graphik;
        private Saeulendiagramm saeulendiagramm;
        private GraphenBedienleiste graphenBedienleiste;
    }
}
