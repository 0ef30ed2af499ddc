/*
 * Saves the checked state of menu items by item name and reapplies it to a set of menu items
 * later. Only ToolStripMenuItem entries take part, so separators and other item kinds are skipped
 * in both directions. Items with no saved entry are left as they are.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace LordaLia.SelmeRio.View
{
    [DataContract]
    internal class MenuCheckedConfig : ViewConfigBase
    {
        [DataMember]
        private List< MenuCheckedConfigItem > _menuStates = new List< MenuCheckedConfigItem >();

        public MenuCheckedConfig( string cfgName )
        {
            Name = cfgName;
        }
        /// <summary>
        /// Marked IgnoreDataMember so the list is serialized only once, through the backing field.
        /// </summary>
        [IgnoreDataMember]
        public List< MenuCheckedConfigItem > MenuStates
        {
            get { return _menuStates; }
            private set { _menuStates = value; }
        }
        public void Save( IEnumerable menuItems )
        {
            // Clearing first makes each Save a full replacement of the previous states.
            _menuStates.Clear(); 
            foreach ( var menu in menuItems )
            {
                var toolMenuSub = menu as ToolStripMenuItem;
                if ( toolMenuSub != null )
                {
                    //按名称保存
                    _menuStates.Add( new MenuCheckedConfigItem { Name = toolMenuSub.Name, Checked = toolMenuSub.Checked } );
                }

            }
        }
        public void Restore( IEnumerable menuItems )
        {
            MenuCheckedConfigItem con = null;
            //先设置自己为Check以便其它的RadioMenu生效！
            foreach ( var menu in menuItems )
            {
                var m = menu as ToolStripMenuItem;
                if ( m != null )
                {
                    // Lookup is by Name; when names are duplicated, the first saved entry wins for
                    // every matching item.
                    con = _menuStates.FirstOrDefault( p => ( p.Name == m.Name ) );
                    if ( con != null && con.Checked )
                    {
                        m.Checked = true;
                    }
                }
            }
            // The second pass clears only items saved as unchecked; checked items are not touched
            // again.
            foreach ( var menu in menuItems )
            {
                var m = menu as ToolStripMenuItem;
                if ( m != null )
                {
                    con = _menuStates.FirstOrDefault( p => ( p.Name == m.Name ) );
                    if ( con != null && con.Checked == false )
                    {
                        m.Checked = false;
                    }
                }
            }
        }
    }

    [DataContract]
    internal sealed class MenuCheckedConfigItem
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool Checked { get; set; }
    }
}
