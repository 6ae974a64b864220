namespace AvrWiz
{
	partial class MainForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.tabControlMainForm = new System.Windows.Forms.TabControl();
			this.tabCPU = new System.Windows.Forms.TabPage();
			this.input_genCheckResetType = new System.Windows.Forms.CheckBox();
			this.input_genDebug = new System.Windows.Forms.CheckBox();
			this.input_genComments = new System.Windows.Forms.CheckBox();
			this.input_project = new System.Windows.Forms.TextBox();
			this.input_save_memory = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.linkLabel3 = new System.Windows.Forms.LinkLabel();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.label18 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.lblProjectInfo = new System.Windows.Forms.Label();
			this.tabGenerate = new System.Windows.Forms.TabPage();
			this.comboBoxTestCPU = new System.Windows.Forms.ComboBox();
			this.input_saveProject = new System.Windows.Forms.Button();
			this.input_genAStudio = new System.Windows.Forms.CheckBox();
			this.input_genMakefile = new System.Windows.Forms.CheckBox();
			this.output_code = new System.Windows.Forms.RichTextBox();
			this.buttonTest = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tabControlMainForm.SuspendLayout();
			this.tabCPU.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.tabGenerate.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlMainForm
			// 
			this.tabControlMainForm.Controls.Add(this.tabCPU);
			this.tabControlMainForm.Controls.Add(this.tabGenerate);
			this.tabControlMainForm.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlMainForm.Location = new System.Drawing.Point(0, 0);
			this.tabControlMainForm.Name = "tabControlMainForm";
			this.tabControlMainForm.SelectedIndex = 0;
			this.tabControlMainForm.Size = new System.Drawing.Size(792, 573);
			this.tabControlMainForm.TabIndex = 0;
			this.tabControlMainForm.SelectedIndexChanged += new System.EventHandler(this.tabControlMainForm_SelectedIndexChanged);
			// 
			// tabCPU
			// 
			this.tabCPU.Controls.Add(this.input_genCheckResetType);
			this.tabCPU.Controls.Add(this.input_genDebug);
			this.tabCPU.Controls.Add(this.input_genComments);
			this.tabCPU.Controls.Add(this.input_project);
			this.tabCPU.Controls.Add(this.input_save_memory);
			this.tabCPU.Controls.Add(this.groupBox4);
			this.tabCPU.Controls.Add(this.lblProjectInfo);
			this.tabCPU.Location = new System.Drawing.Point(4, 22);
			this.tabCPU.Name = "tabCPU";
			this.tabCPU.Padding = new System.Windows.Forms.Padding(3);
			this.tabCPU.Size = new System.Drawing.Size(784, 547);
			this.tabCPU.TabIndex = 0;
			this.tabCPU.Text = "CPU";
			this.tabCPU.UseVisualStyleBackColor = true;
			// 
			// input_genCheckResetType
			// 
			this.input_genCheckResetType.AutoSize = true;
			this.input_genCheckResetType.Location = new System.Drawing.Point(9, 75);
			this.input_genCheckResetType.Name = "input_genCheckResetType";
			this.input_genCheckResetType.Size = new System.Drawing.Size(105, 17);
			this.input_genCheckResetType.TabIndex = 3;
			this.input_genCheckResetType.Text = "check reset type";
			this.input_genCheckResetType.UseVisualStyleBackColor = true;
			// 
			// input_genDebug
			// 
			this.input_genDebug.AutoSize = true;
			this.input_genDebug.Checked = true;
			this.input_genDebug.CheckState = System.Windows.Forms.CheckState.Checked;
			this.input_genDebug.Location = new System.Drawing.Point(8, 6);
			this.input_genDebug.Name = "input_genDebug";
			this.input_genDebug.Size = new System.Drawing.Size(56, 17);
			this.input_genDebug.TabIndex = 0;
			this.input_genDebug.Text = "debug";
			this.toolTip1.SetToolTip(this.input_genDebug, "#define DEBUG");
			this.input_genDebug.UseVisualStyleBackColor = true;
			// 
			// input_genComments
			// 
			this.input_genComments.AutoSize = true;
			this.input_genComments.Location = new System.Drawing.Point(8, 29);
			this.input_genComments.Name = "input_genComments";
			this.input_genComments.Size = new System.Drawing.Size(119, 17);
			this.input_genComments.TabIndex = 1;
			this.input_genComments.Text = "generate comments";
			this.toolTip1.SetToolTip(this.input_genComments, "generate (a lot) more comments");
			this.input_genComments.UseVisualStyleBackColor = true;
			// 
			// input_project
			// 
			this.input_project.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.input_project.Location = new System.Drawing.Point(212, 0);
			this.input_project.Multiline = true;
			this.input_project.Name = "input_project";
			this.input_project.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.input_project.Size = new System.Drawing.Size(572, 149);
			this.input_project.TabIndex = 4;
			this.input_project.Text = "generated with AvrWiz";
			// 
			// input_save_memory
			// 
			this.input_save_memory.AutoSize = true;
			this.input_save_memory.Location = new System.Drawing.Point(9, 52);
			this.input_save_memory.Name = "input_save_memory";
			this.input_save_memory.Size = new System.Drawing.Size(88, 17);
			this.input_save_memory.TabIndex = 2;
			this.input_save_memory.Text = "save memory";
			this.toolTip1.SetToolTip(this.input_save_memory, "try to save some bytes of memory\r\ne.g. all register init is done in main");
			this.input_save_memory.UseVisualStyleBackColor = true;
			// 
			// groupBox4
			// 
			this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox4.Controls.Add(this.label1);
			this.groupBox4.Controls.Add(this.linkLabel2);
			this.groupBox4.Controls.Add(this.linkLabel3);
			this.groupBox4.Controls.Add(this.linkLabel1);
			this.groupBox4.Controls.Add(this.label18);
			this.groupBox4.Controls.Add(this.label10);
			this.groupBox4.Location = new System.Drawing.Point(0, 155);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(784, 392);
			this.groupBox4.TabIndex = 12;
			this.groupBox4.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(17, 116);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(294, 91);
			this.label1.TabIndex = 9;
			this.label1.Text = resources.GetString("label1.Text");
			// 
			// linkLabel2
			// 
			this.linkLabel2.AutoSize = true;
			this.linkLabel2.Location = new System.Drawing.Point(209, 55);
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Size = new System.Drawing.Size(118, 13);
			this.linkLabel2.TabIndex = 1;
			this.linkLabel2.TabStop = true;
			this.linkLabel2.Text = "mailto:author@wizard-home.example";
			this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// linkLabel3
			// 
			this.linkLabel3.AutoSize = true;
			this.linkLabel3.Location = new System.Drawing.Point(17, 83);
			this.linkLabel3.Name = "linkLabel3";
			this.linkLabel3.Size = new System.Drawing.Size(135, 13);
			this.linkLabel3.TabIndex = 2;
			this.linkLabel3.TabStop = true;
			this.linkLabel3.Text = "check for new version now";
			this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Location = new System.Drawing.Point(135, 42);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(129, 13);
			this.linkLabel1.TabIndex = 0;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "http://www.wizard-home.example";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(17, 55);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(186, 13);
			this.label18.TabIndex = 7;
			this.label18.Text = "and send your comments and ideas to";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(17, 16);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(164, 39);
			this.label10.TabIndex = 7;
			this.label10.Text = "this software is early beta !\r\nonly for non-commercial-projects !\r\nlook for new v" +
				"ersions at ";
			// 
			// lblProjectInfo
			// 
			this.lblProjectInfo.AutoSize = true;
			this.lblProjectInfo.Location = new System.Drawing.Point(147, 6);
			this.lblProjectInfo.Name = "lblProjectInfo";
			this.lblProjectInfo.Size = new System.Drawing.Size(59, 13);
			this.lblProjectInfo.TabIndex = 1;
			this.lblProjectInfo.Text = "project info";
			// 
			// tabGenerate
			// 
			this.tabGenerate.Controls.Add(this.comboBoxTestCPU);
			this.tabGenerate.Controls.Add(this.input_saveProject);
			this.tabGenerate.Controls.Add(this.input_genAStudio);
			this.tabGenerate.Controls.Add(this.input_genMakefile);
			this.tabGenerate.Controls.Add(this.output_code);
			this.tabGenerate.Controls.Add(this.buttonTest);
			this.tabGenerate.Location = new System.Drawing.Point(4, 22);
			this.tabGenerate.Name = "tabGenerate";
			this.tabGenerate.Size = new System.Drawing.Size(784, 547);
			this.tabGenerate.TabIndex = 1;
			this.tabGenerate.Text = "generate";
			this.tabGenerate.UseVisualStyleBackColor = true;
			// 
			// comboBoxTestCPU
			// 
			this.comboBoxTestCPU.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxTestCPU.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTestCPU.FormattingEnabled = true;
			this.comboBoxTestCPU.Location = new System.Drawing.Point(527, 4);
			this.comboBoxTestCPU.MaxDropDownItems = 30;
			this.comboBoxTestCPU.Name = "comboBoxTestCPU";
			this.comboBoxTestCPU.Size = new System.Drawing.Size(175, 21);
			this.comboBoxTestCPU.TabIndex = 3;
			this.comboBoxTestCPU.SelectedIndexChanged += new System.EventHandler(this.comboBoxTestCPU_SelectedIndexChanged);
			// 
			// input_saveProject
			// 
			this.input_saveProject.Location = new System.Drawing.Point(8, 3);
			this.input_saveProject.Name = "input_saveProject";
			this.input_saveProject.Size = new System.Drawing.Size(75, 23);
			this.input_saveProject.TabIndex = 0;
			this.input_saveProject.Text = "save";
			this.input_saveProject.UseVisualStyleBackColor = true;
			this.input_saveProject.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// input_genAStudio
			// 
			this.input_genAStudio.AutoSize = true;
			this.input_genAStudio.Checked = true;
			this.input_genAStudio.CheckState = System.Windows.Forms.CheckState.Checked;
			this.input_genAStudio.Location = new System.Drawing.Point(89, 9);
			this.input_genAStudio.Name = "input_genAStudio";
			this.input_genAStudio.Size = new System.Drawing.Size(140, 17);
			this.input_genAStudio.TabIndex = 1;
			this.input_genAStudio.Text = "create avr studio project";
			this.input_genAStudio.UseVisualStyleBackColor = true;
			// 
			// input_genMakefile
			// 
			this.input_genMakefile.AutoSize = true;
			this.input_genMakefile.Checked = true;
			this.input_genMakefile.CheckState = System.Windows.Forms.CheckState.Checked;
			this.input_genMakefile.Location = new System.Drawing.Point(235, 9);
			this.input_genMakefile.Name = "input_genMakefile";
			this.input_genMakefile.Size = new System.Drawing.Size(98, 17);
			this.input_genMakefile.TabIndex = 2;
			this.input_genMakefile.Text = "create makefile";
			this.input_genMakefile.UseVisualStyleBackColor = true;
			// 
			// output_code
			// 
			this.output_code.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.output_code.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.output_code.Location = new System.Drawing.Point(262, 32);
			this.output_code.Name = "output_code";
			this.output_code.ReadOnly = true;
			this.output_code.Size = new System.Drawing.Size(519, 512);
			this.output_code.TabIndex = 5;
			this.output_code.Text = "";
			// 
			// buttonTest
			// 
			this.buttonTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonTest.Location = new System.Drawing.Point(706, 3);
			this.buttonTest.Name = "buttonTest";
			this.buttonTest.Size = new System.Drawing.Size(75, 23);
			this.buttonTest.TabIndex = 4;
			this.buttonTest.Text = "test";
			this.toolTip1.SetToolTip(this.buttonTest, "run avr-gcc on generated code");
			this.buttonTest.UseVisualStyleBackColor = true;
			this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(792, 573);
			this.Controls.Add(this.tabControlMainForm);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = new System.Drawing.Point(1, 1);
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "MainForm";
			this.Text = "b";
			this.tabControlMainForm.ResumeLayout(false);
			this.tabCPU.ResumeLayout(false);
			this.tabCPU.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.tabGenerate.ResumeLayout(false);
			this.tabGenerate.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		public System.Windows.Forms.TabControl tabControlMainForm;
		public System.Windows.Forms.TabPage tabCPU;
		public System.Windows.Forms.CheckBox input_save_memory;
		public System.Windows.Forms.Label label10;
		public System.Windows.Forms.Button input_saveProject;
		public System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.LinkLabel linkLabel1;
		public System.Windows.Forms.CheckBox input_genComments;
		public System.Windows.Forms.CheckBox input_genDebug;
		private System.Windows.Forms.TextBox input_project;
		public System.Windows.Forms.Label lblProjectInfo;
		private System.Windows.Forms.LinkLabel linkLabel2;
		public System.Windows.Forms.Label label18;
		private System.Windows.Forms.LinkLabel linkLabel3;
		public System.Windows.Forms.ToolTip toolTip1;
		public System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage tabGenerate;
		public System.Windows.Forms.CheckBox input_genAStudio;
		public System.Windows.Forms.CheckBox input_genMakefile;
		public System.Windows.Forms.RichTextBox output_code;
		private System.Windows.Forms.Button buttonTest;
		private System.Windows.Forms.CheckBox input_genCheckResetType;
		public System.Windows.Forms.ComboBox comboBoxTestCPU;
	}
}
