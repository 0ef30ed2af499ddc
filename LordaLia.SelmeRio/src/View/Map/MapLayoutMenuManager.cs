/*
 * Builds and drives a context menu that lists the map view's layouts, with one grouped entry per
 * layout and a customize submenu for saving, adding, renaming, removing and choosing the default
 * layout. Selecting an entry goes through the Current property, which stores the outgoing layout's
 * view and shows the chosen one only while the map is in the OK state. All handlers share _current
 * and _currentMenu, and only a selection sets them, so a layout must be selected before the
 * customize submenu opens. Saves, additions, renames, removals and default changes are written
 * back through SaveMapLayouts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LordaLia.Map.GartaRa.Common;

namespace LordaLia.SelmeRio.View.Map
{
    /// <summary>
    /// 맵 레이아웃 컨텍스트 메뉴 관리
    /// </summary>
    internal sealed class MapLayoutMenuManager
    {
        /// <summary>
        /// The map view supplies the layout list, the map control and the persistence call.
        /// </summary>
        private readonly MapView          _vwMap;

        /// <summary>
        /// The active layout and its menu entry are set together in OnLayoutselected, and only when
        /// the Current setter accepted the layout.
        /// </summary>
        private MapLayout                 _current;
        private ToolStripMenuItem         _currentMenu;

        private readonly ContextMenuStrip _mnLayouts;
        /// <summary>
        /// Marks the end of the layout entries; OnAddNew inserts new layouts just before it, so the
        /// list stays above the customize submenu.
        /// </summary>
        private readonly ToolStripItem    _muLastMenuLayoutSeparator;
        private readonly ToolStripMenuItem           
            _mnTools
          , _mnSaveCurrent
          , _mnAddNew
          , _mnSetDefault
          , _mnRename
          , _mnRemove
          ;

        /// <summary>
        /// Its text is both the name used by rename and add and the input that OnTextChanged uses
        /// to enable or disable the submenu items.
        /// </summary>
        private readonly ToolStripTextBox _mnTxtRename;
        #region Public
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="contextMenu">레이아웃 컨텍스트 메뉴</param>
        /// <param name="vwMap">맵뷰</param>
        public MapLayoutMenuManager(ContextMenuStrip contextMenu, MapView vwMap)
        {
            _mnLayouts = contextMenu;
            _vwMap = vwMap;
            // Entries follow MapLayouts order, and the operative layout is bolded with a separator
            // after it when there is more than one layout; for example, layouts [A operative, B]
            // give the items A, separator, B.
            foreach (MapLayout layout in _vwMap.MapLayouts)
            {
                // Tag links the entry to its layout, and every handler reads the layout back from
                // it; the same handler is also attached to ClickOnCheckedItem.
                Owl.Windows.Forms.ToolStripMenuItemGrouped mnLayout = new Owl.Windows.Forms.ToolStripMenuItemGrouped(layout.Name, null, OnLayoutselected ) {Tag = layout};
                mnLayout.ClickOnCheckedItem += OnLayoutselected;

                _mnLayouts.Items.Add(mnLayout);
                if (layout.Operative)
                {
                    mnLayout.Font = new Font(mnLayout.Font, FontStyle.Bold);
                    if (_vwMap.MapLayouts.Count > 1)
                    {
                        _mnLayouts.Items.Add(new ToolStripSeparator());
                    }
                }
            }

            _muLastMenuLayoutSeparator = new Owl.Windows.Forms.ToolStripEnhancedSeparator
            {
                Name = "muLastMenuLayoutSeparator"
              , BackColor = Color.LightSteelBlue
              , ForeColor = Color.White
              , Text = " "
              , TextAlign = ContentAlignment.MiddleRight
            };
            _mnLayouts.Items.Add(_muLastMenuLayoutSeparator);

            Owl.Windows.Forms.ToolStripEnhancedSeparator mySeparator = new Owl.Windows.Forms.ToolStripEnhancedSeparator
            {
                BackColor = Color.LightSteelBlue
              , ForeColor = Color.White
              , Text = CodeMsg.Cl_MapLayout_CurrentLayout
              , TextAlign = ContentAlignment.MiddleLeft
            };

            // MaxLength of 50 caps the length of any name typed for rename or add.
            _mnTxtRename = new ToolStripTextBox {AutoSize = false, Width = 200};
            ((TextBox)_mnTxtRename.Control).MaxLength = 50;
            _mnTxtRename.TextChanged += OnTextChanged;

            // Add and Rename start disabled and only become enabled in OnTextChanged, once the
            // typed text differs from the current entry's text.
            _mnAddNew = new ToolStripMenuItem(CodeMsg.Cl_MapLayout_SaveAsNew, null, OnAddNew) { Enabled = false, ToolTipText = CodeMsg.Cl_MapLayout_AddNew };

            _mnRename = new ToolStripMenuItem(CodeMsg.Cl_MapLayout_Rename , null, OnRenameCurrent) { Enabled = false };

            _mnSaveCurrent = new ToolStripMenuItem(CodeMsg.Cl_MapLayout_Save , null, OnSaveCurrent) { ToolTipText = CodeMsg.Cl_MapLayout_SaveCurrentState };

            _mnSetDefault = new ToolStripMenuItem(CodeMsg.Cl_MapLayout_Default, null, OnSetDefault) { ToolTipText = CodeMsg.Cl_MapLayout_DefaultRun };
            
            _mnRemove = new ToolStripMenuItem(CodeMsg.Cl_MapLayout_Delete, null, OnRemoveCurrent) { ToolTipText = CodeMsg.Cl_MapLayout_DeleteFromList };
            

            _mnTools = new ToolStripMenuItem(CodeMsg.Cl_MapLayout_Customize, null, 
                mySeparator, _mnTxtRename, _mnSaveCurrent, _mnAddNew, _mnRename, _mnRemove, new ToolStripSeparator(), _mnSetDefault);
            _mnTools.DropDownOpened += OnDropDownOpened;

            _mnLayouts.Items.Add(_mnTools);
        }
        #endregion Public

        #region Private Properties
        private MapLayout Current
        {
            get { return _current; }
            // The outgoing layout's current view is stored into its LastView before _current is
            // replaced; an operative layout with a stored LastView reopens that view, and any
            // other layout shows its saved layout.
            set
            {
                //맵로딩 중이나 에러일 경우 처리 불능상태로 진행 안하다
                var map = _vwMap.Map;
                // While the map is missing or not OK, nothing changes, and _current keeps its old
                // value.
                if (map == null || map.State != MapControlStateEnum.OK) return;
                
                //--------------------------------------
                //맵이 정상이면
                //--------------------------------------

                //기존 활성화 레이아웃 Save
                if (_current != null)
                    _current.LayoutView.LastView = _vwMap.GetCurrentLayoutView();

                //지정
                _current = value;

                //적용

                //기본적용인데 보관된 이전화면이 있으면 보관화면 적용
                if (_current.Operative && _current.LayoutView.LastView != null)
                    map.ShowLayout(_current.LayoutView.LastView.Layout);

                //이외
                else
                    map.ShowLayout(_current.LayoutView.Layout);
            }
        }
        #endregion Private Properties

        #region Public Method
        /// <summary>
        /// 기본 레이아웃 선택적용
        /// </summary>
        public void DefaultLayoutShow()
        {
            // Separators and the customize item have a null Tag and are skipped; the first default
            // layout found is clicked so that it goes through OnLayoutselected, and nothing
            // happens if no layout is default.
            foreach (var menu in _mnLayouts.Items)
            {
                if (((ToolStripItem)menu).Tag != null && ((MapLayout)((ToolStripItem)menu).Tag).Default)
                {
                    ((ToolStripItem)menu).PerformClick();
                    break;
                }
            }
        }
        #endregion

        #region Menu Event
        private void OnDropDownOpened(object sender, EventArgs e)
        {
            // Setting the text can raise TextChanged and run OnTextChanged; the lines after it
            // then disable Rename and Add again, because the name now matches.
            _mnTxtRename.Text           = _currentMenu.Text;   
            _mnRename.Enabled           = false;
            _mnAddNew.Enabled           = false;
            _mnRemove.Enabled           = _current.IsRemovable();
        }

        private void OnLayoutselected(object sender, EventArgs e)
        {
            // The setter can reject the layout while the map is not OK; ReferenceEquals then
            // fails, and _currentMenu stays on the entry that is still current.
            var menu = (ToolStripMenuItem)sender;
            Current = (MapLayout)menu.Tag;
            if (ReferenceEquals(_current, menu.Tag))
                _currentMenu = menu;
        }

        //현재 레이아웃 재 저장
        private void OnSaveCurrent(object sender, EventArgs e)
        {
            var map = _vwMap.Map;
            // The stored layout of the current entry is replaced by the map's live layout and
            // persisted, but only while the map is OK.
            if (map != null && map.State == MapControlStateEnum.OK)
            {
                _current.LayoutView.Layout = map.MapCurrentLayout;
                _vwMap.SaveMapLayouts();
            }
        }

        //현재 레이아웃 다른 이름으로 저장
        private void OnAddNew(object sender, EventArgs e)
        {
            //맵로딩 중이나 에러일 경우 처리 불능상태로 진행 안하다
            var map = _vwMap.Map;
            if (map == null || map.State != MapControlStateEnum.OK) return;

            //--------------------------------------
            if (_mnLayouts.Items.Count == 1)
            {
                _mnLayouts.Items.Add(new ToolStripSeparator());
            }

            // The new layout takes the trimmed typed name and is never created as default or
            // operative.
            MapLayout ml = new MapLayout() { Name = _mnTxtRename.Text.Trim(),  Default = false, Operative = false  };
            ml.LayoutView.Layout = map.MapCurrentLayout;
            _vwMap.MapLayouts.Add(ml);

            Owl.Windows.Forms.ToolStripMenuItemGrouped mnLayout = new Owl.Windows.Forms.ToolStripMenuItemGrouped(ml.Name, null, OnLayoutselected ) {Tag = ml};
            mnLayout.ClickOnCheckedItem += OnLayoutselected;

            // Inserting before the last separator keeps the new entry at the end of the layout
            // list.
            int index = _mnLayouts.Items.IndexOf(_muLastMenuLayoutSeparator);

            _mnLayouts.Items.Insert(index,mnLayout);
            _vwMap.SaveMapLayouts();

            // The click selects the new layout, which first stores the previous layout's view.
            mnLayout.PerformClick();
        }
       
        //기본적용 변경
        private void OnSetDefault(object sender, EventArgs e)
        {
             // Clearing every flag first leaves the current layout as the only default.
             _vwMap.MapLayouts.ForEach(p => { p.Default = false; });

            _current.Default = true;
            _vwMap.SaveMapLayouts();
        }

        //레이아웃 이름 입력 변경
        void OnTextChanged(object sender, EventArgs e)
        {
            // A blank name disables every action, including save and set-default.
            if (string.IsNullOrWhiteSpace(_mnTxtRename.Text))
            {
                _mnRename.Enabled = false;
                _mnAddNew.Enabled = false;
                _mnSaveCurrent.Enabled = false;
                _mnRemove.Enabled = false;
                _mnSetDefault.Enabled = false;
                return;
            }

            
            // For example, with the current entry "Seoul" and the typed text "Seoul 2", Add is
            // enabled, Rename is enabled if the layout is renamable, and Save, Remove and Default
            // are disabled.
            var changedText = _mnTxtRename.Text != _currentMenu.Text;
            _mnRename.Enabled = changedText &&  _current.IsRenamable();
            _mnAddNew.Enabled = changedText;
            _mnSaveCurrent.Enabled = !changedText;
            _mnRemove.Enabled = !changedText && _current.IsRemovable();
            _mnSetDefault.Enabled = !changedText;
        }

        //레이아웃 이름변경
        private void OnRenameCurrent(object sender, EventArgs e)
        {
            // The layout name and the entry text both take the trimmed input, and the owning
            // dropdown is closed.
            _current.Name   = _mnTxtRename.Text.Trim();
            _currentMenu.Text  = _mnTxtRename.Text.Trim();
            _mnTools.Owner.Hide();

            _vwMap.SaveMapLayouts();
        }

        //현재 레이아웃  삭제
        private void OnRemoveCurrent(object sender, EventArgs e)
        {
            // Default and non-removable layouts are refused with a message and stay in the list.
            if (_current.Default)
            {
                MessageBox.Show(AppView.GetAppMainForm(), CodeMsg.Cl_MapLayout_CannotDeletedDefault, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            else if (!_current.IsRemovable())
            {
                MessageBox.Show(AppView.GetAppMainForm(), CodeMsg.Cl_MapLayout_CannotDeleteView + " <" + _current.Name + ">", CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (_currentMenu != null)
            {
                // The layout is removed from both the model list and the menu, and
                // DefaultLayoutShow then selects the default layout as the new current one.
                _vwMap.MapLayouts.Remove(_current);
                _mnLayouts.Items.Remove(_currentMenu);
               
                if (_mnLayouts.Items.Count == 2)
                {
                    _mnLayouts.Items.RemoveAt(1);
                }
                DefaultLayoutShow();
                _vwMap.SaveMapLayouts();
            }
        }


     #endregion
    }
}
