namespace LanraTix.WinApps.Enlight
{
  public partial class EditHostDateTimeForm : EnlightFormBase
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.ImageList iconImageList;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.TextBox monthTextBox;
    private System.Windows.Forms.TextBox dayTextBox;
    private System.Windows.Forms.TextBox yearTextBox;
    private System.Windows.Forms.Label dateSlash1Label;
    private System.Windows.Forms.Label dateSlash2Label;
    private System.Windows.Forms.Label dateLabel;
    private System.Windows.Forms.TextBox hourTextBox;
    private System.Windows.Forms.TextBox minuteTextBox;
    private System.Windows.Forms.Label timeColonLabel;
    private System.Windows.Forms.Label timeLabel;
    private System.Windows.Forms.ComboBox timeZoneComboBox;
    private System.Windows.Forms.Label label1;
  
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  
    #region Windows Form Designer generated code
  
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanraTix.WinApps.Enlight.EditHostDateTimeForm));
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.iconImageList = new System.Windows.Forms.ImageList(this.components);
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.monthTextBox = new System.Windows.Forms.TextBox();
      this.dayTextBox = new System.Windows.Forms.TextBox();
      this.yearTextBox = new System.Windows.Forms.TextBox();
      this.dateSlash1Label = new System.Windows.Forms.Label();
      this.dateSlash2Label = new System.Windows.Forms.Label();
      this.dateLabel = new System.Windows.Forms.Label();
      this.hourTextBox = new System.Windows.Forms.TextBox();
      this.minuteTextBox = new System.Windows.Forms.TextBox();
      this.timeColonLabel = new System.Windows.Forms.Label();
      this.timeLabel = new System.Windows.Forms.Label();
      this.timeZoneComboBox = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(205, 249);
      this.cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(96, 45);
      this.cancelButton.TabIndex = 7;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // okButton
      // 
      this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Location = new System.Drawing.Point(103, 249);
      this.okButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(96, 45);
      this.okButton.TabIndex = 6;
      this.okButton.Text = "OK";
      this.okButton.UseVisualStyleBackColor = true;
      // 
      // iconImageList
      // 
      this.iconImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iconImageList.ImageStream")));
      this.iconImageList.TransparentColor = System.Drawing.Color.White;
      this.iconImageList.Images.SetKeyName(0, "Test");
      // 
      // monthTextBox
      // 
      this.monthTextBox.Location = new System.Drawing.Point(107, 115);
      this.monthTextBox.Name = "monthTextBox";
      this.monthTextBox.Size = new System.Drawing.Size(40, 26);
      this.monthTextBox.TabIndex = 1;
      this.monthTextBox.Tag = "Enter Month";
      this.monthTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.monthTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
      this.monthTextBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
      this.monthTextBox.Leave += new System.EventHandler(this.textBox_Leave);
      // 
      // dayTextBox
      // 
      this.dayTextBox.Location = new System.Drawing.Point(172, 115);
      this.dayTextBox.Name = "dayTextBox";
      this.dayTextBox.Size = new System.Drawing.Size(40, 26);
      this.dayTextBox.TabIndex = 2;
      this.dayTextBox.Tag = "Enter Day";
      this.dayTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.dayTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
      this.dayTextBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
      this.dayTextBox.Leave += new System.EventHandler(this.textBox_Leave);
      // 
      // yearTextBox
      // 
      this.yearTextBox.Location = new System.Drawing.Point(237, 115);
      this.yearTextBox.Name = "yearTextBox";
      this.yearTextBox.Size = new System.Drawing.Size(60, 26);
      this.yearTextBox.TabIndex = 3;
      this.yearTextBox.Tag = "Enter Year";
      this.yearTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.yearTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
      this.yearTextBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
      this.yearTextBox.Leave += new System.EventHandler(this.textBox_Leave);
      // 
      // dateSlash1Label
      // 
      this.dateSlash1Label.AutoSize = true;
      this.dateSlash1Label.Location = new System.Drawing.Point(153, 119);
      this.dateSlash1Label.Name = "dateSlash1Label";
      this.dateSlash1Label.Size = new System.Drawing.Size(13, 19);
      this.dateSlash1Label.TabIndex = 7;
      this.dateSlash1Label.Text = "/";
      // 
      // dateSlash2Label
      // 
      this.dateSlash2Label.AutoSize = true;
      this.dateSlash2Label.Location = new System.Drawing.Point(218, 119);
      this.dateSlash2Label.Name = "dateSlash2Label";
      this.dateSlash2Label.Size = new System.Drawing.Size(13, 19);
      this.dateSlash2Label.TabIndex = 7;
      this.dateSlash2Label.Text = "/";
      // 
      // dateLabel
      // 
      this.dateLabel.Location = new System.Drawing.Point(107, 88);
      this.dateLabel.Name = "dateLabel";
      this.dateLabel.Size = new System.Drawing.Size(190, 19);
      this.dateLabel.TabIndex = 7;
      this.dateLabel.Text = "Date";
      this.dateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // hourTextBox
      // 
      this.hourTextBox.Location = new System.Drawing.Point(150, 194);
      this.hourTextBox.Name = "hourTextBox";
      this.hourTextBox.Size = new System.Drawing.Size(40, 26);
      this.hourTextBox.TabIndex = 4;
      this.hourTextBox.Tag = "Enter Hour ";
      this.hourTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.hourTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
      this.hourTextBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
      this.hourTextBox.Leave += new System.EventHandler(this.textBox_Leave);
      // 
      // minuteTextBox
      // 
      this.minuteTextBox.Location = new System.Drawing.Point(215, 194);
      this.minuteTextBox.Name = "minuteTextBox";
      this.minuteTextBox.Size = new System.Drawing.Size(40, 26);
      this.minuteTextBox.TabIndex = 5;
      this.minuteTextBox.Tag = "Enter Minutes";
      this.minuteTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.minuteTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
      this.minuteTextBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
      this.minuteTextBox.Leave += new System.EventHandler(this.textBox_Leave);
      // 
      // timeColonLabel
      // 
      this.timeColonLabel.AutoSize = true;
      this.timeColonLabel.Location = new System.Drawing.Point(196, 198);
      this.timeColonLabel.Name = "timeColonLabel";
      this.timeColonLabel.Size = new System.Drawing.Size(15, 19);
      this.timeColonLabel.TabIndex = 7;
      this.timeColonLabel.Text = ":";
      // 
      // timeLabel
      // 
      this.timeLabel.Location = new System.Drawing.Point(107, 167);
      this.timeLabel.Name = "timeLabel";
      this.timeLabel.Size = new System.Drawing.Size(190, 19);
      this.timeLabel.TabIndex = 7;
      this.timeLabel.Text = "Time";
      this.timeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // timeZoneComboBox
      // 
      this.timeZoneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.timeZoneComboBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.timeZoneComboBox.FormattingEnabled = true;
      this.timeZoneComboBox.Location = new System.Drawing.Point(12, 43);
      this.timeZoneComboBox.Name = "timeZoneComboBox";
      this.timeZoneComboBox.Size = new System.Drawing.Size(380, 23);
      this.timeZoneComboBox.TabIndex = 0;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(12, 16);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(380, 19);
      this.label1.TabIndex = 7;
      this.label1.Text = "Time Zone";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // EditHostDateTimeForm
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(223)))), ((int)(((byte)(227)))));
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(404, 313);
      this.ControlBox = false;
      this.Controls.Add(this.dateSlash2Label);
      this.Controls.Add(this.timeLabel);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.dateLabel);
      this.Controls.Add(this.timeColonLabel);
      this.Controls.Add(this.dateSlash1Label);
      this.Controls.Add(this.yearTextBox);
      this.Controls.Add(this.minuteTextBox);
      this.Controls.Add(this.hourTextBox);
      this.Controls.Add(this.dayTextBox);
      this.Controls.Add(this.monthTextBox);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.timeZoneComboBox);
      this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
      this.Name = "EditHostDateTimeForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = " Enter Date and Time";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
    #endregion
}
