/*
 * Shows a list of strings, each with a checkbox, and reports the ticked state of each item after
 * OK. SetItems fills the list, the select-all box sets every item to its own state, and
 * double-clicking an item hands its text to Process.Start.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace osciroi.gui {
	public class SelectItemDialog : Form {
		/// <summary>
		/// Null until OK is pressed. OnClickButtonOK fills it with one entry per list item in list
		/// order, and Cancel leaves it unchanged.
		/// </summary>
		protected bool[] check;
		
		private IContainer components;
		private CheckedListBox checkedListBoxItem;
		private Button buttonOK;
		private Button buttonCancel;
		private CheckBox checkBoxAll;
		private Label labelDescription;
		
		public SelectItemDialog() {
			InitializeComponent();
			return;
		}
		
		public bool[] Checked {
			get { return check; }
		}
		
		public string Comment {
			get { return labelDescription.Text; }
			set { labelDescription.Text = value; }
		}

		/// <summary>
		/// Every item starts with the same checked state, given by the check argument, which hides
		/// the field of the same name.
		/// </summary>
		public void SetItems( string[] items, bool check ) {
			checkedListBoxItem.Items.Clear();
			foreach( string item in items ) {
				checkedListBoxItem.Items.Add( item, check );
			}
			return;
		}
		
		private void OnClickButtonOK(object sender, EventArgs e) {
			int idx, count = checkedListBoxItem.Items.Count;
			check = new bool[ count ];
			for( idx = 0; idx < count; idx++ ) {
				check[ idx ] = checkedListBoxItem.GetItemChecked( idx );
			}
			return;
		}

		private void OnClickCheckBoxChecked( object sender, EventArgs e ) {
			int i, count = checkedListBoxItem.Items.Count;
			for( i = 0; i < count; i++ ) {
				checkedListBoxItem.SetItemChecked( i, this.checkBoxAll.Checked );
			}
			return;
		}

		private void OnDoubleClicked( object sender, EventArgs e ) {
		}

		/// <summary>
		/// Any failure, including having no selected item or text that cannot be started, is
		/// ignored.
		/// </summary>
		private void OnCheckedListBoxDoubleClick( object sender, EventArgs e ) {
			try {
				Process.Start( (string)checkedListBoxItem.SelectedItem );
			} catch( Exception ) {
			}
			return;
		}
		
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent() {
			this.checkedListBoxItem = new CheckedListBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.checkBoxAll = new CheckBox();
			this.labelDescription = new Label();
			this.SuspendLayout();
			// checkedListBoxItem
			this.checkedListBoxItem.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.checkedListBoxItem.FormattingEnabled = true;
			this.checkedListBoxItem.HorizontalScrollbar = true;
			this.checkedListBoxItem.Location = new Point( 12, 30 );
			this.checkedListBoxItem.Name = "checkedListBox1";
			this.checkedListBoxItem.Size = new Size( 288, 130 );
			this.checkedListBoxItem.TabIndex = 0;
			this.checkedListBoxItem.DoubleClick += new EventHandler( this.OnCheckedListBoxDoubleClick );
			// buttonOK
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point( 141, 178 );
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size( 82, 23 );
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "決定(&O)";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new EventHandler( this.OnClickButtonOK );
			// buttonCancel
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point( 229, 178 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size( 71, 23 );
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// checkBoxAll
			this.checkBoxAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.checkBoxAll.AutoSize = true;
			this.checkBoxAll.Location = new Point( 201, 8 );
			this.checkBoxAll.Name = "checkBoxAll";
			this.checkBoxAll.Size = new Size( 99, 16 );
			this.checkBoxAll.TabIndex = 3;
			this.checkBoxAll.Text = "全て選択/解除";
			this.checkBoxAll.UseVisualStyleBackColor = true;
			this.checkBoxAll.CheckedChanged += new EventHandler( this.OnClickCheckBoxChecked );
			// labelDescription
			this.labelDescription.AutoSize = true;
			this.labelDescription.Location = new Point( 12, 9 );
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new Size( 0, 12 );
			this.labelDescription.TabIndex = 4;
			// SelectItemDialog
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new SizeF( 6F, 12F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size( 312, 213 );
			this.Controls.Add( this.checkBoxAll );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonOK );
			this.Controls.Add( this.checkedListBoxItem );
			this.Controls.Add( this.labelDescription );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectItemDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "項目を選択";
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
