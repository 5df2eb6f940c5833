namespace ManagementPolicyProducer.Add_New_Element
{
    partial class SelectLocationFormula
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
            this.formulaList = new System.Windows.Forms.ListBox();
            this.elementTable = new System.Windows.Forms.TableLayoutPanel();
            this.ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.formulaList.SetBounds(10, 10, 200, 300);
            this.formulaList.DisplayMember = "getName";
            this.formulaList.SelectedIndexChanged += new System.EventHandler(this.formulaList_SelectedIndexChanged);
            this.elementTable.SetBounds(220, 10, 360, 300);
            this.elementTable.ColumnCount = 2;
            this.elementTable.AutoScroll = true;
            this.ok.SetBounds(500, 320, 80, 24);
            this.ok.Text = "OK";
            this.ok.Click += new System.EventHandler(this.ok_Click);
            this.ClientSize = new System.Drawing.Size(590, 355);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.formulaList, this.elementTable, this.ok });
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.ListBox formulaList;
        internal System.Windows.Forms.TableLayoutPanel elementTable;
        internal System.Windows.Forms.Button ok;
    }
}
