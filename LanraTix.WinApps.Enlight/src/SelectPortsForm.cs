/*
 * Shows a fixed dialog with a 4-by-4 grid of port labels and check boxes for one module, with OK
 * and Cancel buttons that set the matching DialogResult. The internal constructor stores the
 * module, writes each label's text from the module's channel ports and ticks the box of the port
 * passed in. OnLoad then shows, hides or greys out each pair and shrinks the form by the unused
 * rows. Both buttons and SelectedPorts map a port to its controls through PortNumber - 1.
 * SelectedPorts reads the check boxes each time it is called.
 */
#region Using Directives

using System;
using System.Windows.Forms;

#endregion Using Directives

namespace LanraTix.WinApps.Enlight
{
	//******************************************************************
	public class SelectPortsForm : EnlightFormBase
	{
		#region Private Constants

		/// <summary>
		/// Matches the 50-pixel step between label rows in the designer layout (Y of 6, 56, 106,
		/// 156); OnLoad removes this much height for each unused row.
		/// </summary>
		private const int mRowHeight = 50;

		#endregion Private Constants

		#region Private Variables

		/// <summary>
		/// Set only by the internal constructor; every other member reads its Ports, so the private
		/// constructor alone leaves the form unusable.
		/// </summary>
		private Instrumentation.Module.DortevikModuleBase mModule;

		/// <summary>
		/// Both arrays list controls in designer order, so index n holds the controls for
		/// PortNumber n + 1.
		/// </summary>
		private Label[] mPortLabels;
		private CheckBox[] mPortCheckBoxes;

		#endregion Private Variables

		#region Constructors

		//========================================================
		private SelectPortsForm( bool touchScreenEnabled )
			: base( touchScreenEnabled )
		{
			// This must run before the chained constructor body, because the channel fields stay
			// null until the designer code creates them.
			InitializeComponent();
		}

		//========================================================
		internal SelectPortsForm(
			Instrumentation.Module.DortevikModuleBase module,
			LanraTix.Instrumentation.Module.Port selectedPort,
			bool touchScreenEnabled )
			: this( touchScreenEnabled )
		{
			mModule = module;
			mPortLabels =
				new Label[] { channel1Label, channel2Label, channel3Label, channel4Label, channel5Label, channel6Label, channel7Label, channel8Label, 
					channel9Label, channel10Label, channel11Label, channel12Label, channel13Label, channel14Label, channel15Label, channel16Label };
			// Index i reads Channels[i % MaxChannelCount].Ports[i / MaxPortCount]; with four
			// channels of four ports, i = 6 gives Channels[2].Ports[1]. A product above 16 runs
			// past the label array and throws IndexOutOfRangeException.
			for( int channelIndex = 0; channelIndex < Instrumentation.Module.Channel.MaxChannelCount * Instrumentation.Module.Port.MaxPortCount; channelIndex++ )
			{
				mPortLabels[channelIndex].Text =
					mModule.Channels[channelIndex % Instrumentation.Module.Channel.MaxChannelCount].Ports[channelIndex / Instrumentation.Module.Port.MaxPortCount].ToString();
			}
			mPortCheckBoxes =
				new CheckBox[]
				{
					channel1CheckBox, channel2CheckBox, channel3CheckBox, channel4CheckBox, channel5CheckBox, channel6CheckBox, channel7CheckBox, channel8CheckBox, 
					channel9CheckBox, channel10CheckBox, channel11CheckBox, channel12CheckBox, channel13CheckBox, channel14CheckBox, channel15CheckBox, channel16CheckBox
				};

			// PortNumber is used as a 1-based index, so a number outside 1 to 16 throws, and a
			// null port throws NullReferenceException.
			mPortCheckBoxes[selectedPort.PortNumber - 1].Checked = true;
		}

		#endregion Constructors

		#region Public Properties

		//========================================================
		internal System.Collections.ObjectModel.ReadOnlyCollection<LanraTix.Instrumentation.Module.Port> SelectedPorts
		{
			// Builds a new list on each read, in mModule.Ports order, holding only ports whose box
			// is ticked; the result is empty if none are.
			get
			{
				var result = new System.Collections.ObjectModel.Collection<LanraTix.Instrumentation.Module.Port>();
				foreach( var port in mModule.Ports )
				{
					if( mPortCheckBoxes[port.PortNumber - 1].Checked )
					{
						result.Add( port );
					}
				}
				return new System.Collections.ObjectModel.ReadOnlyCollection<LanraTix.Instrumentation.Module.Port>( result );
			}
		}

