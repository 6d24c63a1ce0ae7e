/*
 * Indexes the shortcut keys of a MenuStrip's items so that a key press can be mapped to its menu
 * item. Assigning BaseMenu rebuilds the index by walking every nested ToolStripMenuItem with a
 * stack.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace landera.windows.forms {
	class MenuShortcutList {
		protected MenuStrip baseMenu;
		protected Dictionary<Keys, ToolStripMenuItem> menuItemDictionary = new Dictionary<Keys, ToolStripMenuItem>();
		
		public MenuShortcutList() {
			return;
		}
		
		public MenuStrip BaseMenu {
			get { return this.baseMenu; }
			set {
				this.baseMenu = value;
				this.SearchMenuItems();
			}
		}

		public void SearchMenuItems() {
			ToolStripMenuItem item, dropdownItem;
			Stack<ToolStripMenuItem> itemStack = new Stack<ToolStripMenuItem>();
			
			this.menuItemDictionary.Clear();
			// Separators and other non-menu items at the top level are skipped, as in the drop-downs.
			foreach( ToolStripItem menu in baseMenu.Items ) {
				if( ( item = menu as ToolStripMenuItem ) != null ) {
					itemStack.Push( item );
				}
			}
			while( itemStack.Count > 0 ) {
				item = itemStack.Pop();
				if( item.ShortcutKeys != Keys.None ) {
					// Dictionary.Add throws ArgumentException if two items share the same shortcut
					// keys.
					menuItemDictionary.Add( item.ShortcutKeys, item );
				}
				if( item.HasDropDownItems ) {
					foreach( ToolStripItem dropdownToolItem in item.DropDownItems ) {
						if( ( dropdownItem = dropdownToolItem as ToolStripMenuItem ) != null ) {
							itemStack.Push( dropdownItem );
						}
					}
				}
			}
			return;
		}
		
		/// <summary>
		/// Returns null rather than throwing when no item has that key. The index reflects the menu
		/// as it was at the last SearchMenuItems call.
		/// </summary>
		public ToolStripMenuItem SearchMenuItem( Keys key ) {
			try {
				return this.menuItemDictionary[ key ];
			} catch( KeyNotFoundException ) {
				return null;
			}
		}

	}
}
