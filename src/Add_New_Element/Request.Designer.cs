namespace ManagementPolicyProducer.Add_New_Element
{
    partial class Request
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
            this.domainBox = new System.Windows.Forms.ComboBox();
            this.roleBox = new System.Windows.Forms.ComboBox();
            this.objectBox = new System.Windows.Forms.ComboBox();
            this.actionBox = new System.Windows.Forms.ComboBox();
            this.requestButton = new System.Windows.Forms.Button();
            this.answer = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.domainBox.SetBounds(10, 10, 140, 21);
            this.domainBox.DisplayMember = "getName";
            this.domainBox.SelectedIndexChanged += new System.EventHandler(this.domainBox_SelectedIndexChanged);
            this.roleBox.SetBounds(160, 10, 140, 21);
            this.roleBox.DisplayMember = "getName";
            this.objectBox.SetBounds(310, 10, 140, 21);
            this.actionBox.SetBounds(460, 10, 100, 21);
            this.domainBox.DropDownStyle = this.roleBox.DropDownStyle = this.objectBox.DropDownStyle = this.actionBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.requestButton.SetBounds(480, 40, 80, 24);
            this.requestButton.Text = "Request";
            this.requestButton.Click += new System.EventHandler(this.requestButton_Click);
            this.answer.SetBounds(10, 45, 460, 40);
            this.answer.Text = "Choose a domain, one of its roles, an object and an action.";
            this.ClientSize = new System.Drawing.Size(570, 90);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.domainBox, this.roleBox, this.objectBox, this.actionBox, this.requestButton, this.answer });
            this.Text = "Request Permission";
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.ComboBox domainBox;
        internal System.Windows.Forms.ComboBox roleBox;
        internal System.Windows.Forms.ComboBox objectBox;
        internal System.Windows.Forms.ComboBox actionBox;
        internal System.Windows.Forms.Button requestButton;
        internal System.Windows.Forms.Label answer;
    }
}
