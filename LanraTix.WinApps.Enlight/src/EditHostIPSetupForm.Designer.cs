namespace LanraTix.WinApps.Enlight
{
  public partial class EditHostIPSetupForm : EnlightFormBase
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Label ipAddressLabel;
    private System.Windows.Forms.TextBox ipAddressTextBox;
    private System.Windows.Forms.Label portLabel;
    private System.Windows.Forms.TextBox subnetMaskTextBox;
    private System.Windows.Forms.Label timeoutLabel;
    private System.Windows.Forms.TextBox defaultGatewayTextBox;
    private System.Windows.Forms.ImageList iconImageList;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.CheckBox dhcpCheckBox;
    private System.Windows.Forms.Label machineNameLabel;
    private System.Windows.Forms.TextBox machineNameTextBox;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanraTix.WinApps.Enlight.EditHostIPSetupForm));
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.ipAddressLabel = new System.Windows.Forms.Label();
      this.ipAddressTextBox = new System.Windows.Forms.TextBox();
      this.portLabel = new System.Windows.Forms.Label();
      this.subnetMaskTextBox = new System.Windows.Forms.TextBox();
      this.timeoutLabel = new System.Windows.Forms.Label();
      this.defaultGatewayTextBox = new System.Windows.Forms.TextBox();
      this.iconImageList = new System.Windows.Forms.ImageList(this.components);
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.dhcpCheckBox = new System.Windows.Forms.CheckBox();
      this.machineNameLabel = new System.Windows.Forms.Label();
      this.machineNameTextBox = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // cancelButton
      //
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(153, 338);
      this.cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(96, 45);
      this.cancelButton.TabIndex = 6;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // okButton
      // 
      this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Location = new System.Drawing.Point(51, 338);
      this.okButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(96, 45);
      this.okButton.TabIndex = 5;
      this.okButton.Text = "OK";
      this.okButton.UseVisualStyleBackColor = true;
      // 
      // ipAddressLabel
      // 
      this.ipAddressLabel.Location = new System.Drawing.Point(64, 66);
      this.ipAddressLabel.Name = "ipAddressLabel";
      this.ipAddressLabel.Size = new System.Drawing.Size(172, 19);
      this.ipAddressLabel.TabIndex = 12;
      this.ipAddressLabel.Text = "IP Address";
      this.ipAddressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // ipAddressTextBox
      // 
      this.ipAddressTextBox.Location = new System.Drawing.Point(64, 88);
      this.ipAddressTextBox.Name = "ipAddressTextBox";
      this.ipAddressTextBox.Size = new System.Drawing.Size(172, 26);
      this.ipAddressTextBox.TabIndex = 1;
      this.ipAddressTextBox.Tag = "Enter Host IP Address";
      this.ipAddressTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.ipAddressTextBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
      this.ipAddressTextBox.Leave += new System.EventHandler(this.textBox_Leave);
      // 
      // portLabel
      // 
      this.portLabel.Location = new System.Drawing.Point(64, 127);
      this.portLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
      this.portLabel.Name = "portLabel";
      this.portLabel.Size = new System.Drawing.Size(172, 19);
      this.portLabel.TabIndex = 12;
      this.portLabel.Text = "Subnet Mask";
      this.portLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // subnetMaskTextBox
      // 
      this.subnetMaskTextBox.Location = new System.Drawing.Point(64, 149);
      this.subnetMaskTextBox.Name = "subnetMaskTextBox";
      this.subnetMaskTextBox.Size = new System.Drawing.Size(172, 26);
      this.subnetMaskTextBox.TabIndex = 2;
      this.subnetMaskTextBox.Tag = "Enter Host Subnet Mask";
      this.subnetMaskTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.subnetMaskTextBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
      this.subnetMaskTextBox.Leave += new System.EventHandler(this.textBox_Leave);
      // 
      // timeoutLabel
      // 
      this.timeoutLabel.Location = new System.Drawing.Point(64, 188);
      this.timeoutLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
      this.timeoutLabel.Name = "timeoutLabel";
      this.timeoutLabel.Size = new System.Drawing.Size(172, 19);
      this.timeoutLabel.TabIndex = 12;
      this.timeoutLabel.Text = "Default Gateway";
      this.timeoutLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // defaultGatewayTextBox
      // 
      this.defaultGatewayTextBox.Location = new System.Drawing.Point(64, 210);
      this.defaultGatewayTextBox.Name = "defaultGatewayTextBox";
      this.defaultGatewayTextBox.Size = new System.Drawing.Size(172, 26);
      this.defaultGatewayTextBox.TabIndex = 3;
      this.defaultGatewayTextBox.Tag = "Enter Default Gateway";
      this.defaultGatewayTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.defaultGatewayTextBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
      this.defaultGatewayTextBox.Leave += new System.EventHandler(this.textBox_Leave);
      // 
      // iconImageList
      // 
      this.iconImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iconImageList.ImageStream")));
      this.iconImageList.TransparentColor = System.Drawing.Color.White;
      this.iconImageList.Images.SetKeyName(0, "Test");
      // 
      // dhcpCheckBox
      // 
      this.dhcpCheckBox.AutoSize = true;
      this.dhcpCheckBox.Location = new System.Drawing.Point(79, 23);
      this.dhcpCheckBox.Name = "dhcpCheckBox";
      this.dhcpCheckBox.Size = new System.Drawing.Size(142, 23);
      this.dhcpCheckBox.TabIndex = 0;
      this.dhcpCheckBox.Text = "DHCP Enabled";
      this.dhcpCheckBox.UseVisualStyleBackColor = true;
      this.dhcpCheckBox.CheckedChanged += new System.EventHandler(this.dhcpCheckBox_CheckedChanged);
      // 
      // machineNameLabel
      // 
      this.machineNameLabel.Location = new System.Drawing.Point(64, 249);
      this.machineNameLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
      this.machineNameLabel.Name = "machineNameLabel";
      this.machineNameLabel.Size = new System.Drawing.Size(172, 19);
      this.machineNameLabel.TabIndex = 12;
      this.machineNameLabel.Text = "Machine Name";
      this.machineNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // machineNameTextBox
      // 
      this.machineNameTextBox.Location = new System.Drawing.Point(64, 271);
      this.machineNameTextBox.Name = "machineNameTextBox";
      this.machineNameTextBox.Size = new System.Drawing.Size(172, 26);
      this.machineNameTextBox.TabIndex = 4;
      this.machineNameTextBox.Tag = "Enter Machine Name";
      this.machineNameTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.machineNameTextBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
      this.machineNameTextBox.Leave += new System.EventHandler(this.textBox_Leave);
      // 
      // EditHostIPSetupForm
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(223)))), ((int)(((byte)(227)))));
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(300, 402);
      this.ControlBox = false;
      this.Controls.Add(this.dhcpCheckBox);
      this.Controls.Add(this.machineNameTextBox);
      this.Controls.Add(this.defaultGatewayTextBox);
      this.Controls.Add(this.subnetMaskTextBox);
      this.Controls.Add(this.machineNameLabel);
      this.Controls.Add(this.ipAddressTextBox);
      this.Controls.Add(this.timeoutLabel);
      this.Controls.Add(this.portLabel);
      this.Controls.Add(this.ipAddressLabel);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
      this.Name = "EditHostIPSetupForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = " Enter Host IP Connection Parameters";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
