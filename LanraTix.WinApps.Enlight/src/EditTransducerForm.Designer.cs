namespace LanraTix.WinApps.Enlight {
	partial class EditTransducerForm {
		///
		/// Required designer variable.
		///
		private System.ComponentModel.IContainer components = null;

		///
		/// Clean up any resources being used.
		///
		/// true if managed resources should be disposed; otherwise, false.
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		///
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		///
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditTransducerForm));
			this.idLabel = new System.Windows.Forms.Label();
			this.idTextBox = new System.Windows.Forms.TextBox();
			this.expressionLabel = new System.Windows.Forms.Label();
			this.expressionTextBox = new System.Windows.Forms.TextBox();
			this.limitMinimumLabel = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.limitMaximumLabel = new System.Windows.Forms.Label();
			this.limitMaximumTextBox = new System.Windows.Forms.TextBox();
			this.limitMinimumTextBox = new System.Windows.Forms.TextBox();
			this.typeLabel = new System.Windows.Forms.Label();
			this.measurementTypeComboBox = new System.Windows.Forms.ComboBox();
			this.isActiveCheckBox = new System.Windows.Forms.CheckBox();
			this.rangeGroupBox = new System.Windows.Forms.GroupBox();
			this.rangeMaximumTextBox = new System.Windows.Forms.TextBox();
			this.rangeToLimitsButton = new System.Windows.Forms.Button();
			this.iconImageList = new System.Windows.Forms.ImageList(this.components);
			this.rangeMaximumLabel = new System.Windows.Forms.Label();
			this.valueTextBox = new System.Windows.Forms.TextBox();
			this.valueLabel = new System.Windows.Forms.Label();
			this.rangeMinimumTextBox = new System.Windows.Forms.TextBox();
			this.rangeMinimumLabel = new System.Windows.Forms.Label();
			this.applyButton = new System.Windows.Forms.Button();
			this.expressionInvalidLabel = new System.Windows.Forms.Label();
			this.warningThresholdLabel = new System.Windows.Forms.Label();
			this.warningThresholdTextBox = new System.Windows.Forms.TextBox();
			this.warningThresholdLimitsLabel = new System.Windows.Forms.Label();
			this.historyGroupBox = new System.Windows.Forms.GroupBox();
			this.statisticsMaximumTextBox = new System.Windows.Forms.TextBox();
			this.statisticsResetButton = new System.Windows.Forms.Button();
			this.statisticsMaximumLabel = new System.Windows.Forms.Label();
			this.statisticsMinimumTextBox = new System.Windows.Forms.TextBox();
			this.statisticsMinimumLabel = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.referenceButton = new System.Windows.Forms.Button();
			this.constantDeleteButton = new System.Windows.Forms.Button();
			this.constantUpdateButton = new System.Windows.Forms.Button();
			this.sensorReferenceUpdateButton = new System.Windows.Forms.Button();
			this.parameterGroupBox = new System.Windows.Forms.GroupBox();
			this.constantValueTextBox = new System.Windows.Forms.TextBox();
			this.constantNameTextBox = new System.Windows.Forms.TextBox();
			this.constantListView = new System.Windows.Forms.ListView();
			this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.valueColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.calculateRateOfChangeCheckBox = new System.Windows.Forms.CheckBox();
			this.visibleCheckBox = new System.Windows.Forms.CheckBox();
			this.averageCountTextBox = new System.Windows.Forms.TextBox();
			this.numberOfAveragesLabel = new System.Windows.Forms.Label();
			this.limitMaximumErrorLabel = new System.Windows.Forms.Label();
			this.limitMinimumErrorLabel = new System.Windows.Forms.Label();
			this.constantLabel = new System.Windows.Forms.Label();
			this.groupComboBox = new System.Windows.Forms.ComboBox();
			this.groupLabel = new System.Windows.Forms.Label();
			this.referenceTextBox = new System.Windows.Forms.TextBox();
			this.offsetLabel = new System.Windows.Forms.Label();
			this.subExpressionIDLabel = new System.Windows.Forms.Label();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.setupTabPage = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.subExpression3IDTextBox = new System.Windows.Forms.TextBox();
			this.subExpression2IDTextBox = new System.Windows.Forms.TextBox();
			this.subExpression3TextBox = new System.Windows.Forms.TextBox();
			this.subExpression1IDTextBox = new System.Windows.Forms.TextBox();
			this.subExpression2TextBox = new System.Windows.Forms.TextBox();
			this.subExpression1TextBox = new System.Windows.Forms.TextBox();
			this.subExpression3CompensationTypeComboBox = new System.Windows.Forms.ComboBox();
			this.subExpression2CompensationTypeComboBox = new System.Windows.Forms.ComboBox();
			this.subExpression1CompensationTypeComboBox = new System.Windows.Forms.ComboBox();
			this.subExpressionCompensationLabel = new System.Windows.Forms.Label();
			this.subExpressionLabel = new System.Windows.Forms.Label();
			this.referenceTabPage = new System.Windows.Forms.TabPage();
			this.transducerReferenceHistoryTextBox = new System.Windows.Forms.TextBox();
			this.sensorReferenceHistoryTextBox = new System.Windows.Forms.TextBox();
			this.transducerReferenceUpdateButton = new System.Windows.Forms.Button();
			this.transducerReferenceValueTextBox = new System.Windows.Forms.TextBox();
			this.transducerReferenceNameTextBox = new System.Windows.Forms.TextBox();
			this.sensorReferenceValueTextBox = new System.Windows.Forms.TextBox();
			this.sensorReferenceNameTextBox = new System.Windows.Forms.TextBox();
			this.sensorReferenceListView = new System.Windows.Forms.ListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.transducerReferenceListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.transducerReferenceConstantHistoryLabel = new System.Windows.Forms.Label();
			this.sensorReferenceConstantHistoryLabel = new System.Windows.Forms.Label();
			this.sensorReferenceLabel = new System.Windows.Forms.Label();
			this.transducerReferenceLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.infoTabPage = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.descriptionTextBox = new System.Windows.Forms.TextBox();
			this.nameLabel = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.rangeGroupBox.SuspendLayout();
			this.historyGroupBox.SuspendLayout();
			this.parameterGroupBox.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.setupTabPage.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.referenceTabPage.SuspendLayout();
			this.infoTabPage.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// idLabel
			// 
			this.idLabel.AutoSize = true;
			this.idLabel.Location = new System.Drawing.Point(95, 58);
			this.idLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.idLabel.Name = "idLabel";
			this.idLabel.Size = new System.Drawing.Size(31, 19);
			this.idLabel.TabIndex = 9;
			this.idLabel.Text = "ID:";
			this.idLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// idTextBox
			// 
			this.idTextBox.Location = new System.Drawing.Point(127, 55);
			this.idTextBox.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.idTextBox.Name = "idTextBox";
			this.idTextBox.Size = new System.Drawing.Size(228, 26);
			this.idTextBox.TabIndex = 3;
			this.idTextBox.Tag = "Enter Sensor ID";
			this.idTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			// 
			// expressionLabel
			// 
			this.expressionLabel.AutoSize = true;
			this.expressionLabel.Location = new System.Drawing.Point(24, 274);
			this.expressionLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.expressionLabel.Name = "expressionLabel";
			this.expressionLabel.Size = new System.Drawing.Size(102, 19);
			this.expressionLabel.TabIndex = 14;
			this.expressionLabel.Text = "Expression:";
			this.expressionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// expressionTextBox
			// 
			this.expressionTextBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.expressionTextBox.Location = new System.Drawing.Point(127, 274);
			this.expressionTextBox.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.expressionTextBox.Multiline = true;
			this.expressionTextBox.Name = "expressionTextBox";
			this.expressionTextBox.Size = new System.Drawing.Size(524, 70);
			this.expressionTextBox.TabIndex = 10;
			this.expressionTextBox.Tag = "Enter Sensor Expression";
			this.expressionTextBox.Text = "1\r\n2\r\n3\r\n4\r\n5\r\n6";
			this.expressionTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			// 
			// limitMinimumLabel
			// 
			this.limitMinimumLabel.AutoSize = true;
			this.limitMinimumLabel.Location = new System.Drawing.Point(42, 184);
			this.limitMinimumLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.limitMinimumLabel.Name = "limitMinimumLabel";
			this.limitMinimumLabel.Size = new System.Drawing.Size(84, 19);
			this.limitMinimumLabel.TabIndex = 12;
			this.limitMinimumLabel.Text = "Minimum:";
			this.limitMinimumLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(328, 668);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(96, 45);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Enabled = false;
			this.okButton.Location = new System.Drawing.Point(226, 668);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(96, 45);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// limitMaximumLabel
			// 
			this.limitMaximumLabel.AutoSize = true;
			this.limitMaximumLabel.Location = new System.Drawing.Point(38, 215);
			this.limitMaximumLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.limitMaximumLabel.Name = "limitMaximumLabel";
			this.limitMaximumLabel.Size = new System.Drawing.Size(88, 19);
			this.limitMaximumLabel.TabIndex = 13;
			this.limitMaximumLabel.Text = "Maximum:";
			this.limitMaximumLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// limitMaximumTextBox
			// 
			this.limitMaximumTextBox.Location = new System.Drawing.Point(127, 212);
			this.limitMaximumTextBox.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.limitMaximumTextBox.Name = "limitMaximumTextBox";
			this.limitMaximumTextBox.Size = new System.Drawing.Size(146, 26);
			this.limitMaximumTextBox.TabIndex = 8;
			this.limitMaximumTextBox.Tag = "Enter Limit Maximum";
			this.limitMaximumTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			this.limitMaximumTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
			this.limitMaximumTextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
			// 
			// limitMinimumTextBox
			// 
			this.limitMinimumTextBox.Location = new System.Drawing.Point(127, 181);
			this.limitMinimumTextBox.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.limitMinimumTextBox.Name = "limitMinimumTextBox";
			this.limitMinimumTextBox.Size = new System.Drawing.Size(146, 26);
			this.limitMinimumTextBox.TabIndex = 7;
			this.limitMinimumTextBox.Tag = "Enter Limit Minimum";
			this.limitMinimumTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			this.limitMinimumTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
			this.limitMinimumTextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
			// 
			// typeLabel
			// 
			this.typeLabel.AutoSize = true;
			this.typeLabel.Location = new System.Drawing.Point(73, 121);
			this.typeLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.typeLabel.Name = "typeLabel";
			this.typeLabel.Size = new System.Drawing.Size(52, 19);
			this.typeLabel.TabIndex = 10;
			this.typeLabel.Text = "Type:";
			this.typeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// measurementTypeComboBox
			// 
			this.measurementTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.measurementTypeComboBox.Location = new System.Drawing.Point(127, 118);
			this.measurementTypeComboBox.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.measurementTypeComboBox.Name = "measurementTypeComboBox";
			this.measurementTypeComboBox.Size = new System.Drawing.Size(146, 27);
			this.measurementTypeComboBox.TabIndex = 5;
			// 
			// isActiveCheckBox
			// 
			this.isActiveCheckBox.AutoSize = true;
			this.isActiveCheckBox.Location = new System.Drawing.Point(59, 23);
			this.isActiveCheckBox.Name = "isActiveCheckBox";
			this.isActiveCheckBox.Size = new System.Drawing.Size(75, 23);
			this.isActiveCheckBox.TabIndex = 0;
			this.isActiveCheckBox.Text = "Active";
			this.isActiveCheckBox.UseVisualStyleBackColor = true;
			// 
			// rangeGroupBox
			// 
			this.rangeGroupBox.Controls.Add(this.rangeMaximumTextBox);
			this.rangeGroupBox.Controls.Add(this.rangeToLimitsButton);
			this.rangeGroupBox.Controls.Add(this.rangeMaximumLabel);
			this.rangeGroupBox.Controls.Add(this.valueTextBox);
			this.rangeGroupBox.Controls.Add(this.valueLabel);
			this.rangeGroupBox.Controls.Add(this.rangeMinimumTextBox);
			this.rangeGroupBox.Controls.Add(this.rangeMinimumLabel);
			this.rangeGroupBox.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.rangeGroupBox.Location = new System.Drawing.Point(6, 4);
			this.rangeGroupBox.Name = "rangeGroupBox";
			this.rangeGroupBox.Size = new System.Drawing.Size(662, 78);
			this.rangeGroupBox.TabIndex = 1;
			this.rangeGroupBox.TabStop = false;
			this.rangeGroupBox.Text = "Range";
			// 
			// rangeMaximumTextBox
			// 
			this.rangeMaximumTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
			this.rangeMaximumTextBox.Location = new System.Drawing.Point(230, 30);
			this.rangeMaximumTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.rangeMaximumTextBox.Name = "rangeMaximumTextBox";
			this.rangeMaximumTextBox.ReadOnly = true;
			this.rangeMaximumTextBox.Size = new System.Drawing.Size(116, 26);
			this.rangeMaximumTextBox.TabIndex = 1;
			this.rangeMaximumTextBox.TabStop = false;
			this.rangeMaximumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// rangeToLimitsButton
			// 
			this.rangeToLimitsButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.rangeToLimitsButton.ImageKey = "TransducerLimitToRange";
			this.rangeToLimitsButton.ImageList = this.iconImageList;
			this.rangeToLimitsButton.Location = new System.Drawing.Point(363, 18);
			this.rangeToLimitsButton.Name = "rangeToLimitsButton";
			this.rangeToLimitsButton.Size = new System.Drawing.Size(50, 50);
			this.rangeToLimitsButton.TabIndex = 3;
			this.toolTip.SetToolTip(this.rangeToLimitsButton, "Set Limits To Range");
			this.rangeToLimitsButton.UseVisualStyleBackColor = true;
			this.rangeToLimitsButton.Click += new System.EventHandler(this.rangeToLimitsButton_Click);
			// 
			// iconImageList
			// 
			this.iconImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iconImageList.ImageStream")));
			this.iconImageList.TransparentColor = System.Drawing.Color.White;
			this.iconImageList.Images.SetKeyName(0, "Calculate");
			this.iconImageList.Images.SetKeyName(1, "TransducerLimitToRange");
			this.iconImageList.Images.SetKeyName(2, "Undo");
			this.iconImageList.Images.SetKeyName(3, "ArrowUp");
			this.iconImageList.Images.SetKeyName(4, "ArrowLeft");
			this.iconImageList.Images.SetKeyName(5, "ArrowRight");
			this.iconImageList.Images.SetKeyName(6, "Zero");
			// 
			// rangeMaximumLabel
			// 
			this.rangeMaximumLabel.AutoSize = true;
			this.rangeMaximumLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rangeMaximumLabel.Location = new System.Drawing.Point(184, 34);
			this.rangeMaximumLabel.Margin = new System.Windows.Forms.Padding(0);
			this.rangeMaximumLabel.Name = "rangeMaximumLabel";
			this.rangeMaximumLabel.Size = new System.Drawing.Size(46, 19);
			this.rangeMaximumLabel.TabIndex = 0;
			this.rangeMaximumLabel.Text = "Max:";
			this.rangeMaximumLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// valueTextBox
			// 
			this.valueTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
			this.valueTextBox.Location = new System.Drawing.Point(527, 30);
			this.valueTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.valueTextBox.Name = "valueTextBox";
			this.valueTextBox.ReadOnly = true;
			this.valueTextBox.Size = new System.Drawing.Size(116, 26);
			this.valueTextBox.TabIndex = 0;
			this.valueTextBox.TabStop = false;
			this.valueTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// valueLabel
			// 
			this.valueLabel.AutoSize = true;
			this.valueLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.valueLabel.Location = new System.Drawing.Point(454, 34);
			this.valueLabel.Margin = new System.Windows.Forms.Padding(0);
			this.valueLabel.Name = "valueLabel";
			this.valueLabel.Size = new System.Drawing.Size(73, 19);
			this.valueLabel.TabIndex = 0;
			this.valueLabel.Text = "Current:";
			this.valueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// rangeMinimumTextBox
			// 
			this.rangeMinimumTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
			this.rangeMinimumTextBox.Location = new System.Drawing.Point(55, 30);
			this.rangeMinimumTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.rangeMinimumTextBox.Name = "rangeMinimumTextBox";
			this.rangeMinimumTextBox.ReadOnly = true;
			this.rangeMinimumTextBox.Size = new System.Drawing.Size(116, 26);
			this.rangeMinimumTextBox.TabIndex = 0;
			this.rangeMinimumTextBox.TabStop = false;
			this.rangeMinimumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// rangeMinimumLabel
			// 
			this.rangeMinimumLabel.AutoSize = true;
			this.rangeMinimumLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rangeMinimumLabel.Location = new System.Drawing.Point(13, 34);
			this.rangeMinimumLabel.Margin = new System.Windows.Forms.Padding(0);
			this.rangeMinimumLabel.Name = "rangeMinimumLabel";
			this.rangeMinimumLabel.Size = new System.Drawing.Size(42, 19);
			this.rangeMinimumLabel.TabIndex = 0;
			this.rangeMinimumLabel.Text = "Min:";
			this.rangeMinimumLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// applyButton
			// 
			this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.applyButton.Location = new System.Drawing.Point(430, 668);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(96, 45);
			this.applyButton.TabIndex = 3;
			this.applyButton.Text = "Apply";
			this.applyButton.UseVisualStyleBackColor = true;
			this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
			// 
			// expressionInvalidLabel
			// 
			this.expressionInvalidLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.expressionInvalidLabel.ForeColor = System.Drawing.Color.Red;
			this.expressionInvalidLabel.Location = new System.Drawing.Point(127, 346);
			this.expressionInvalidLabel.Name = "expressionInvalidLabel";
			this.expressionInvalidLabel.Size = new System.Drawing.Size(524, 28);
			this.expressionInvalidLabel.TabIndex = 7;
			this.expressionInvalidLabel.Text = "[ Expression Status ]";
			// 
			// warningThresholdLabel
			// 
			this.warningThresholdLabel.AutoSize = true;
			this.warningThresholdLabel.Location = new System.Drawing.Point(9, 246);
			this.warningThresholdLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.warningThresholdLabel.Name = "warningThresholdLabel";
			this.warningThresholdLabel.Size = new System.Drawing.Size(116, 19);
			this.warningThresholdLabel.TabIndex = 11;
			this.warningThresholdLabel.Text = "Warn Thresh.:";
			this.warningThresholdLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// warningThresholdTextBox
			// 
			this.warningThresholdTextBox.Location = new System.Drawing.Point(127, 243);
			this.warningThresholdTextBox.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.warningThresholdTextBox.Name = "warningThresholdTextBox";
			this.warningThresholdTextBox.Size = new System.Drawing.Size(146, 26);
			this.warningThresholdTextBox.TabIndex = 9;
			this.warningThresholdTextBox.Tag = "Enter Warning Threshold (0.0-1.0)";
			this.warningThresholdTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			this.warningThresholdTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
			this.warningThresholdTextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
			// 
			// warningThresholdLimitsLabel
			// 
			this.warningThresholdLimitsLabel.AutoSize = true;
			this.warningThresholdLimitsLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.warningThresholdLimitsLabel.Location = new System.Drawing.Point(279, 247);
			this.warningThresholdLimitsLabel.Name = "warningThresholdLimitsLabel";
			this.warningThresholdLimitsLabel.Size = new System.Drawing.Size(72, 16);
			this.warningThresholdLimitsLabel.TabIndex = 8;
			this.warningThresholdLimitsLabel.Text = "( 0.0 - 1.0 )";
			this.warningThresholdLimitsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// historyGroupBox
			// 
			this.historyGroupBox.Controls.Add(this.statisticsMaximumTextBox);
			this.historyGroupBox.Controls.Add(this.statisticsResetButton);
			this.historyGroupBox.Controls.Add(this.statisticsMaximumLabel);
			this.historyGroupBox.Controls.Add(this.statisticsMinimumTextBox);
			this.historyGroupBox.Controls.Add(this.statisticsMinimumLabel);
			this.historyGroupBox.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.historyGroupBox.Location = new System.Drawing.Point(3, 13);
			this.historyGroupBox.Name = "historyGroupBox";
			this.historyGroupBox.Size = new System.Drawing.Size(662, 78);
			this.historyGroupBox.TabIndex = 0;
			this.historyGroupBox.TabStop = false;
			this.historyGroupBox.Text = "History";
			// 
			// statisticsMaximumTextBox
			// 
			this.statisticsMaximumTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
			this.statisticsMaximumTextBox.Location = new System.Drawing.Point(235, 30);
			this.statisticsMaximumTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.statisticsMaximumTextBox.Name = "statisticsMaximumTextBox";
			this.statisticsMaximumTextBox.ReadOnly = true;
			this.statisticsMaximumTextBox.Size = new System.Drawing.Size(116, 26);
			this.statisticsMaximumTextBox.TabIndex = 2;
			this.statisticsMaximumTextBox.TabStop = false;
			this.statisticsMaximumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// statisticsResetButton
			// 
			this.statisticsResetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.statisticsResetButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.statisticsResetButton.ImageKey = "Undo";
			this.statisticsResetButton.ImageList = this.iconImageList;
			this.statisticsResetButton.Location = new System.Drawing.Point(375, 17);
			this.statisticsResetButton.Name = "statisticsResetButton";
			this.statisticsResetButton.Size = new System.Drawing.Size(50, 50);
			this.statisticsResetButton.TabIndex = 3;
			this.toolTip.SetToolTip(this.statisticsResetButton, "Reset Statistics");
			this.statisticsResetButton.UseVisualStyleBackColor = true;
			this.statisticsResetButton.Click += new System.EventHandler(this.statisticsResetButton_Click);
			// 
			// statisticsMaximumLabel
			// 
			this.statisticsMaximumLabel.AutoSize = true;
			this.statisticsMaximumLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.statisticsMaximumLabel.Location = new System.Drawing.Point(189, 34);
			this.statisticsMaximumLabel.Margin = new System.Windows.Forms.Padding(0);
			this.statisticsMaximumLabel.Name = "statisticsMaximumLabel";
			this.statisticsMaximumLabel.Size = new System.Drawing.Size(46, 19);
			this.statisticsMaximumLabel.TabIndex = 0;
			this.statisticsMaximumLabel.Text = "Max:";
			this.statisticsMaximumLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// statisticsMinimumTextBox
			// 
			this.statisticsMinimumTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
			this.statisticsMinimumTextBox.Location = new System.Drawing.Point(57, 30);
			this.statisticsMinimumTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.statisticsMinimumTextBox.Name = "statisticsMinimumTextBox";
			this.statisticsMinimumTextBox.ReadOnly = true;
			this.statisticsMinimumTextBox.Size = new System.Drawing.Size(116, 26);
			this.statisticsMinimumTextBox.TabIndex = 1;
			this.statisticsMinimumTextBox.TabStop = false;
			this.statisticsMinimumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// statisticsMinimumLabel
			// 
			this.statisticsMinimumLabel.AutoSize = true;
			this.statisticsMinimumLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.statisticsMinimumLabel.Location = new System.Drawing.Point(15, 34);
			this.statisticsMinimumLabel.Margin = new System.Windows.Forms.Padding(0);
			this.statisticsMinimumLabel.Name = "statisticsMinimumLabel";
			this.statisticsMinimumLabel.Size = new System.Drawing.Size(42, 19);
			this.statisticsMinimumLabel.TabIndex = 0;
			this.statisticsMinimumLabel.Text = "Min:";
			this.statisticsMinimumLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// referenceButton
			// 
			this.referenceButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.referenceButton.ImageKey = "Zero";
			this.referenceButton.ImageList = this.iconImageList;
			this.referenceButton.Location = new System.Drawing.Point(256, 23);
			this.referenceButton.Name = "referenceButton";
			this.referenceButton.Size = new System.Drawing.Size(50, 50);
			this.referenceButton.TabIndex = 17;
			this.toolTip.SetToolTip(this.referenceButton, "Zero the Sensor");
			this.referenceButton.UseVisualStyleBackColor = true;
			this.referenceButton.Click += new System.EventHandler(this.referenceButton_Click);
			// 
			// constantDeleteButton
			// 
			this.constantDeleteButton.Enabled = false;
			this.constantDeleteButton.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
			this.constantDeleteButton.ImageKey = "(none)";
			this.constantDeleteButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.constantDeleteButton.Location = new System.Drawing.Point(590, 215);
			this.constantDeleteButton.Name = "constantDeleteButton";
			this.constantDeleteButton.Size = new System.Drawing.Size(55, 25);
			this.constantDeleteButton.TabIndex = 15;
			this.constantDeleteButton.Text = "Delete";
			this.toolTip.SetToolTip(this.constantDeleteButton, "Delete Constant");
			this.constantDeleteButton.UseVisualStyleBackColor = true;
			this.constantDeleteButton.Click += new System.EventHandler(this.constantButton_Click);
			// 
			// constantUpdateButton
			// 
			this.constantUpdateButton.Enabled = false;
			this.constantUpdateButton.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
			this.constantUpdateButton.ImageKey = "(none)";
			this.constantUpdateButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.constantUpdateButton.Location = new System.Drawing.Point(529, 215);
			this.constantUpdateButton.Name = "constantUpdateButton";
			this.constantUpdateButton.Size = new System.Drawing.Size(55, 25);
			this.constantUpdateButton.TabIndex = 14;
			this.constantUpdateButton.Text = "UpdateDataArchive";
			this.toolTip.SetToolTip(this.constantUpdateButton, "Create/UpdateDataArchive Constant");
			this.constantUpdateButton.UseVisualStyleBackColor = true;
			this.constantUpdateButton.Click += new System.EventHandler(this.constantButton_Click);
			// 
			// sensorReferenceUpdateButton
			// 
			this.sensorReferenceUpdateButton.Enabled = false;
			this.sensorReferenceUpdateButton.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
			this.sensorReferenceUpdateButton.ImageKey = "(none)";
			this.sensorReferenceUpdateButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.sensorReferenceUpdateButton.Location = new System.Drawing.Point(273, 312);
			this.sensorReferenceUpdateButton.Name = "sensorReferenceUpdateButton";
			this.sensorReferenceUpdateButton.Size = new System.Drawing.Size(55, 25);
			this.sensorReferenceUpdateButton.TabIndex = 24;
			this.sensorReferenceUpdateButton.Text = "UpdateDataArchive";
			this.toolTip.SetToolTip(this.sensorReferenceUpdateButton, "Create/UpdateDataArchive Constant");
			this.sensorReferenceUpdateButton.UseVisualStyleBackColor = true;
			this.sensorReferenceUpdateButton.Click += new System.EventHandler(this.referenceUpdateButton_Click);
			// 
			// parameterGroupBox
			// 
			this.parameterGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.parameterGroupBox.Controls.Add(this.constantUpdateButton);
			this.parameterGroupBox.Controls.Add(this.constantDeleteButton);
			this.parameterGroupBox.Controls.Add(this.constantValueTextBox);
			this.parameterGroupBox.Controls.Add(this.constantNameTextBox);
			this.parameterGroupBox.Controls.Add(this.constantListView);
			this.parameterGroupBox.Controls.Add(this.calculateRateOfChangeCheckBox);
			this.parameterGroupBox.Controls.Add(this.visibleCheckBox);
			this.parameterGroupBox.Controls.Add(this.warningThresholdLimitsLabel);
			this.parameterGroupBox.Controls.Add(this.isActiveCheckBox);
			this.parameterGroupBox.Controls.Add(this.warningThresholdTextBox);
			this.parameterGroupBox.Controls.Add(this.warningThresholdLabel);
			this.parameterGroupBox.Controls.Add(this.averageCountTextBox);
			this.parameterGroupBox.Controls.Add(this.numberOfAveragesLabel);
			this.parameterGroupBox.Controls.Add(this.idTextBox);
			this.parameterGroupBox.Controls.Add(this.limitMaximumErrorLabel);
			this.parameterGroupBox.Controls.Add(this.limitMinimumErrorLabel);
			this.parameterGroupBox.Controls.Add(this.measurementTypeComboBox);
			this.parameterGroupBox.Controls.Add(this.constantLabel);
			this.parameterGroupBox.Controls.Add(this.idLabel);
			this.parameterGroupBox.Controls.Add(this.typeLabel);
			this.parameterGroupBox.Controls.Add(this.expressionLabel);
			this.parameterGroupBox.Controls.Add(this.limitMaximumTextBox);
			this.parameterGroupBox.Controls.Add(this.expressionTextBox);
			this.parameterGroupBox.Controls.Add(this.limitMaximumLabel);
			this.parameterGroupBox.Controls.Add(this.limitMinimumLabel);
			this.parameterGroupBox.Controls.Add(this.limitMinimumTextBox);
			this.parameterGroupBox.Controls.Add(this.expressionInvalidLabel);
			this.parameterGroupBox.Controls.Add(this.groupComboBox);
			this.parameterGroupBox.Controls.Add(this.groupLabel);
			this.parameterGroupBox.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.parameterGroupBox.Location = new System.Drawing.Point(6, 88);
			this.parameterGroupBox.Name = "parameterGroupBox";
			this.parameterGroupBox.Size = new System.Drawing.Size(669, 382);
			this.parameterGroupBox.TabIndex = 2;
			this.parameterGroupBox.TabStop = false;
			this.parameterGroupBox.Text = "Parameters";
			// 
			// constantValueTextBox
			// 
			this.constantValueTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
			this.constantValueTextBox.Location = new System.Drawing.Point(514, 188);
			this.constantValueTextBox.Name = "constantValueTextBox";
			this.constantValueTextBox.Size = new System.Drawing.Size(130, 21);
			this.constantValueTextBox.TabIndex = 13;
			this.constantValueTextBox.Tag = "Constant Value";
			this.constantValueTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.constantValueTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			this.constantValueTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
			this.constantValueTextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
			// 
			// constantNameTextBox
			// 
			this.constantNameTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
			this.constantNameTextBox.Location = new System.Drawing.Point(394, 188);
			this.constantNameTextBox.Name = "constantNameTextBox";
			this.constantNameTextBox.Size = new System.Drawing.Size(114, 21);
			this.constantNameTextBox.TabIndex = 12;
			this.constantNameTextBox.Tag = "Constant Name";
			this.constantNameTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.constantNameTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			// 
			// constantListView
			// 
			this.constantListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.nameColumnHeader,
			this.valueColumnHeader});
			this.constantListView.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.constantListView.FullRowSelect = true;
			this.constantListView.GridLines = true;
			this.constantListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.constantListView.Location = new System.Drawing.Point(391, 45);
			this.constantListView.MultiSelect = false;
			this.constantListView.Name = "constantListView";
			this.constantListView.Size = new System.Drawing.Size(256, 135);
			this.constantListView.TabIndex = 11;
			this.constantListView.UseCompatibleStateImageBehavior = false;
			this.constantListView.View = System.Windows.Forms.View.Details;
			this.constantListView.SelectedIndexChanged += new System.EventHandler(this.constantListView_SelectedIndexChanged);
			// 
			// nameColumnHeader
			// 
			this.nameColumnHeader.Text = "Name";
			this.nameColumnHeader.Width = 117;
			// 
			// valueColumnHeader
			// 
			this.valueColumnHeader.Text = "Value";
			this.valueColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.valueColumnHeader.Width = 118;
			// 
			// calculateRateOfChangeCheckBox
			// 
			this.calculateRateOfChangeCheckBox.AutoSize = true;
			this.calculateRateOfChangeCheckBox.Location = new System.Drawing.Point(229, 23);
			this.calculateRateOfChangeCheckBox.Name = "calculateRateOfChangeCheckBox";
			this.calculateRateOfChangeCheckBox.Size = new System.Drawing.Size(148, 23);
			this.calculateRateOfChangeCheckBox.TabIndex = 2;
			this.calculateRateOfChangeCheckBox.Text = "Rate Of Change";
			this.calculateRateOfChangeCheckBox.UseVisualStyleBackColor = true;
			this.calculateRateOfChangeCheckBox.CheckedChanged += new System.EventHandler(this.calculateRateOfChangeCheckBox_CheckedChanged);
			// 
			// visibleCheckBox
			// 
			this.visibleCheckBox.AutoSize = true;
			this.visibleCheckBox.Location = new System.Drawing.Point(140, 23);
			this.visibleCheckBox.Name = "visibleCheckBox";
			this.visibleCheckBox.Size = new System.Drawing.Size(79, 23);
			this.visibleCheckBox.TabIndex = 1;
			this.visibleCheckBox.Text = "Visible";
			this.visibleCheckBox.UseVisualStyleBackColor = true;
			// 
			// averageCountTextBox
			// 
			this.averageCountTextBox.Location = new System.Drawing.Point(127, 150);
			this.averageCountTextBox.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.averageCountTextBox.Name = "averageCountTextBox";
			this.averageCountTextBox.Size = new System.Drawing.Size(146, 26);
			this.averageCountTextBox.TabIndex = 6;
			this.averageCountTextBox.Tag = "Enter Number Of Averages";
			this.averageCountTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			this.averageCountTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
			this.averageCountTextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
			// 
			// numberOfAveragesLabel
			// 
			this.numberOfAveragesLabel.AutoSize = true;
			this.numberOfAveragesLabel.Location = new System.Drawing.Point(26, 153);
			this.numberOfAveragesLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.numberOfAveragesLabel.Name = "numberOfAveragesLabel";
			this.numberOfAveragesLabel.Size = new System.Drawing.Size(98, 19);
			this.numberOfAveragesLabel.TabIndex = 13;
			this.numberOfAveragesLabel.Text = "# Averages:";
			this.numberOfAveragesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// limitMaximumErrorLabel
			// 
			this.limitMaximumErrorLabel.AutoSize = true;
			this.limitMaximumErrorLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.limitMaximumErrorLabel.ForeColor = System.Drawing.Color.Red;
			this.limitMaximumErrorLabel.Location = new System.Drawing.Point(279, 217);
			this.limitMaximumErrorLabel.Name = "limitMaximumErrorLabel";
			this.limitMaximumErrorLabel.Size = new System.Drawing.Size(60, 16);
			this.limitMaximumErrorLabel.TabIndex = 8;
			this.limitMaximumErrorLabel.Text = "( < min )";
			this.limitMaximumErrorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.limitMaximumErrorLabel.Visible = false;
			// 
			// limitMinimumErrorLabel
			// 
			this.limitMinimumErrorLabel.AutoSize = true;
			this.limitMinimumErrorLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.limitMinimumErrorLabel.ForeColor = System.Drawing.Color.Red;
			this.limitMinimumErrorLabel.Location = new System.Drawing.Point(279, 186);
			this.limitMinimumErrorLabel.Name = "limitMinimumErrorLabel";
			this.limitMinimumErrorLabel.Size = new System.Drawing.Size(64, 16);
			this.limitMinimumErrorLabel.TabIndex = 8;
			this.limitMinimumErrorLabel.Text = "( > max )";
			this.limitMinimumErrorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.limitMinimumErrorLabel.Visible = false;
			// 
			// constantLabel
			// 
			this.constantLabel.AutoSize = true;
			this.constantLabel.Location = new System.Drawing.Point(475, 22);
			this.constantLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.constantLabel.Name = "constantLabel";
			this.constantLabel.Size = new System.Drawing.Size(88, 19);
			this.constantLabel.TabIndex = 9;
			this.constantLabel.Text = "Constants";
			// 
			// groupComboBox
			// 
			this.groupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.groupComboBox.Location = new System.Drawing.Point(127, 86);
			this.groupComboBox.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.groupComboBox.Name = "groupComboBox";
			this.groupComboBox.Size = new System.Drawing.Size(146, 27);
			this.groupComboBox.TabIndex = 4;
			// 
			// groupLabel
			// 
			this.groupLabel.AutoSize = true;
			this.groupLabel.Location = new System.Drawing.Point(63, 89);
			this.groupLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.groupLabel.Name = "groupLabel";
			this.groupLabel.Size = new System.Drawing.Size(63, 19);
			this.groupLabel.TabIndex = 10;
			this.groupLabel.Text = "Group:";
			this.groupLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// referenceTextBox
			// 
			this.referenceTextBox.Location = new System.Drawing.Point(78, 35);
			this.referenceTextBox.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.referenceTextBox.Name = "referenceTextBox";
			this.referenceTextBox.Size = new System.Drawing.Size(172, 26);
			this.referenceTextBox.TabIndex = 16;
			this.referenceTextBox.Tag = "Enter Reference Value";
			this.referenceTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			this.referenceTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
			this.referenceTextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
			// 
			// offsetLabel
			// 
			this.offsetLabel.AutoSize = true;
			this.offsetLabel.Location = new System.Drawing.Point(18, 39);
			this.offsetLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.offsetLabel.Name = "offsetLabel";
			this.offsetLabel.Size = new System.Drawing.Size(60, 19);
			this.offsetLabel.TabIndex = 13;
			this.offsetLabel.Text = "Offset:";
			this.offsetLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// subExpressionIDLabel
			// 
			this.subExpressionIDLabel.AutoSize = true;
			this.subExpressionIDLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.subExpressionIDLabel.Location = new System.Drawing.Point(69, 23);
			this.subExpressionIDLabel.Name = "subExpressionIDLabel";
			this.subExpressionIDLabel.Size = new System.Drawing.Size(21, 16);
			this.subExpressionIDLabel.TabIndex = 8;
			this.subExpressionIDLabel.Text = "ID";
			this.subExpressionIDLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.setupTabPage);
			this.tabControl.Controls.Add(this.referenceTabPage);
			this.tabControl.Controls.Add(this.infoTabPage);
			this.tabControl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.tabControl.Location = new System.Drawing.Point(12, 12);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(694, 650);
			this.tabControl.TabIndex = 0;
			// 
			// setupTabPage
			// 
			this.setupTabPage.Controls.Add(this.groupBox1);
			this.setupTabPage.Controls.Add(this.parameterGroupBox);
			this.setupTabPage.Controls.Add(this.rangeGroupBox);
			this.setupTabPage.Location = new System.Drawing.Point(4, 28);
			this.setupTabPage.Name = "setupTabPage";
			this.setupTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.setupTabPage.Size = new System.Drawing.Size(686, 618);
			this.setupTabPage.TabIndex = 0;
			this.setupTabPage.Text = "Setup";
			this.setupTabPage.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.subExpression3IDTextBox);
			this.groupBox1.Controls.Add(this.subExpression2IDTextBox);
			this.groupBox1.Controls.Add(this.subExpression3TextBox);
			this.groupBox1.Controls.Add(this.subExpression1IDTextBox);
			this.groupBox1.Controls.Add(this.subExpression2TextBox);
			this.groupBox1.Controls.Add(this.subExpression1TextBox);
			this.groupBox1.Controls.Add(this.subExpression3CompensationTypeComboBox);
			this.groupBox1.Controls.Add(this.subExpression2CompensationTypeComboBox);
			this.groupBox1.Controls.Add(this.subExpression1CompensationTypeComboBox);
			this.groupBox1.Controls.Add(this.subExpressionCompensationLabel);
			this.groupBox1.Controls.Add(this.subExpressionLabel);
			this.groupBox1.Controls.Add(this.subExpressionIDLabel);
			this.groupBox1.Location = new System.Drawing.Point(6, 476);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(669, 136);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Sub-Expressions";
			// 
			// subExpression3IDTextBox
			// 
			this.subExpression3IDTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.subExpression3IDTextBox.Location = new System.Drawing.Point(8, 102);
			this.subExpression3IDTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.subExpression3IDTextBox.Name = "subExpression3IDTextBox";
			this.subExpression3IDTextBox.Size = new System.Drawing.Size(142, 21);
			this.subExpression3IDTextBox.TabIndex = 12;
			this.subExpression3IDTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			// 
			// subExpression2IDTextBox
			// 
			this.subExpression2IDTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.subExpression2IDTextBox.Location = new System.Drawing.Point(8, 74);
			this.subExpression2IDTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.subExpression2IDTextBox.Name = "subExpression2IDTextBox";
			this.subExpression2IDTextBox.Size = new System.Drawing.Size(142, 21);
			this.subExpression2IDTextBox.TabIndex = 11;
			this.subExpression2IDTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			// 
			// subExpression3TextBox
			// 
			this.subExpression3TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.subExpression3TextBox.Location = new System.Drawing.Point(158, 102);
			this.subExpression3TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.subExpression3TextBox.Name = "subExpression3TextBox";
			this.subExpression3TextBox.Size = new System.Drawing.Size(410, 21);
			this.subExpression3TextBox.TabIndex = 12;
			this.subExpression3TextBox.TextChanged += new System.EventHandler(this.subExpression1TextBox_TextChanged);
			// 
			// subExpression1IDTextBox
			// 
			this.subExpression1IDTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.subExpression1IDTextBox.Location = new System.Drawing.Point(8, 46);
			this.subExpression1IDTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.subExpression1IDTextBox.Name = "subExpression1IDTextBox";
			this.subExpression1IDTextBox.Size = new System.Drawing.Size(142, 21);
			this.subExpression1IDTextBox.TabIndex = 10;
			this.subExpression1IDTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			// 
			// subExpression2TextBox
			// 
			this.subExpression2TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.subExpression2TextBox.Location = new System.Drawing.Point(158, 74);
			this.subExpression2TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.subExpression2TextBox.Name = "subExpression2TextBox";
			this.subExpression2TextBox.Size = new System.Drawing.Size(410, 21);
			this.subExpression2TextBox.TabIndex = 11;
			this.subExpression2TextBox.TextChanged += new System.EventHandler(this.subExpression1TextBox_TextChanged);
			// 
			// subExpression1TextBox
			// 
			this.subExpression1TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.subExpression1TextBox.Location = new System.Drawing.Point(158, 46);
			this.subExpression1TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.subExpression1TextBox.Name = "subExpression1TextBox";
			this.subExpression1TextBox.Size = new System.Drawing.Size(410, 21);
			this.subExpression1TextBox.TabIndex = 10;
			this.subExpression1TextBox.TextChanged += new System.EventHandler(this.subExpression1TextBox_TextChanged);
			// 
			// subExpression3CompensationTypeComboBox
			// 
			this.subExpression3CompensationTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.subExpression3CompensationTypeComboBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.subExpression3CompensationTypeComboBox.Location = new System.Drawing.Point(576, 101);
			this.subExpression3CompensationTypeComboBox.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.subExpression3CompensationTypeComboBox.Name = "subExpression3CompensationTypeComboBox";
			this.subExpression3CompensationTypeComboBox.Size = new System.Drawing.Size(77, 23);
			this.subExpression3CompensationTypeComboBox.TabIndex = 1;
			this.subExpression3CompensationTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.subExpressionCompensationTypeComboBox_SelectedIndexChanged);
			// 
			// subExpression2CompensationTypeComboBox
			// 
			this.subExpression2CompensationTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.subExpression2CompensationTypeComboBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.subExpression2CompensationTypeComboBox.Location = new System.Drawing.Point(576, 73);
			this.subExpression2CompensationTypeComboBox.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.subExpression2CompensationTypeComboBox.Name = "subExpression2CompensationTypeComboBox";
			this.subExpression2CompensationTypeComboBox.Size = new System.Drawing.Size(77, 23);
			this.subExpression2CompensationTypeComboBox.TabIndex = 1;
			this.subExpression2CompensationTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.subExpressionCompensationTypeComboBox_SelectedIndexChanged);
			// 
			// subExpression1CompensationTypeComboBox
			// 
			this.subExpression1CompensationTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.subExpression1CompensationTypeComboBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.subExpression1CompensationTypeComboBox.Location = new System.Drawing.Point(576, 45);
			this.subExpression1CompensationTypeComboBox.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.subExpression1CompensationTypeComboBox.Name = "subExpression1CompensationTypeComboBox";
			this.subExpression1CompensationTypeComboBox.Size = new System.Drawing.Size(77, 23);
			this.subExpression1CompensationTypeComboBox.TabIndex = 1;
			this.subExpression1CompensationTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.subExpressionCompensationTypeComboBox_SelectedIndexChanged);
			// 
			// subExpressionCompensationLabel
			// 
			this.subExpressionCompensationLabel.AutoSize = true;
			this.subExpressionCompensationLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.subExpressionCompensationLabel.Location = new System.Drawing.Point(565, 23);
			this.subExpressionCompensationLabel.Name = "subExpressionCompensationLabel";
			this.subExpressionCompensationLabel.Size = new System.Drawing.Size(99, 16);
			this.subExpressionCompensationLabel.TabIndex = 8;
			this.subExpressionCompensationLabel.Text = "Compensation";
			this.subExpressionCompensationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// subExpressionLabel
			// 
			this.subExpressionLabel.AutoSize = true;
			this.subExpressionLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.subExpressionLabel.Location = new System.Drawing.Point(325, 23);
			this.subExpressionLabel.Name = "subExpressionLabel";
			this.subExpressionLabel.Size = new System.Drawing.Size(77, 16);
			this.subExpressionLabel.TabIndex = 8;
			this.subExpressionLabel.Text = "Expression";
			this.subExpressionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// referenceTabPage
			// 
			this.referenceTabPage.Controls.Add(this.transducerReferenceHistoryTextBox);
			this.referenceTabPage.Controls.Add(this.sensorReferenceHistoryTextBox);
			this.referenceTabPage.Controls.Add(this.transducerReferenceUpdateButton);
			this.referenceTabPage.Controls.Add(this.sensorReferenceUpdateButton);
			this.referenceTabPage.Controls.Add(this.transducerReferenceValueTextBox);
			this.referenceTabPage.Controls.Add(this.transducerReferenceNameTextBox);
			this.referenceTabPage.Controls.Add(this.sensorReferenceValueTextBox);
			this.referenceTabPage.Controls.Add(this.sensorReferenceNameTextBox);
			this.referenceTabPage.Controls.Add(this.sensorReferenceListView);
			this.referenceTabPage.Controls.Add(this.transducerReferenceListView);
			this.referenceTabPage.Controls.Add(this.transducerReferenceConstantHistoryLabel);
			this.referenceTabPage.Controls.Add(this.sensorReferenceConstantHistoryLabel);
			this.referenceTabPage.Controls.Add(this.sensorReferenceLabel);
			this.referenceTabPage.Controls.Add(this.transducerReferenceLabel);
			this.referenceTabPage.Controls.Add(this.label1);
			this.referenceTabPage.Controls.Add(this.offsetLabel);
			this.referenceTabPage.Controls.Add(this.referenceTextBox);
			this.referenceTabPage.Controls.Add(this.referenceButton);
			this.referenceTabPage.Location = new System.Drawing.Point(4, 28);
			this.referenceTabPage.Name = "referenceTabPage";
			this.referenceTabPage.Size = new System.Drawing.Size(686, 618);
			this.referenceTabPage.TabIndex = 3;
			this.referenceTabPage.Text = "Reference";
			this.referenceTabPage.UseVisualStyleBackColor = true;
			// 
			// transducerReferenceHistoryTextBox
			// 
			this.transducerReferenceHistoryTextBox.BackColor = System.Drawing.SystemColors.Window;
			this.transducerReferenceHistoryTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.transducerReferenceHistoryTextBox.Location = new System.Drawing.Point(360, 374);
			this.transducerReferenceHistoryTextBox.Multiline = true;
			this.transducerReferenceHistoryTextBox.Name = "transducerReferenceHistoryTextBox";
			this.transducerReferenceHistoryTextBox.ReadOnly = true;
			this.transducerReferenceHistoryTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.transducerReferenceHistoryTextBox.Size = new System.Drawing.Size(300, 231);
			this.transducerReferenceHistoryTextBox.TabIndex = 25;
			// 
			// sensorReferenceHistoryTextBox
			// 
			this.sensorReferenceHistoryTextBox.BackColor = System.Drawing.SystemColors.Window;
			this.sensorReferenceHistoryTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.sensorReferenceHistoryTextBox.Location = new System.Drawing.Point(360, 106);
			this.sensorReferenceHistoryTextBox.Multiline = true;
			this.sensorReferenceHistoryTextBox.Name = "sensorReferenceHistoryTextBox";
			this.sensorReferenceHistoryTextBox.ReadOnly = true;
			this.sensorReferenceHistoryTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.sensorReferenceHistoryTextBox.Size = new System.Drawing.Size(300, 231);
			this.sensorReferenceHistoryTextBox.TabIndex = 25;
			// 
			// transducerReferenceUpdateButton
			// 
			this.transducerReferenceUpdateButton.Enabled = false;
			this.transducerReferenceUpdateButton.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
			this.transducerReferenceUpdateButton.ImageKey = "(none)";
			this.transducerReferenceUpdateButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.transducerReferenceUpdateButton.Location = new System.Drawing.Point(273, 580);
			this.transducerReferenceUpdateButton.Name = "transducerReferenceUpdateButton";
			this.transducerReferenceUpdateButton.Size = new System.Drawing.Size(55, 25);
			this.transducerReferenceUpdateButton.TabIndex = 24;
			this.transducerReferenceUpdateButton.Text = "UpdateDataArchive";
			this.transducerReferenceUpdateButton.UseVisualStyleBackColor = true;
			this.transducerReferenceUpdateButton.Click += new System.EventHandler(this.referenceUpdateButton_Click);
			// 
			// transducerReferenceValueTextBox
			// 
			this.transducerReferenceValueTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
			this.transducerReferenceValueTextBox.Location = new System.Drawing.Point(148, 582);
			this.transducerReferenceValueTextBox.Name = "transducerReferenceValueTextBox";
			this.transducerReferenceValueTextBox.Size = new System.Drawing.Size(114, 21);
			this.transducerReferenceValueTextBox.TabIndex = 23;
			this.transducerReferenceValueTextBox.Tag = "Sensor Value";
			this.transducerReferenceValueTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.transducerReferenceValueTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			this.transducerReferenceValueTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
			this.transducerReferenceValueTextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
			// 
			// transducerReferenceNameTextBox
			// 
			this.transducerReferenceNameTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
			this.transducerReferenceNameTextBox.Location = new System.Drawing.Point(28, 582);
			this.transducerReferenceNameTextBox.Name = "transducerReferenceNameTextBox";
			this.transducerReferenceNameTextBox.ReadOnly = true;
			this.transducerReferenceNameTextBox.Size = new System.Drawing.Size(114, 21);
			this.transducerReferenceNameTextBox.TabIndex = 22;
			this.transducerReferenceNameTextBox.Tag = "Sensor Name";
			this.transducerReferenceNameTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// sensorReferenceValueTextBox
			// 
			this.sensorReferenceValueTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
			this.sensorReferenceValueTextBox.Location = new System.Drawing.Point(148, 314);
			this.sensorReferenceValueTextBox.Name = "sensorReferenceValueTextBox";
			this.sensorReferenceValueTextBox.Size = new System.Drawing.Size(114, 21);
			this.sensorReferenceValueTextBox.TabIndex = 21;
			this.sensorReferenceValueTextBox.Tag = "FBG Value";
			this.sensorReferenceValueTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.sensorReferenceValueTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
			this.sensorReferenceValueTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
			this.sensorReferenceValueTextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
			// 
			// sensorReferenceNameTextBox
			// 
			this.sensorReferenceNameTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
			this.sensorReferenceNameTextBox.Location = new System.Drawing.Point(28, 314);
			this.sensorReferenceNameTextBox.Name = "sensorReferenceNameTextBox";
			this.sensorReferenceNameTextBox.ReadOnly = true;
			this.sensorReferenceNameTextBox.Size = new System.Drawing.Size(114, 21);
			this.sensorReferenceNameTextBox.TabIndex = 20;
			this.sensorReferenceNameTextBox.Tag = "FBG Name";
			this.sensorReferenceNameTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// sensorReferenceListView
			// 
			this.sensorReferenceListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader3,
			this.columnHeader4});
			this.sensorReferenceListView.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.sensorReferenceListView.FullRowSelect = true;
			this.sensorReferenceListView.GridLines = true;
			this.sensorReferenceListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.sensorReferenceListView.HideSelection = false;
			this.sensorReferenceListView.Location = new System.Drawing.Point(28, 106);
			this.sensorReferenceListView.MultiSelect = false;
			this.sensorReferenceListView.Name = "sensorReferenceListView";
			this.sensorReferenceListView.Size = new System.Drawing.Size(300, 200);
			this.sensorReferenceListView.TabIndex = 19;
			this.sensorReferenceListView.UseCompatibleStateImageBehavior = false;
			this.sensorReferenceListView.View = System.Windows.Forms.View.Details;
			this.sensorReferenceListView.SelectedIndexChanged += new System.EventHandler(this.sensorReferenceListView_SelectedIndexChanged);
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Name";
			this.columnHeader3.Width = 161;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Value";
			this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader4.Width = 118;
			// 
			// transducerReferenceListView
			// 
			this.transducerReferenceListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2});
			this.transducerReferenceListView.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.transducerReferenceListView.FullRowSelect = true;
			this.transducerReferenceListView.GridLines = true;
			this.transducerReferenceListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.transducerReferenceListView.HideSelection = false;
			this.transducerReferenceListView.Location = new System.Drawing.Point(28, 374);
			this.transducerReferenceListView.MultiSelect = false;
			this.transducerReferenceListView.Name = "transducerReferenceListView";
			this.transducerReferenceListView.Size = new System.Drawing.Size(300, 200);
			this.transducerReferenceListView.TabIndex = 19;
			this.transducerReferenceListView.UseCompatibleStateImageBehavior = false;
			this.transducerReferenceListView.View = System.Windows.Forms.View.Details;
			this.transducerReferenceListView.SelectedIndexChanged += new System.EventHandler(this.transducerReferenceListView_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Name";
			this.columnHeader1.Width = 161;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader2.Width = 118;
			// 
			// transducerReferenceConstantHistoryLabel
			// 
			this.transducerReferenceConstantHistoryLabel.AutoSize = true;
			this.transducerReferenceConstantHistoryLabel.Location = new System.Drawing.Point(461, 351);
			this.transducerReferenceConstantHistoryLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.transducerReferenceConstantHistoryLabel.Name = "transducerReferenceConstantHistoryLabel";
			this.transducerReferenceConstantHistoryLabel.Size = new System.Drawing.Size(98, 19);
			this.transducerReferenceConstantHistoryLabel.TabIndex = 18;
			this.transducerReferenceConstantHistoryLabel.Text = "Past Values";
			// 
			// sensorReferenceConstantHistoryLabel
			// 
			this.sensorReferenceConstantHistoryLabel.AutoSize = true;
			this.sensorReferenceConstantHistoryLabel.Location = new System.Drawing.Point(461, 83);
			this.sensorReferenceConstantHistoryLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.sensorReferenceConstantHistoryLabel.Name = "sensorReferenceConstantHistoryLabel";
			this.sensorReferenceConstantHistoryLabel.Size = new System.Drawing.Size(98, 19);
			this.sensorReferenceConstantHistoryLabel.TabIndex = 18;
			this.sensorReferenceConstantHistoryLabel.Text = "Past Values";
			// 
			// sensorReferenceLabel
			// 
			this.sensorReferenceLabel.AutoSize = true;
			this.sensorReferenceLabel.Location = new System.Drawing.Point(157, 83);
			this.sensorReferenceLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.sensorReferenceLabel.Name = "sensorReferenceLabel";
			this.sensorReferenceLabel.Size = new System.Drawing.Size(43, 19);
			this.sensorReferenceLabel.TabIndex = 18;
			this.sensorReferenceLabel.Text = "FBG/Accelerometer";
			// 
			// transducerReferenceLabel
			// 
			this.transducerReferenceLabel.AutoSize = true;
			this.transducerReferenceLabel.Location = new System.Drawing.Point(146, 351);
			this.transducerReferenceLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.transducerReferenceLabel.Name = "transducerReferenceLabel";
			this.transducerReferenceLabel.Size = new System.Drawing.Size(64, 19);
			this.transducerReferenceLabel.TabIndex = 18;
			this.transducerReferenceLabel.Text = "Sensor";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(316, 39);
			this.label1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(222, 19);
			this.label1.TabIndex = 13;
			this.label1.Text = "-- NOT SAME AS ZEROING --";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// infoTabPage
			// 
			this.infoTabPage.Controls.Add(this.historyGroupBox);
			this.infoTabPage.Controls.Add(this.groupBox2);
			this.infoTabPage.Location = new System.Drawing.Point(4, 28);
			this.infoTabPage.Name = "infoTabPage";
			this.infoTabPage.Size = new System.Drawing.Size(686, 618);
			this.infoTabPage.TabIndex = 2;
			this.infoTabPage.Text = "Info";
			this.infoTabPage.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.descriptionTextBox);
			this.groupBox2.Controls.Add(this.nameLabel);
			this.groupBox2.Controls.Add(this.nameTextBox);
			this.groupBox2.Controls.Add(this.descriptionLabel);
			this.groupBox2.Location = new System.Drawing.Point(3, 97);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(662, 325);
			this.groupBox2.TabIndex = 12;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Information";
			// 
			// descriptionTextBox
			// 
			this.descriptionTextBox.Location = new System.Drawing.Point(154, 77);
			this.descriptionTextBox.Multiline = true;
			this.descriptionTextBox.Name = "descriptionTextBox";
			this.descriptionTextBox.Size = new System.Drawing.Size(464, 217);
			this.descriptionTextBox.TabIndex = 1;
			this.descriptionTextBox.Tag = "Enter Sensor Description";
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.Location = new System.Drawing.Point(89, 45);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(59, 19);
			this.nameLabel.TabIndex = 11;
			this.nameLabel.Text = "Name:";
			this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(154, 42);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(197, 26);
			this.nameTextBox.TabIndex = 0;
			this.nameTextBox.Tag = "Enter Sensor Name";
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.AutoSize = true;
			this.descriptionLabel.Location = new System.Drawing.Point(45, 80);
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size(103, 19);
			this.descriptionLabel.TabIndex = 11;
			this.descriptionLabel.Text = "Description:";
			this.descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// EditTransducerForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(223)))), ((int)(((byte)(227)))));
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(716, 725);
			this.ControlBox = false;
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.applyButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Margin = new System.Windows.Forms.Padding(6);
			this.Name = "EditTransducerForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = " Edit Sensor";
			this.rangeGroupBox.ResumeLayout(false);
			this.rangeGroupBox.PerformLayout();
			this.historyGroupBox.ResumeLayout(false);
			this.historyGroupBox.PerformLayout();
			this.parameterGroupBox.ResumeLayout(false);
			this.parameterGroupBox.PerformLayout();
			this.tabControl.ResumeLayout(false);
			this.setupTabPage.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.referenceTabPage.ResumeLayout(false);
			this.referenceTabPage.PerformLayout();
			this.infoTabPage.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label idLabel;
		private System.Windows.Forms.TextBox idTextBox;
		private System.Windows.Forms.Label expressionLabel;
		private System.Windows.Forms.TextBox expressionTextBox;
		private System.Windows.Forms.Label limitMinimumLabel;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label limitMaximumLabel;
		private System.Windows.Forms.TextBox limitMaximumTextBox;
		private System.Windows.Forms.TextBox limitMinimumTextBox;
		private System.Windows.Forms.Label typeLabel;
		private System.Windows.Forms.ComboBox measurementTypeComboBox;
		private System.Windows.Forms.CheckBox isActiveCheckBox;
		private System.Windows.Forms.GroupBox rangeGroupBox;
		private System.Windows.Forms.Label rangeMinimumLabel;
		private System.Windows.Forms.Label rangeMaximumLabel;
		private System.Windows.Forms.TextBox rangeMinimumTextBox;
		private System.Windows.Forms.TextBox rangeMaximumTextBox;
		private System.Windows.Forms.Button rangeToLimitsButton;
		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.Label expressionInvalidLabel;
		private System.Windows.Forms.Label warningThresholdLabel;
		private System.Windows.Forms.TextBox warningThresholdTextBox;
		private System.Windows.Forms.Label warningThresholdLimitsLabel;
		private System.Windows.Forms.GroupBox historyGroupBox;
		private System.Windows.Forms.TextBox statisticsMaximumTextBox;
		private System.Windows.Forms.Label statisticsMaximumLabel;
		private System.Windows.Forms.TextBox statisticsMinimumTextBox;
		private System.Windows.Forms.Label statisticsMinimumLabel;
		private System.Windows.Forms.ImageList iconImageList;
		private System.Windows.Forms.Button statisticsResetButton;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.TextBox valueTextBox;
		private System.Windows.Forms.Label valueLabel;
		private System.Windows.Forms.GroupBox parameterGroupBox;
		private System.Windows.Forms.Label limitMaximumErrorLabel;
		private System.Windows.Forms.Label limitMinimumErrorLabel;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage setupTabPage;
		private System.Windows.Forms.TabPage infoTabPage;
		private System.Windows.Forms.TextBox descriptionTextBox;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.CheckBox visibleCheckBox;
		private System.Windows.Forms.CheckBox calculateRateOfChangeCheckBox;
		private System.Windows.Forms.TextBox averageCountTextBox;
		private System.Windows.Forms.Label numberOfAveragesLabel;
		private System.Windows.Forms.Button referenceButton;
		private System.Windows.Forms.TabPage referenceTabPage;
		private System.Windows.Forms.TextBox referenceTextBox;
		private System.Windows.Forms.Label offsetLabel;
		private System.Windows.Forms.ListView constantListView;
		private System.Windows.Forms.ColumnHeader nameColumnHeader;
		private System.Windows.Forms.ColumnHeader valueColumnHeader;
		private System.Windows.Forms.Label constantLabel;
		private System.Windows.Forms.TextBox constantNameTextBox;
		private System.Windows.Forms.Button constantDeleteButton;
		private System.Windows.Forms.TextBox constantValueTextBox;
		private System.Windows.Forms.Button constantUpdateButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label subExpressionIDLabel;
		private System.Windows.Forms.TextBox subExpression3TextBox;
		private System.Windows.Forms.TextBox subExpression2TextBox;
		private System.Windows.Forms.TextBox subExpression1TextBox;
		private System.Windows.Forms.ComboBox subExpression3CompensationTypeComboBox;
		private System.Windows.Forms.ComboBox subExpression2CompensationTypeComboBox;
		private System.Windows.Forms.ComboBox subExpression1CompensationTypeComboBox;
		private System.Windows.Forms.TextBox subExpression3IDTextBox;
		private System.Windows.Forms.TextBox subExpression2IDTextBox;
		private System.Windows.Forms.TextBox subExpression1IDTextBox;
		private System.Windows.Forms.Label subExpressionCompensationLabel;
		private System.Windows.Forms.Label subExpressionLabel;
		private System.Windows.Forms.ComboBox groupComboBox;
		private System.Windows.Forms.Label groupLabel;
		private System.Windows.Forms.ListView transducerReferenceListView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Label transducerReferenceLabel;
		private System.Windows.Forms.ListView sensorReferenceListView;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.Label sensorReferenceLabel;
		private System.Windows.Forms.TextBox transducerReferenceValueTextBox;
		private System.Windows.Forms.TextBox transducerReferenceNameTextBox;
		private System.Windows.Forms.TextBox sensorReferenceValueTextBox;
		private System.Windows.Forms.TextBox sensorReferenceNameTextBox;
		private System.Windows.Forms.Button transducerReferenceUpdateButton;
		private System.Windows.Forms.Button sensorReferenceUpdateButton;
		private System.Windows.Forms.TextBox sensorReferenceHistoryTextBox;
		private System.Windows.Forms.TextBox transducerReferenceHistoryTextBox;
		private System.Windows.Forms.Label transducerReferenceConstantHistoryLabel;
		private System.Windows.Forms.Label sensorReferenceConstantHistoryLabel;
		private System.Windows.Forms.Label label1;
	}
}
