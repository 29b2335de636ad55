namespace DRAVEVIO.Robotics.AppFx
{
    public class FrmTemplateDetails : System.Windows.Forms.Form
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView m_dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn Cinstruction;
        private System.Windows.Forms.DataGridViewTextBoxColumn Cparameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn Behavior;
        private System.Windows.Forms.DataGridViewTextBoxColumn Rroutine;
        private System.Windows.Forms.DataGridViewTextBoxColumn Rparameter;
        private System.Windows.Forms.Label m_labCNCLib;
        private System.Windows.Forms.Label m_labExportLib;
        #region diseer cs

        public FrmTemplateDetails()
        {

            InitializeComponent();
            BuildControls();
        }

        public FrmTemplateDetails(DRAVEVIO.Robotics.Process.Machining.ExportRuleLibrary exportrules, DRAVEVIO.Robotics.Process.Machining.GcodeRuleLibrary gcoderules)
        {
            InitializeComponent();
            BuildControls();
            InitTable(exportrules, gcoderules);
            

        }
        private void BuildControls()
        {
            Cinstruction.HeaderText = DRAVEVIO.Robotics.Process.App.Resources.DETAIL_CNC_INSTRUCTION_COL;
            Cparameter.HeaderText = DRAVEVIO.Robotics.Process.App.Resources.DETAIL_CNC_PARAMETER_COL;
            Behavior.HeaderText = DRAVEVIO.Robotics.Process.App.Resources.DETAIL_BEHAVIOR_COL;
            Rroutine.HeaderText = DRAVEVIO.Robotics.Process.App.Resources.DETAIL_RAPID_ROUTINE_COL;
            Rparameter.HeaderText = DRAVEVIO.Robotics.Process.App.Resources.DETAIL_RAPID_PARAMMETER_COL;
            Text = DRAVEVIO.Robotics.Process.App.Resources.DETAIL_TITLE;


        }

        private void InitTable(DRAVEVIO.Robotics.Process.Machining.ExportRuleLibrary exportrules, DRAVEVIO.Robotics.Process.Machining.GcodeRuleLibrary gcoderules)
        {
            m_dataGridView.ReadOnly = false;

            m_labCNCLib.Text = DRAVEVIO.Robotics.Process.App.Resources.DETAIL_CNC_RULE_LIB + gcoderules._name;
            m_labExportLib.Text = DRAVEVIO.Robotics.Process.App.Resources.DETAIL_EXPORT_LIB + exportrules._name;
            foreach (DRAVEVIO.Robotics.Process.Machining.GcodeRule grule in gcoderules._rules)
            {
                DRAVEVIO.Robotics.Process.Machining.ExportRule erule = exportrules.SearchRules(grule._behavior);
                if (erule != null)
                {
                    int dgvrow = m_dataGridView.Rows.Add();
                    m_dataGridView.Rows[dgvrow].Cells[0].Value = grule._name;
                    m_dataGridView.Rows[dgvrow].Cells[2].Value = grule._behavior;
                    m_dataGridView.Rows[dgvrow].Cells[3].Value = erule._name;
                    m_dataGridView.Rows[dgvrow].ReadOnly = false;
                    //gcode particular usr data excution rule
                    foreach (DRAVEVIO.Robotics.Process.Machining.GcodeAtt att in grule._UDEatts)
                    {
                        DRAVEVIO.Robotics.Process.Machining.InstructionPara para = CheckInstructionPara(erule, att);
                        if (para != null)
                        {
                            dgvrow = m_dataGridView.Rows.Add();
                            m_dataGridView.Rows[dgvrow].Cells[1].Value = att._keyWord;
                            m_dataGridView.Rows[dgvrow].Cells[4].Value = para._behavior;
                            m_dataGridView.Rows[dgvrow].ReadOnly = false;
                        }
                    }
                    //gcode att particular usr data
                    foreach (DRAVEVIO.Robotics.Process.Machining.GcodeAtt att in grule._atts)
                    {
                        if (!string.IsNullOrWhiteSpace(att._UDEbehavior))
                        {
                            DRAVEVIO.Robotics.Process.Machining.ExportRule UDErule = exportrules.SearchUDERules(att._UDEbehavior);
                            if (UDErule != null)
                            {
                                dgvrow = m_dataGridView.Rows.Add();
                                m_dataGridView.Rows[dgvrow].Cells[1].Value = att._keyWord;
                                m_dataGridView.Rows[dgvrow].Cells[3].Value = UDErule._name;
                                m_dataGridView.Rows[dgvrow].ReadOnly = false;
                            }


                        }


                    }




                }



            }






        }
        private DRAVEVIO.Robotics.Process.Machining.InstructionPara CheckInstructionPara(DRAVEVIO.Robotics.Process.Machining.ExportRule Erule, DRAVEVIO.Robotics.Process.Machining.GcodeAtt att)
        {
            foreach (DRAVEVIO.Robotics.Process.Machining.ExportInstruction instruction in Erule._instructions)
            {
                foreach (DRAVEVIO.Robotics.Process.Machining.InstructionPara para in instruction._udeparas)
                {
                    if (para._behavior == att._UDEbehavior)
                    {
                        return para;
                    }



                }

            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.m_dataGridView = new System.Windows.Forms.DataGridView();
            this.Cinstruction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Cparameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Behavior = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Rroutine = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Rparameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_labCNCLib = new System.Windows.Forms.Label();
            this.m_labExportLib = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // m_dataGridView
            // 
            this.m_dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.m_dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Cinstruction,
            this.Cparameter,
            this.Behavior,
            this.Rroutine,
            this.Rparameter});
            this.m_dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.m_dataGridView.Location = new System.Drawing.Point(12, 84);
            this.m_dataGridView.Name = "m_dataGridView";
            this.m_dataGridView.RowTemplate.Height = 24;
            this.m_dataGridView.Size = new System.Drawing.Size(604, 265);
            this.m_dataGridView.TabIndex = 0;
            // 
            // Cinstruction
            // 
            this.Cinstruction.HeaderText = "CNC instruction";
            this.Cinstruction.Name = "Cinstruction";
            this.Cinstruction.Width = 119;
            // 
            // Cparameter
            // 
            this.Cparameter.HeaderText = "CNC parameter";
            this.Cparameter.Name = "Cparameter";
            this.Cparameter.Width = 119;
            // 
            // Behavior
            // 
            this.Behavior.HeaderText = "Behavior";
            this.Behavior.Name = "Behavior";
            this.Behavior.Width = 89;
            // 
            // Rroutine
            // 
            this.Rroutine.HeaderText = "Rapid routine";
            this.Rroutine.Name = "Rroutine";
            this.Rroutine.Width = 108;
            // 
            // Rparameter
            // 
            this.Rparameter.HeaderText = "Rapid parameter";
            this.Rparameter.Name = "Rparameter";
            this.Rparameter.Width = 127;
            // 
            // m_labCNCLib
            // 
            this.m_labCNCLib.AutoSize = true;
            this.m_labCNCLib.Location = new System.Drawing.Point(127, 18);
            this.m_labCNCLib.Name = "m_labCNCLib";
            this.m_labCNCLib.Size = new System.Drawing.Size(300, 17);
            this.m_labCNCLib.TabIndex = 1;
            this.m_labCNCLib.Text = "CNC Rule library:3D printer G code rule library";
            // 
            // m_labExportLib
            // 
            this.m_labExportLib.AutoSize = true;
            this.m_labExportLib.Location = new System.Drawing.Point(127, 51);
            this.m_labExportLib.Name = "m_labExportLib";
            this.m_labExportLib.Size = new System.Drawing.Size(281, 17);
            this.m_labExportLib.TabIndex = 2;
            this.m_labExportLib.Text = "Export template library:3D printer templates";
            // 
            // FrmTemplateDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(628, 361);
            this.Controls.Add(this.m_labExportLib);
            this.Controls.Add(this.m_labCNCLib);
            this.Controls.Add(this.m_dataGridView);
            this.Name = "FrmTemplateDetails";
            this.Text = "FrmTemplateDetails";
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