		#endregion Public Properties

		#region Protected Worker Functions

		//========================================================
		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );

			foreach( var port in mModule.Ports )
			{
				// Ports 1 to 4 fill the top grid row, so they stay visible even when disabled,
				// where they appear greyed out.
				this.mPortLabels[port.PortNumber - 1].Visible = ( port.Enabled || port.PortNumber <= 4 );
				this.mPortCheckBoxes[port.PortNumber - 1].Visible = ( port.Enabled || port.PortNumber <= 4 );
				this.mPortLabels[port.PortNumber - 1].Enabled = port.Enabled;
				this.mPortCheckBoxes[port.PortNumber - 1].Enabled = port.Enabled;
			}

			// For example, a MuxLevel whose integer value is 1 cuts 50 * (3 - 1) = 100 pixels, and
			// a value of 3 leaves the height unchanged.
			this.Height -= mRowHeight * (3 - (int)mModule.MuxLevel);
		}

		#endregion Protected Worker Functions

		#region Event Handlers

		//========================================================
		private void selectAllButton_Click( object sender, EventArgs e )
		{
			foreach( var port in mModule.Ports )
			{
				// Assigning Enabled also clears disabled ports' boxes, and only boxes for ports in
				// mModule.Ports are touched.
				mPortCheckBoxes[port.PortNumber - 1].Checked = port.Enabled;
			}
		}

		//========================================================
		private void deselectAllButton_Click( object sender, EventArgs e )
		{
			// Clears all 16 boxes, including hidden ones that no port maps to.
			foreach( var checkBox in mPortCheckBoxes )
			{
				checkBox.Checked = false;
			}
		}

		#endregion Event Handlers

		#region Autogenerated Code

		#region Protected Worker Functions

		//========================================================
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion Protected Worker Functions

		#region Private Worker Functions

		//======================================================================
		private void InitializeComponent()
		{
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.channelTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.channel1CheckBox = new System.Windows.Forms.CheckBox();
			this.channel1Label = new System.Windows.Forms.Label();
			this.channel2Label = new System.Windows.Forms.Label();
			this.channel3Label = new System.Windows.Forms.Label();
			this.channel4Label = new System.Windows.Forms.Label();
			this.channel2CheckBox = new System.Windows.Forms.CheckBox();
			this.channel3CheckBox = new System.Windows.Forms.CheckBox();
			this.channel4CheckBox = new System.Windows.Forms.CheckBox();
			this.channel5Label = new System.Windows.Forms.Label();
			this.channel6Label = new System.Windows.Forms.Label();
			this.channel7Label = new System.Windows.Forms.Label();
			this.channel8Label = new System.Windows.Forms.Label();
			this.channel9Label = new System.Windows.Forms.Label();
			this.channel10Label = new System.Windows.Forms.Label();
			this.channel11Label = new System.Windows.Forms.Label();
			this.channel12Label = new System.Windows.Forms.Label();
			this.channel13Label = new System.Windows.Forms.Label();
			this.channel14Label = new System.Windows.Forms.Label();
			this.channel15Label = new System.Windows.Forms.Label();
			this.channel16Label = new System.Windows.Forms.Label();
			this.channel5CheckBox = new System.Windows.Forms.CheckBox();
			this.channel6CheckBox = new System.Windows.Forms.CheckBox();
			this.channel7CheckBox = new System.Windows.Forms.CheckBox();
			this.channel8CheckBox = new System.Windows.Forms.CheckBox();
			this.channel9CheckBox = new System.Windows.Forms.CheckBox();
			this.channel10CheckBox = new System.Windows.Forms.CheckBox();
			this.channel11CheckBox = new System.Windows.Forms.CheckBox();
			this.channel12CheckBox = new System.Windows.Forms.CheckBox();
			this.channel13CheckBox = new System.Windows.Forms.CheckBox();
			this.channel14CheckBox = new System.Windows.Forms.CheckBox();
			this.channel15CheckBox = new System.Windows.Forms.CheckBox();
			this.channel16CheckBox = new System.Windows.Forms.CheckBox();
			this.selectAllButton = new System.Windows.Forms.Button();
			this.deselectAllButton = new System.Windows.Forms.Button();
			this.channelTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(169, 320);
			this.cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(96, 45);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(67, 320);
			this.okButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(96, 45);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// channelTableLayoutPanel
			// 
			this.channelTableLayoutPanel.ColumnCount = 4;
			this.channelTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.channelTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.channelTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.channelTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.channelTableLayoutPanel.Controls.Add(this.channel1CheckBox, 0, 1);
			this.channelTableLayoutPanel.Controls.Add(this.channel1Label, 0, 0);
			this.channelTableLayoutPanel.Controls.Add(this.channel2Label, 1, 0);
			this.channelTableLayoutPanel.Controls.Add(this.channel3Label, 2, 0);
			this.channelTableLayoutPanel.Controls.Add(this.channel4Label, 3, 0);
			this.channelTableLayoutPanel.Controls.Add(this.channel2CheckBox, 1, 1);
			this.channelTableLayoutPanel.Controls.Add(this.channel3CheckBox, 2, 1);
			this.channelTableLayoutPanel.Controls.Add(this.channel4CheckBox, 3, 1);
			this.channelTableLayoutPanel.Controls.Add(this.channel5Label, 0, 2);
			this.channelTableLayoutPanel.Controls.Add(this.channel6Label, 1, 2);
			this.channelTableLayoutPanel.Controls.Add(this.channel7Label, 2, 2);
			this.channelTableLayoutPanel.Controls.Add(this.channel8Label, 3, 2);
			this.channelTableLayoutPanel.Controls.Add(this.channel9Label, 0, 4);
			this.channelTableLayoutPanel.Controls.Add(this.channel10Label, 1, 4);
			this.channelTableLayoutPanel.Controls.Add(this.channel11Label, 2, 4);
			this.channelTableLayoutPanel.Controls.Add(this.channel12Label, 3, 4);
			this.channelTableLayoutPanel.Controls.Add(this.channel13Label, 0, 6);
			this.channelTableLayoutPanel.Controls.Add(this.channel14Label, 1, 6);
			this.channelTableLayoutPanel.Controls.Add(this.channel15Label, 2, 6);
			this.channelTableLayoutPanel.Controls.Add(this.channel16Label, 3, 6);
			this.channelTableLayoutPanel.Controls.Add(this.channel5CheckBox, 0, 3);
			this.channelTableLayoutPanel.Controls.Add(this.channel6CheckBox, 1, 3);
			this.channelTableLayoutPanel.Controls.Add(this.channel7CheckBox, 2, 3);
			this.channelTableLayoutPanel.Controls.Add(this.channel8CheckBox, 3, 3);
			this.channelTableLayoutPanel.Controls.Add(this.channel9CheckBox, 0, 5);
			this.channelTableLayoutPanel.Controls.Add(this.channel10CheckBox, 1, 5);
			this.channelTableLayoutPanel.Controls.Add(this.channel11CheckBox, 2, 5);
			this.channelTableLayoutPanel.Controls.Add(this.channel12CheckBox, 3, 5);
			this.channelTableLayoutPanel.Controls.Add(this.channel13CheckBox, 0, 7);
			this.channelTableLayoutPanel.Controls.Add(this.channel14CheckBox, 1, 7);
			this.channelTableLayoutPanel.Controls.Add(this.channel15CheckBox, 2, 7);
			this.channelTableLayoutPanel.Controls.Add(this.channel16CheckBox, 3, 7);
			this.channelTableLayoutPanel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.channelTableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.channelTableLayoutPanel.Location = new System.Drawing.Point(12, 86);
			this.channelTableLayoutPanel.Name = "channelTableLayoutPanel";
			this.channelTableLayoutPanel.RowCount = 8;
			this.channelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
			this.channelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
			this.channelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
			this.channelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
			this.channelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
			this.channelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
			this.channelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
			this.channelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
			this.channelTableLayoutPanel.Size = new System.Drawing.Size(309, 200);
			this.channelTableLayoutPanel.TabIndex = 28;
			// 
			// channel1CheckBox
			// 
			this.channel1CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel1CheckBox.AutoSize = true;
			this.channel1CheckBox.Location = new System.Drawing.Point(31, 23);
			this.channel1CheckBox.Name = "channel1CheckBox";
			this.channel1CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel1CheckBox.TabIndex = 29;
			this.channel1CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel1Label
			// 
			this.channel1Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel1Label.AutoSize = true;
			this.channel1Label.ForeColor = System.Drawing.Color.Blue;
			this.channel1Label.Location = new System.Drawing.Point(18, 6);
			this.channel1Label.Name = "channel1Label";
			this.channel1Label.Size = new System.Drawing.Size(40, 14);
			this.channel1Label.TabIndex = 0;
			this.channel1Label.Text = "CH 1.1";
			// 
			// channel2Label
			// 
			this.channel2Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel2Label.AutoSize = true;
			this.channel2Label.Location = new System.Drawing.Point(95, 6);
			this.channel2Label.Name = "channel2Label";
			this.channel2Label.Size = new System.Drawing.Size(40, 14);
			this.channel2Label.TabIndex = 0;
			this.channel2Label.Text = "CH 2.1";
			// 
			// channel3Label
			// 
			this.channel3Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel3Label.AutoSize = true;
			this.channel3Label.ForeColor = System.Drawing.Color.Purple;
			this.channel3Label.Location = new System.Drawing.Point(172, 6);
			this.channel3Label.Name = "channel3Label";
			this.channel3Label.Size = new System.Drawing.Size(40, 14);
			this.channel3Label.TabIndex = 0;
			this.channel3Label.Text = "CH 3.1";
			// 
			// channel4Label
			// 
			this.channel4Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel4Label.AutoSize = true;
			this.channel4Label.ForeColor = System.Drawing.Color.Green;
			this.channel4Label.Location = new System.Drawing.Point(250, 6);
			this.channel4Label.Name = "channel4Label";
			this.channel4Label.Size = new System.Drawing.Size(40, 14);
			this.channel4Label.TabIndex = 0;
			this.channel4Label.Text = "CH 4.1";
			// 
			// channel2CheckBox
			// 
			this.channel2CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel2CheckBox.AutoSize = true;
			this.channel2CheckBox.Location = new System.Drawing.Point(108, 23);
			this.channel2CheckBox.Name = "channel2CheckBox";
			this.channel2CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel2CheckBox.TabIndex = 29;
			this.channel2CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel3CheckBox
			// 
			this.channel3CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel3CheckBox.AutoSize = true;
			this.channel3CheckBox.Location = new System.Drawing.Point(185, 23);
			this.channel3CheckBox.Name = "channel3CheckBox";
			this.channel3CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel3CheckBox.TabIndex = 29;
			this.channel3CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel4CheckBox
			// 
			this.channel4CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel4CheckBox.AutoSize = true;
			this.channel4CheckBox.Location = new System.Drawing.Point(262, 23);
			this.channel4CheckBox.Name = "channel4CheckBox";
			this.channel4CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel4CheckBox.TabIndex = 29;
			this.channel4CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel5Label
			// 
			this.channel5Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel5Label.AutoSize = true;
			this.channel5Label.ForeColor = System.Drawing.Color.Blue;
			this.channel5Label.Location = new System.Drawing.Point(18, 56);
			this.channel5Label.Name = "channel5Label";
			this.channel5Label.Size = new System.Drawing.Size(40, 14);
			this.channel5Label.TabIndex = 0;
			this.channel5Label.Text = "CH 1.2";
			// 
			// channel6Label
			// 
			this.channel6Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel6Label.AutoSize = true;
			this.channel6Label.Location = new System.Drawing.Point(95, 56);
			this.channel6Label.Name = "channel6Label";
			this.channel6Label.Size = new System.Drawing.Size(40, 14);
			this.channel6Label.TabIndex = 0;
			this.channel6Label.Text = "CH 2.1";
			// 
			// channel7Label
			// 
			this.channel7Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel7Label.AutoSize = true;
			this.channel7Label.ForeColor = System.Drawing.Color.Purple;
			this.channel7Label.Location = new System.Drawing.Point(172, 56);
			this.channel7Label.Name = "channel7Label";
			this.channel7Label.Size = new System.Drawing.Size(40, 14);
			this.channel7Label.TabIndex = 0;
			this.channel7Label.Text = "CH 3.2";
			// 
			// channel8Label
			// 
			this.channel8Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel8Label.AutoSize = true;
			this.channel8Label.ForeColor = System.Drawing.Color.Green;
			this.channel8Label.Location = new System.Drawing.Point(250, 56);
			this.channel8Label.Name = "channel8Label";
			this.channel8Label.Size = new System.Drawing.Size(40, 14);
			this.channel8Label.TabIndex = 0;
			this.channel8Label.Text = "CH 4.2";
			// 
			// channel9Label
			// 
			this.channel9Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel9Label.AutoSize = true;
			this.channel9Label.ForeColor = System.Drawing.Color.Blue;
			this.channel9Label.Location = new System.Drawing.Point(18, 106);
			this.channel9Label.Name = "channel9Label";
			this.channel9Label.Size = new System.Drawing.Size(40, 14);
			this.channel9Label.TabIndex = 0;
			this.channel9Label.Text = "CH 1.3";
			// 
			// channel10Label
			// 
			this.channel10Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel10Label.AutoSize = true;
			this.channel10Label.Location = new System.Drawing.Point(95, 106);
			this.channel10Label.Name = "channel10Label";
			this.channel10Label.Size = new System.Drawing.Size(40, 14);
			this.channel10Label.TabIndex = 0;
			this.channel10Label.Text = "CH 2.3";
			// 
			// channel11Label
			// 
			this.channel11Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel11Label.AutoSize = true;
			this.channel11Label.ForeColor = System.Drawing.Color.Purple;
			this.channel11Label.Location = new System.Drawing.Point(172, 106);
			this.channel11Label.Name = "channel11Label";
			this.channel11Label.Size = new System.Drawing.Size(40, 14);
			this.channel11Label.TabIndex = 0;
			this.channel11Label.Text = "CH 3.3";
			// 
			// channel12Label
			// 
			this.channel12Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel12Label.AutoSize = true;
			this.channel12Label.ForeColor = System.Drawing.Color.Green;
			this.channel12Label.Location = new System.Drawing.Point(250, 106);
			this.channel12Label.Name = "channel12Label";
			this.channel12Label.Size = new System.Drawing.Size(40, 14);
			this.channel12Label.TabIndex = 0;
			this.channel12Label.Text = "CH 4.3";
			// 
			// channel13Label
			// 
			this.channel13Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel13Label.AutoSize = true;
			this.channel13Label.ForeColor = System.Drawing.Color.Blue;
			this.channel13Label.Location = new System.Drawing.Point(18, 156);
			this.channel13Label.Name = "channel13Label";
			this.channel13Label.Size = new System.Drawing.Size(40, 14);
			this.channel13Label.TabIndex = 0;
			this.channel13Label.Text = "CH 1.4";
			// 
			// channel14Label
			// 
			this.channel14Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel14Label.AutoSize = true;
			this.channel14Label.Location = new System.Drawing.Point(95, 156);
			this.channel14Label.Name = "channel14Label";
			this.channel14Label.Size = new System.Drawing.Size(40, 14);
			this.channel14Label.TabIndex = 0;
			this.channel14Label.Text = "CH 2.4";
			// 
			// channel15Label
			// 
			this.channel15Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel15Label.AutoSize = true;
			this.channel15Label.ForeColor = System.Drawing.Color.Purple;
			this.channel15Label.Location = new System.Drawing.Point(172, 156);
			this.channel15Label.Name = "channel15Label";
			this.channel15Label.Size = new System.Drawing.Size(40, 14);
			this.channel15Label.TabIndex = 0;
			this.channel15Label.Text = "CH 3.4";
			// 
			// channel16Label
			// 
			this.channel16Label.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.channel16Label.AutoSize = true;
			this.channel16Label.ForeColor = System.Drawing.Color.Green;
			this.channel16Label.Location = new System.Drawing.Point(250, 156);
			this.channel16Label.Name = "channel16Label";
			this.channel16Label.Size = new System.Drawing.Size(40, 14);
			this.channel16Label.TabIndex = 0;
			this.channel16Label.Text = "CH 4.4";
			// 
			// channel5CheckBox
			// 
			this.channel5CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel5CheckBox.AutoSize = true;
			this.channel5CheckBox.Location = new System.Drawing.Point(31, 73);
			this.channel5CheckBox.Name = "channel5CheckBox";
			this.channel5CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel5CheckBox.TabIndex = 29;
			this.channel5CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel6CheckBox
			// 
			this.channel6CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel6CheckBox.AutoSize = true;
			this.channel6CheckBox.Location = new System.Drawing.Point(108, 73);
			this.channel6CheckBox.Name = "channel6CheckBox";
			this.channel6CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel6CheckBox.TabIndex = 29;
			this.channel6CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel7CheckBox
			// 
			this.channel7CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel7CheckBox.AutoSize = true;
			this.channel7CheckBox.Location = new System.Drawing.Point(185, 73);
			this.channel7CheckBox.Name = "channel7CheckBox";
			this.channel7CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel7CheckBox.TabIndex = 29;
			this.channel7CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel8CheckBox
			// 
			this.channel8CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel8CheckBox.AutoSize = true;
			this.channel8CheckBox.Location = new System.Drawing.Point(262, 73);
			this.channel8CheckBox.Name = "channel8CheckBox";
			this.channel8CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel8CheckBox.TabIndex = 29;
			this.channel8CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel9CheckBox
			// 
			this.channel9CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel9CheckBox.AutoSize = true;
			this.channel9CheckBox.Location = new System.Drawing.Point(31, 123);
			this.channel9CheckBox.Name = "channel9CheckBox";
			this.channel9CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel9CheckBox.TabIndex = 29;
			this.channel9CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel10CheckBox
			// 
			this.channel10CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel10CheckBox.AutoSize = true;
			this.channel10CheckBox.Location = new System.Drawing.Point(108, 123);
			this.channel10CheckBox.Name = "channel10CheckBox";
			this.channel10CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel10CheckBox.TabIndex = 29;
			this.channel10CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel11CheckBox
			// 
			this.channel11CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel11CheckBox.AutoSize = true;
			this.channel11CheckBox.Location = new System.Drawing.Point(185, 123);
			this.channel11CheckBox.Name = "channel11CheckBox";
			this.channel11CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel11CheckBox.TabIndex = 29;
			this.channel11CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel12CheckBox
			// 
			this.channel12CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel12CheckBox.AutoSize = true;
			this.channel12CheckBox.Location = new System.Drawing.Point(262, 123);
			this.channel12CheckBox.Name = "channel12CheckBox";
			this.channel12CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel12CheckBox.TabIndex = 29;
			this.channel12CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel13CheckBox
			// 
			this.channel13CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel13CheckBox.AutoSize = true;
			this.channel13CheckBox.Location = new System.Drawing.Point(31, 173);
			this.channel13CheckBox.Name = "channel13CheckBox";
			this.channel13CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel13CheckBox.TabIndex = 29;
			this.channel13CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel14CheckBox
			// 
			this.channel14CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel14CheckBox.AutoSize = true;
			this.channel14CheckBox.Location = new System.Drawing.Point(108, 173);
			this.channel14CheckBox.Name = "channel14CheckBox";
			this.channel14CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel14CheckBox.TabIndex = 29;
			this.channel14CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel15CheckBox
			// 
			this.channel15CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel15CheckBox.AutoSize = true;
			this.channel15CheckBox.Location = new System.Drawing.Point(185, 173);
			this.channel15CheckBox.Name = "channel15CheckBox";
			this.channel15CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel15CheckBox.TabIndex = 29;
			this.channel15CheckBox.UseVisualStyleBackColor = true;
			// 
			// channel16CheckBox
			// 
			this.channel16CheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.channel16CheckBox.AutoSize = true;
			this.channel16CheckBox.Location = new System.Drawing.Point(262, 173);
			this.channel16CheckBox.Name = "channel16CheckBox";
			this.channel16CheckBox.Size = new System.Drawing.Size(15, 14);
			this.channel16CheckBox.TabIndex = 29;
			this.channel16CheckBox.UseVisualStyleBackColor = true;
			// 
			// selectAllButton
			// 
			this.selectAllButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.selectAllButton.Location = new System.Drawing.Point(67, 20);
			this.selectAllButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
			this.selectAllButton.Name = "selectAllButton";
			this.selectAllButton.Size = new System.Drawing.Size(96, 45);
			this.selectAllButton.TabIndex = 3;
			this.selectAllButton.Text = "Select All";
			this.selectAllButton.UseVisualStyleBackColor = true;
			this.selectAllButton.Click += new System.EventHandler(this.selectAllButton_Click);
			// 
			// deselectAllButton
			// 
			this.deselectAllButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.deselectAllButton.Location = new System.Drawing.Point(169, 20);
			this.deselectAllButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
			this.deselectAllButton.Name = "deselectAllButton";
			this.deselectAllButton.Size = new System.Drawing.Size(96, 45);
			this.deselectAllButton.TabIndex = 3;
			this.deselectAllButton.Text = "Deselect All";
			this.deselectAllButton.UseVisualStyleBackColor = true;
			this.deselectAllButton.Click += new System.EventHandler(this.deselectAllButton_Click);
			// 
			// SelectPortsForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(223)))), ((int)(((byte)(227)))));
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(333, 384);
			this.ControlBox = false;
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.channelTableLayoutPanel);
			this.Controls.Add(this.deselectAllButton);
			this.Controls.Add(this.selectAllButton);
			this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
			this.Name = "ZeroFbgPortsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = " Select Channels To Zero";
			this.channelTableLayoutPanel.ResumeLayout(false);
			this.channelTableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion Private Worker Functions

		#endregion Autogenerated Code

		#region Private Variables

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		/// <summary>
		/// Four columns by eight rows, with label rows (10%) alternating with check box rows (15%);
		/// control n sits in column (n-1) % 4 and row 2 * ((n-1) / 4), plus one for its check box.
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel channelTableLayoutPanel;
		private System.Windows.Forms.Label channel1Label;
		private System.Windows.Forms.Label channel2Label;
		private System.Windows.Forms.Label channel3Label;
		private System.Windows.Forms.Label channel4Label;
		private System.Windows.Forms.CheckBox channel1CheckBox;
		private System.Windows.Forms.CheckBox channel2CheckBox;
		private System.Windows.Forms.CheckBox channel3CheckBox;
		private System.Windows.Forms.CheckBox channel4CheckBox;
		private System.Windows.Forms.Label channel5Label;
		private System.Windows.Forms.Label channel6Label;
		private System.Windows.Forms.Label channel7Label;
		private System.Windows.Forms.Label channel8Label;
		private System.Windows.Forms.Label channel9Label;
		private System.Windows.Forms.Label channel10Label;
		private System.Windows.Forms.Label channel11Label;
		private System.Windows.Forms.Label channel12Label;
		private System.Windows.Forms.Label channel13Label;
		private System.Windows.Forms.Label channel14Label;
		private System.Windows.Forms.Label channel15Label;
		private System.Windows.Forms.Label channel16Label;
		private System.Windows.Forms.CheckBox channel5CheckBox;
		private System.Windows.Forms.CheckBox channel6CheckBox;
		private System.Windows.Forms.CheckBox channel7CheckBox;
		private System.Windows.Forms.CheckBox channel8CheckBox;
		private System.Windows.Forms.CheckBox channel9CheckBox;
		private System.Windows.Forms.CheckBox channel10CheckBox;
		private System.Windows.Forms.CheckBox channel11CheckBox;
		private System.Windows.Forms.CheckBox channel12CheckBox;
		private System.Windows.Forms.CheckBox channel13CheckBox;
		private System.Windows.Forms.CheckBox channel14CheckBox;
		private System.Windows.Forms.CheckBox channel15CheckBox;
		private System.Windows.Forms.CheckBox channel16CheckBox;
		private System.Windows.Forms.Button selectAllButton;
		private System.Windows.Forms.Button deselectAllButton;

		#endregion Private Variables
	}
}
