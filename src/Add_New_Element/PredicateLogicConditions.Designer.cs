namespace ManagementPolicyProducer.Add_New_Element
{
    partial class PredicateLogicConditions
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
            this.conditionsList = new System.Windows.Forms.ListBox();
            this.conditionType = new System.Windows.Forms.ComboBox();
            this.element1 = new System.Windows.Forms.ComboBox();
            this.element2 = new System.Windows.Forms.ComboBox();
            this.ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.conditionsList.SetBounds(10, 10, 460, 150);
            this.conditionType.SetBounds(10, 170, 150, 21);
            this.element1.SetBounds(170, 170, 145, 21);
            this.element2.SetBounds(325, 170, 145, 21);
            this.conditionType.DropDownStyle = this.element1.DropDownStyle = this.element2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ok.SetBounds(390, 200, 80, 24);
            this.ok.Text = "OK";
            this.ok.Click += new System.EventHandler(this.ok_Click);
            this.ClientSize = new System.Drawing.Size(480, 235);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.conditionsList, this.conditionType, this.element1, this.element2, this.ok });
            this.Text = "Conditions";
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.ListBox conditionsList;
        internal System.Windows.Forms.ComboBox conditionType;
        internal System.Windows.Forms.ComboBox element1;
        internal System.Windows.Forms.ComboBox element2;
        internal System.Windows.Forms.Button ok;
    }
}
