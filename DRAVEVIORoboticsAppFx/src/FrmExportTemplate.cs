/*
 * Lets the user choose which export template file the RapidGenerator uses. On construction it
 * localizes the captions, creates the generator's template folder if it is missing, and lists the
 * *.xml files there that pass ExportRuleLibraryBuilder.CheckExportLibrary. It then preselects the
 * entry that matches the generator's current TemplateFileName. OK writes the combo box text back
 * to TemplateFileName and closes the form. The Details button builds the library and shows it in
 * FrmTemplateDetails, but Init hides that button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.AppFx
{
    public class FrmExportTemplate : Form
    {
        private RapidGenerator _generator;

        private IContainer components;

        private GroupBox groupBox1;
        private ComboBox m_CmbTemplate;
        private Button m_BtnDetail;
        private Label label1;

		private Button m_templateButton;
		public FrmExportTemplate(RapidGenerator generator)
		{
			InitializeComponent();
			// BuildControls must follow InitializeComponent, which creates the controls it sets;
			// Init must follow the assignment of _generator because it reads TemplateDir.
			BuildControls();
			_generator = generator;
			this.Init();  
		}

        private void BuildControls() 
        {
            groupBox1.Text = DRAVEVIO.Robotics.Process.App.Resources.EXPORT_TEMPLATE_GROUP_TEXT;
            m_BtnDetail.Text = DRAVEVIO.Robotics.Process.App.Resources.Details;
            label1.Text = DRAVEVIO.Robotics.Process.App.Resources.ActiveTemplate;
            m_templateButton.Text = DRAVEVIO.Robotics.Process.App.Resources.OK;
            this.Text = DRAVEVIO.Robotics.Process.App.Resources.EXPORT_TEMPLATE_TITLE;

        }

		private void Init() 
		{
			string path = _generator.TemplateDir;
            // Creating a missing folder lets Directory.GetFiles below run without a
            // missing-directory exception and simply find no files.
            if (!Directory.Exists(path))
            {
                DRAVEVIO.Robotics.Process.App.RAHelper.RACreateDirectory(path);
            }
            m_CmbTemplate.Items.Clear();
			string []file=System.IO.Directory.GetFiles(path, "*.xml");
			foreach(string file_i in file)
			{
                if (ExportRuleLibraryBuilder.CheckExportLibrary(file_i))
                {
                    // Keeps only the file name, so each item is a bare file
                    // name that can be compared with TemplateFileName.
                    string fileName = Path.GetFileName(file_i);
                    m_CmbTemplate.Items.Add(fileName);
                }
			 
			}

            // With no valid templates the user is told where templates are expected, and the list
            // stays empty with nothing selected.
            if (m_CmbTemplate.Items.Count == 0)
            {
                MessageBox.Show(string.Format(DRAVEVIO.Robotics.Process.App.Resources.TXT_WARNING_NO_EXPORT_TEMPLATE, _generator.TemplateDir), "No export template file");
            }
            else
            {
                // Starts with the first file, then switches to the one whose name equals the
                // current TemplateFileName; for example, with a.xml and b.xml listed and
                // TemplateFileName b.xml, index 1 is selected. The comparison is exact and
                // case-sensitive.
                m_CmbTemplate.SelectedIndex = 0;
                if (m_CmbTemplate.Items.Count > 0)
                {
                    for (int i = 0; i < m_CmbTemplate.Items.Count; i++)
                    {
                        if (m_CmbTemplate.Items[i].ToString() == _generator.TemplateFileName)
                        {
                            m_CmbTemplate.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
            m_BtnDetail.Visible = false;
		}

		private void m_templateButton_Click(object sender, EventArgs e)
		{
			// With the drop-down list style, Text is the selected file name, or empty when the
			// list has no items.
			_generator.TemplateFileName = m_CmbTemplate.Text;	

            Close();
		}

        private void m_BtnDetail_Click(object sender, EventArgs e)
        {
            // Checks the file the generator currently points to, while the library below is built
            // from the name shown in the combo box.
            if (!System.IO.File.Exists(_generator.TemplateFullPath))
            {
                MessageBox.Show(string.Format(DRAVEVIO.Robotics.Process.App.Resources.TXT_WARNING_NO_EXPORT_TEMPLATE, _generator.TemplateDir), "No export template file");
                return;
            }
            ExportRuleLibrary library = ExportRuleLibraryBuilder.BuildInitLibrary(_generator.TemplateDir, m_CmbTemplate.Text);
            if (library != null)
            {
                FrmTemplateDetails form = new FrmTemplateDetails(library, null);
                form.ShowDialog();
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_CmbTemplate = new System.Windows.Forms.ComboBox();
			this.m_BtnDetail = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.m_templateButton = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_CmbTemplate);
			this.groupBox1.Controls.Add(this.m_BtnDetail);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(9, 10);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.groupBox1.Size = new System.Drawing.Size(463, 137);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Export template library";
			// 
			// m_CmbTemplate
			// 
			this.m_CmbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_CmbTemplate.FormattingEnabled = true;
			this.m_CmbTemplate.Location = new System.Drawing.Point(136, 58);
			this.m_CmbTemplate.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.m_CmbTemplate.Name = "m_CmbTemplate";
			this.m_CmbTemplate.Size = new System.Drawing.Size(181, 21);
			this.m_CmbTemplate.TabIndex = 3;
			// 
			// m_BtnDetail
			// 
			this.m_BtnDetail.Location = new System.Drawing.Point(346, 58);
			this.m_BtnDetail.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.m_BtnDetail.Name = "m_BtnDetail";
			this.m_BtnDetail.Size = new System.Drawing.Size(56, 19);
			this.m_BtnDetail.TabIndex = 2;
			this.m_BtnDetail.Text = "Details";
			this.m_BtnDetail.UseVisualStyleBackColor = true;
			this.m_BtnDetail.Click += new System.EventHandler(this.m_BtnDetail_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(28, 60);
			this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(84, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Active Template";
			// 
			// m_templateButton
			// 
			this.m_templateButton.Location = new System.Drawing.Point(402, 152);
			this.m_templateButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.m_templateButton.Name = "m_templateButton";
			this.m_templateButton.Size = new System.Drawing.Size(56, 24);
			this.m_templateButton.TabIndex = 1;
			this.m_templateButton.Text = "OK";
			this.m_templateButton.UseVisualStyleBackColor = true;
			this.m_templateButton.Click += new System.EventHandler(this.m_templateButton_Click);
			// 
			// FrmExportTemplate
			// 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(488, 186);
			this.Controls.Add(this.m_templateButton);
			this.Controls.Add(this.groupBox1);
			this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.Name = "FrmExportTemplate";
			this.Text = "Export template";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
