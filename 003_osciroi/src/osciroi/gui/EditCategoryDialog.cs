/*
 * Edits the category list shown in a list box and applies each change to the diary at once:
 * deleting goes through CategoryRemover, renaming through CategoryRenamer.Exec and adding through
 * Diary.AddCategory. The caller fills the list with SetCategoryList, and each button handler keeps
 * the list box in step with what it changed in the diary.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using osciroi.diary;
using osciroi.diary.manager;

namespace osciroi.gui {
	/// <summary>
	/// Lists the diary's categories for adding, renaming (merging when the new name already exists)
	/// and deleting. Modified tells the caller whether categories were added, renamed or deleted.
	/// </summary>
	public class EditCategoryDialog : Form {
		/// <summary>
		/// Set once any change is applied and never cleared, so it covers the whole time the dialog
		/// is open.
		/// </summary>
		bool modified;
		Diary diary;
		
		private IContainer components;
		private Label label1;
		private Button buttonDelete;
		private Button buttonClose;
		private Button buttonRename;
		private ListBox listBoxCategory;
		private Button buttonNewCategory;
		
		public EditCategoryDialog( Diary d ) {
			InitializeComponent();
			diary = d;
			return;
		}
		
		public bool Modified {
			get { return modified; }
		}
		
		public void SetCategoryList( string[] categories ) {
			listBoxCategory.BeginUpdate();
			listBoxCategory.Items.Clear();
			foreach( string category in categories ) {
				listBoxCategory.Items.Add( category );
			}
			listBoxCategory.EndUpdate();
			return;
		}
		
		/// <summary>
		/// Uses an exact, case-sensitive comparison and returns the list index, or -1 if the name
		/// is not listed.
		/// </summary>
		private int SearchCategory( string value ) {
			int count = listBoxCategory.Items.Count;
			for( int i = 0; i < count; i++ ) {
				if( value == (string)listBoxCategory.Items[ i ] ) {
					return i;
				}
			}
			return -1;
		}
		
		private bool CheckCategoryName( string value ) {
			if( value == "" ) {
				MessageBox.Show(
					this, "カテゴリ名を入力してください。",
					this.Text, MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation
				);
				return false;
			}
			// A semicolon separates categories inside an item's category string, and
			// CategoryRemover splits on it, so a name containing one would break into several
			// categories.
			if( value.Contains( ";" ) ) {
				MessageBox.Show(
					this, "文字 \";\" は使用できません。",
					this.Text, MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation
				);
				return false;
			}
			return true;
		}
		
		private void buttonDelete_Click(object sender, EventArgs e) {
			int selIndex = listBoxCategory.SelectedIndex;
			if( selIndex >= 0 ) {
				CategoryRemover remover = new CategoryRemover();
				// The category is stripped from every diary item before its entry leaves the list,
				// using the selected text as the name.
				remover.Exec( diary, (string)listBoxCategory.SelectedItem );
				listBoxCategory.Items.RemoveAt( selIndex );
				modified = true;
			}
			return;
		}

		private void listBoxCategory_SelectedIndexChanged( object sender, EventArgs e ) {
			buttonDelete.Enabled = listBoxCategory.SelectedIndex >= 0;
			buttonRename.Enabled = listBoxCategory.SelectedIndex >= 0;
			return;
		}

		private void buttonRename_Click( object sender, EventArgs e ) {
			int selIndex = listBoxCategory.SelectedIndex;
			if( selIndex >= 0 ) {
				bool resultOK = false;
				bool nameCheck;
				string origin = (string)listBoxCategory.SelectedItem;
				string newName;
				InputDialog dialog = new InputDialog(
					"変更後のカテゴリ名を入力", "変更後のカテゴリ名", origin
				);
				// The input dialog is shown again after a rejected name or a declined merge.
				// Cancel or an unchanged name ends the loop with no change.
				while( !resultOK ) {
					if( dialog.ShowDialog() != DialogResult.OK ) {
						break;
					}
					nameCheck = false;
					newName = dialog.ValueString;
					if( newName == origin ) {
						break;
					}
					if( CheckCategoryName( newName ) ) {
						nameCheck = SearchCategory( newName ) >= 0 ? true : false;
						if( nameCheck ) {
							if( MessageBox.Show(
								this,
								"カテゴリ \"" + newName + "\" は既に存在します。" +
									Environment.NewLine + "統合されますがよろしいですか?",
								this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question
							) == DialogResult.OK ) {
								CategoryRenamer.Exec( diary, origin, newName );
								// When merging, the target name is already listed, so only the old
								// entry is removed.
								listBoxCategory.Items.RemoveAt( selIndex );
								resultOK = true;
							}
						} else {
							CategoryRenamer.Exec( diary, origin, newName );
							listBoxCategory.Items.RemoveAt( selIndex );
							// The renamed entry is appended at the end of the list instead of
							// staying at its old position.
							listBoxCategory.Items.Add( newName );
							resultOK = true;
						}
					}
				}
				modified = modified || resultOK;
				dialog.Dispose();
			}
			return;
		}

		private void buttonNewCategory_Click(object sender, EventArgs e) {
			int selIndex;
			string newName;
			InputDialog dialog = new InputDialog();
			do {
				if( dialog.ShowDialog() != DialogResult.OK ) {
					dialog.Dispose();
					return;
				}
				newName = dialog.ValueString;
			} while( !CheckCategoryName( newName ) );
			dialog.Dispose();
			
			// A name that already exists is only selected: nothing is added and Modified is not
			// set.
			if( ( selIndex = SearchCategory( newName ) ) >= 0 ) {
				listBoxCategory.SelectedIndex = selIndex;
				return;
			}
			diary.AddCategory( newName );
			listBoxCategory.Items.Add( newName );
			modified = true;
			return;
		}
		
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent() {
			this.label1 = new Label();
			this.buttonDelete = new Button();
			this.buttonClose = new Button();
			this.buttonRename = new Button();
			this.listBoxCategory = new ListBox();
			this.buttonNewCategory = new Button();
			this.SuspendLayout();
			// label1
			this.label1.AutoSize = true;
			this.label1.Location = new Point( 12, 13 );
			this.label1.Name = "label1";
			this.label1.Size = new Size( 45, 12 );
			this.label1.TabIndex = 0;
			this.label1.Text = "カテゴリ :";
			// buttonDelete
			this.buttonDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonDelete.Enabled = false;
			this.buttonDelete.Location = new Point( 270, 86 );
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new Size( 96, 23 );
			this.buttonDelete.TabIndex = 3;
			this.buttonDelete.Text = "削除(&D)";
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Click += new EventHandler( this.buttonDelete_Click );
			// buttonClose
			this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonClose.DialogResult = DialogResult.Cancel;
			this.buttonClose.Location = new Point( 270, 189 );
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size( 96, 23 );
			this.buttonClose.TabIndex = 3;
			this.buttonClose.Text = "閉じる(&C)";
			this.buttonClose.UseVisualStyleBackColor = true;
			// buttonRename
			this.buttonRename.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonRename.Enabled = false;
			this.buttonRename.Location = new Point( 270, 57 );
			this.buttonRename.Name = "buttonRename";
			this.buttonRename.Size = new Size( 96, 23 );
			this.buttonRename.TabIndex = 3;
			this.buttonRename.Text = "名前を変更(&R)";
			this.buttonRename.UseVisualStyleBackColor = true;
			this.buttonRename.Click += new EventHandler( this.buttonRename_Click );
			// listBoxCategory
			this.listBoxCategory.FormattingEnabled = true;
			this.listBoxCategory.ItemHeight = 12;
			this.listBoxCategory.Location = new Point( 12, 28 );
			this.listBoxCategory.Name = "listBoxCategory";
			this.listBoxCategory.Size = new Size( 252, 184 );
			this.listBoxCategory.TabIndex = 4;
			this.listBoxCategory.SelectedIndexChanged += new EventHandler( this.listBoxCategory_SelectedIndexChanged );
			// buttonNewCategory
			this.buttonNewCategory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonNewCategory.Location = new Point( 270, 28 );
			this.buttonNewCategory.Name = "buttonNewCategory";
			this.buttonNewCategory.Size = new Size( 96, 23 );
			this.buttonNewCategory.TabIndex = 3;
			this.buttonNewCategory.Text = "新たに追加(&N)";
			this.buttonNewCategory.UseVisualStyleBackColor = true;
			this.buttonNewCategory.Click += new EventHandler( this.buttonNewCategory_Click );
			// EditCategoryDialog
			this.AcceptButton = this.buttonClose;
			this.AutoScaleDimensions = new SizeF( 6F, 12F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 378, 224 );
			this.Controls.Add( this.listBoxCategory );
			this.Controls.Add( this.buttonClose );
			this.Controls.Add( this.buttonNewCategory );
			this.Controls.Add( this.buttonRename );
			this.Controls.Add( this.buttonDelete );
			this.Controls.Add( this.label1 );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditCategoryDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "カテゴリを編集";
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
