/*
 * Tracks the application's secondary windows in two sets: plain forms created by type name and
 * kept in a static list, and dock contents hosted by the one DockPanel given to SetFormContainer.
 * Both kinds are built with Activator from a type name resolved in fMain's namespace. A repeated
 * request for a name already open brings that window back and sets its Tag to "Old", which
 * DockableFormIsOld reads, while a fresh window gets the caller's parameters in Tag. The panel's
 * parent is used as the fMain owner, and most helpers return early or skip placement while no
 * panel is set. EnabledAll remembers the active document pane so it can be reactivated when
 * contents are enabled again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Owl.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;


namespace LordaLia.SelmeRio
{
    static class FormsViewManager
    {
        /// <summary>
        /// Forms opened through ShowForm, looked up by comparing Form.Name to the requested type
        /// name; the FormClosed and Disposed handlers attached in TryShowForm take entries out
        /// again.
        /// </summary>
        private static readonly List<Form> _loadedForms = new List<Form>();
        private static DockPanel _dockPanel = null;
        /// <summary>
        /// Last state applied to the dock contents, so EnabledAll changes them only when the
        /// requested state differs.
        /// </summary>
        private static bool _contentEnabled = true;
        /// <summary>
        /// Document pane that was active when contents were disabled; it is activated and cleared
        /// on the next enable.
        /// </summary>
        private static DockPane _prevActivePane = null;

        /// <summary>
        /// Raised with the panel's active document as sender, not the panel itself.
        /// </summary>
        public static event EventHandler ActiveDocumentChanged;

        private static void OnActiveDocumentChanged()
        {
            ActiveDocumentChanged?.Invoke(_dockPanel.ActiveDocument, EventArgs.Empty);
        }

        public static DockPanel DockPanel => _dockPanel;

        public static List<Form> LoadedForms => _loadedForms;

        /// <summary>
        /// Visible loose forms are updated on every call, but dock contents only on a real change
        /// of state. For example, two calls with false in a row save the active pane only once, so
        /// the second call cannot replace it.
        /// </summary>
        public static void EnabledAll(bool enabled)
        {
            _loadedForms.ForEach(p =>
            {
                if (p.Visible)
                {
                    p.Enabled = enabled;
                }
            });

            if (_dockPanel == null || enabled == _contentEnabled)
            {
                return;
            }

            _contentEnabled = enabled;
            if (!enabled)
            {
                // Saved before the contents are disabled so the same pane can be activated again
                // when they are re-enabled.
                _prevActivePane = _dockPanel.ActiveDocumentPane;
            }
            foreach (var c in _dockPanel.Contents.Cast<DockContent>())
            {
                if (c.Visible)
                {
                    c.Enabled = enabled;
                }
            }
            if (enabled)
            {
                if (_prevActivePane != null)
                {
                    _prevActivePane.Activate();
                    _prevActivePane = null;
                }
            }
        }

        /// <summary>
        /// Moves the ActiveDocumentChanged subscription from the old panel to the new one, so only
        /// the current panel forwards events; passing null just detaches.
        /// </summary>
        public static void SetFormContainer(DockPanel dockPanel)
        {
            if (_dockPanel != null)
            {
                _dockPanel.ActiveDocumentChanged -= _dockPanel_ActiveDocumentChanged;
            }

            _dockPanel = dockPanel;

            if (_dockPanel != null)
            {
                _dockPanel.ActiveDocumentChanged += _dockPanel_ActiveDocumentChanged;
            }
        }

        private static void _dockPanel_ActiveDocumentChanged(object sender, EventArgs e)
        {
            OnActiveDocumentChanged();
        }

        public static void CloseAll()
        {
            // Iterates over a copy because each Close raises FormClosed, whose handler removes the
            // form from _loadedForms.
            foreach (var form in _loadedForms.ToList())
            {
                form.Close();
            }

            if (_dockPanel != null)
            {
                // Also iterates over a copy, since closing contents can change the panel's
                // Contents collection during the loop.
                foreach (var content in _dockPanel.Contents.ToList())
                {
                    content.DockHandler.Close();
                }
            }
        }

        /// <summary>
        /// Closes only the first loaded form with that Name; unknown names are ignored.
        /// </summary>
        public static void CloseForm(string formName)
        {
            _loadedForms.FirstOrDefault(p => p.Name == formName)?.Close();
        }

        /// <summary>
        /// Returns null when there is no panel; otherwise the cast throws if the panel's parent is
        /// not an fMain.
        /// </summary>
        public static fMain GetAppMainForm()
        {
            if (_dockPanel == null)
            {
                return null;
            }

            return (fMain)_dockPanel.Parent;
        }

        public static void AppMainFormShow()
        {
            if (_dockPanel == null)
            {
                return;
            }

            ((fMain)_dockPanel.Parent)?.ShowMe();
        }


        #region Show not dockable forms

        /// <summary>
        /// Corner of the reference rectangle, or its center, that ShowForm aligns a newly created
        /// form to.
        /// </summary>
        public enum FormPositionEnum
        {
            LeftTop,
            LeftBottom,
            RightTop,
            RightBottom,
            Center
        }

        /// <summary>
        /// Only a newly created form is placed and shown; an existing one is made visible and
        /// tagged "Old". The reference rectangle is the active document's client area, minus 25
        /// pixels at the top, or else the panel's client area. It is shrunk on each side by half
        /// the difference between the form's Aero-inclusive bounds and its plain size.
        /// </summary>
        public static Form ShowForm(string formTypeName, FormPositionEnum position, bool stick = false, bool asDialog = false, object[] showParameters = null)
        {
            var frm = TryShowForm(formTypeName, out var newForm);
            if (newForm && _dockPanel != null)
            {
                var owner = (Form)_dockPanel.Parent;
                var f1 = frm.GetBoundsIncludingAero();
                // Half the extra border on each side: bounds 16 wider and 8 taller than the form
                // give delt (8, 4).
                var delt = new Point((f1.Width - frm.Width) / 2, (f1.Height - frm.Height) / 2);
                Rectangle rcMain;
                Form fdoc = null;
                if (_dockPanel.ActiveDocument != null)
                {
                    fdoc = _dockPanel.ActiveDocument.DockHandler.Form;
                }
                if (fdoc != null && !fdoc.IsDisposed)
                {
                    rcMain = new Rectangle(fdoc.PointToScreen(new Point(delt.X, delt.Y + 25)),
                        new Size(fdoc.ClientRectangle.Width - 2 * delt.X,
                            fdoc.ClientRectangle.Height - 2 * delt.Y - 25));
                }
                else
                {
                    rcMain = new Rectangle(_dockPanel.PointToScreen(new Point(delt.X, delt.Y)),
                        new Size(_dockPanel.ClientRectangle.Width - 2 * delt.X,
                            _dockPanel.ClientRectangle.Height - 2 * delt.Y));
                }

                switch (position)
                {
                    case FormPositionEnum.LeftTop:
                        {
                            frm.Location = new Point(rcMain.Left, rcMain.Top);
                            break;
                        }
                    case FormPositionEnum.LeftBottom:
                        {
                            frm.Location = new Point(rcMain.Left, rcMain.Bottom - frm.Height);
                            break;
                        }
                    case FormPositionEnum.RightTop:
                        {
                            frm.Location = new Point(rcMain.Right - frm.Width, rcMain.Top);
                            break;
                        }
                    case FormPositionEnum.RightBottom:
                        {
                            frm.Location = new Point(rcMain.Right - frm.Width, rcMain.Bottom - frm.Height);
                            break;
                        }
                    case FormPositionEnum.Center:
                        {
                            // Centering: with rcMain from Left 100 to Right 500 and a form 200
                            // wide, X = (100 + 500 - 200) / 2 = 200, leaving 100 on each side.
                            frm.Location = new Point((rcMain.Left + rcMain.Right - frm.Width) / 2
                                , (rcMain.Top + rcMain.Bottom - frm.Height) / 2);
                            break;
                        }
                }

                frm.Tag = showParameters;

                // Sticky showing applies only to VelcroFormBase forms; any other form, or stick
                // false, is shown as a dialog or modeless.
                if (frm is VelcroFormBase vfrm && stick)
                {
                    vfrm.Show(owner, position);
                }
                else
                {
                    if (asDialog)
                    {
                        // The dialog form is disposed when ShowDialog returns, and its Disposed
                        // handler removes it from _loadedForms before the reference is returned.
                        using (frm)
                        {
                            frm.ShowDialog(owner);
                        }
                    }
                    else
                    {
                        frm.Show(owner);
                    }
                }
            }
            else
            {
                frm.Tag = "Old";
                if (!frm.Visible)
                {
                    frm.Visible = true;
                }
            }

            return frm;
        }

        /// <summary>
        /// Places a new form at a screen point and keeps it inside the working area of the screen
        /// containing that point. When the main form is maximized, it is kept inside the panel's
        /// screen rectangle instead.
        /// </summary>
        public static Form ShowForm(string formTypeName, Point screenLocation, bool asDialog = false, object[] showParameters = null)
        {
            var frm = TryShowForm(formTypeName, out var newForm);
            if (newForm && _dockPanel != null)
            {
                var owner = (Form)_dockPanel.Parent;
                var frmRect = frm.GetBoundsIncludingAero();
                var delt = new Point((frmRect.Width - frm.Width) / 2, (frmRect.Height - frm.Height) / 2);

                frmRect.Location = screenLocation;

                Rectangle rcMain = GetAppMainForm().WindowState != FormWindowState.Maximized ? Screen.GetWorkingArea(screenLocation) : _dockPanel.RectangleToScreen(_dockPanel.ClientRectangle);

                // Clamping example: with an area 1920 wide and a rectangle at Left 1800 that is
                // 300 wide, Right is 2100, so it is offset by -180 to Left 1620.
                if (!rcMain.Contains(frmRect))
                {
                    if (frmRect.Top < rcMain.Top) frmRect.Offset(0, rcMain.Top - frmRect.Top);
                    if (frmRect.Bottom > rcMain.Bottom) frmRect.Offset(0, rcMain.Bottom - frmRect.Bottom);
                    if (frmRect.Left < rcMain.Left) frmRect.Offset(rcMain.Left - frmRect.Left, 0);
                    if (frmRect.Right > rcMain.Right) frmRect.Offset(rcMain.Right - frmRect.Right, 0);
                }

                // The clamp runs on the larger Aero-inclusive rectangle, which is then shifted by
                // half its extra border before becoming the form's Location.
                frmRect.Offset(delt.X, delt.Y);
                frm.Location = frmRect.Location;

                frm.Tag = showParameters;

                if (asDialog)
                {
                    using (frm)
                    {
                        frm.ShowDialog(owner);
                    }
                }
                else
                {
                    frm.Show(owner);
                }
            }
            else
            {
                frm.Tag = "Old";
                if (!frm.Visible)
                {
                    frm.Visible = true;
                }
            }

            return frm;
        }

        /// <summary>
        /// Reuses the loaded form with that Name, showing and activating it. Otherwise it creates
        /// one from the type fMain.Namespace + "." + name, hooks the removal handlers, adds it to
        /// the list and sets newForm without showing it. An unknown name makes Type.GetType return
        /// null and CreateInstance throw.
        /// </summary>
        private static Form TryShowForm(string formTypeName, out bool newForm)
        {
            newForm = false;

            var frm = _loadedForms.FirstOrDefault(p => p.Name == formTypeName);
            if (frm == null)
            {
                frm = (Form)Activator.CreateInstance(Type.GetType(typeof(fMain).Namespace + "." + formTypeName));
                frm.FormClosed += OnFormClosed;
                frm.Disposed += OnDisposed;
                _loadedForms.Add(frm);
                newForm = true;
            }
            else
            {
                if (!frm.Visible)
                {
                    frm.Show();
                }
                frm.Activate();
            }
            return frm;
        }

        /// <summary>
        /// Both close and dispose remove the form; List.Remove simply returns false when the form
        /// is already gone.
        /// </summary>
        private static void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            _loadedForms.Remove((Form)sender);
        }

        private static void OnDisposed(object sender, EventArgs e)
        {
            _loadedForms.Remove((Form)sender);
        }
        #endregion


        #region IDockContent


        /// <summary>
        /// Matches contents by Name and returns null when no panel is set or nothing matches.
        /// </summary>
        public static DockContent DockableFormFind(string nameForm) => _dockPanel?.Contents.Cast<DockContent>().FirstOrDefault(dk => dk.Name == nameForm);

        /// <summary>
        /// Показывает доксируемое окно, описанное в нашем коде
        /// </summary>
        public static DockContent DockableFormShowNew(string nameForm, bool formSizable = true, object[] showParameters = null)
        {
            // Creates a new instance every time, without looking for an existing one.
            if (_dockPanel == null)
            {
                return null;
            }

            DockContent dockContent = (DockContent)Activator.CreateInstance(Type.GetType(typeof(fMain).Namespace + "." + nameForm));

            dockContent.Tag = showParameters;

            if (dockContent.ShowHint == DockState.Float)
            {
                // Centers the floating content on the main window: for parent Left 100, Width 1000
                // and content Width 400, X = (1000 - 400) / 2 + 100 = 400.
                Point loc = new Point((_dockPanel.Parent.Width - dockContent.Width) / 2 + _dockPanel.Parent.Left
                    , (_dockPanel.Parent.Height - dockContent.Height) / 2 + _dockPanel.Parent.Top);
                dockContent.Location = loc;
                dockContent.Show(_dockPanel, dockContent.Bounds);
                if (!formSizable)
                {
                    // FloatPane is read after Show, once the content has been placed as floating.
                    dockContent.FloatPane.FloatWindow.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                }
            }
            else
            {
                dockContent.Show(_dockPanel);
            }

            return dockContent;
        }

        /// <summary>
        /// Ищет загруженное окно, описанное в code behind. Если не находит - то создаёт новое и показывает его
        /// </summary>
        public static DockContent DockableFormShow(string nameForm, bool formSizable = true, object[] showParameters = null)
        {
            // Reuses an already loaded content of that Name, restoring its dock state if hidden
            // and tagging it "Old".
            DockContent dockContent = DockableFormFind(nameForm);

            if (dockContent != null)
            {
                if (!dockContent.Visible)
                    DockableFormShowContent(dockContent);
                dockContent.Activate();
                dockContent.Tag = "Old";
                return dockContent;
            }

            // A name with a suffix after "*" creates the type named before the star and renames
            // the new content to the full name. This lets several instances of one type be found
            // separately. A star at position 0 is not treated as a separator.
            int delim = nameForm.IndexOf("*");
            string lookupName = nameForm;
            if (0 < delim)
            {
                nameForm = nameForm.Substring(0, delim);
            }

            DockContent created = DockableFormShowNew(nameForm, formSizable, showParameters);
            if (created != null && 0 < delim)
                created.Name = lookupName;
            return created;
        }

        public static void DockableFormClose(string nameForm) => DockableFormFind(nameForm)?.DockHandler.Close();

        /// <summary>
        /// show dockable form in Documents
        /// </summary>
        public static Form DocumentInPaneShow(string nameForm, DockAlignment dockAlignment, object[] showParameters = null)
        {
            // Same reuse path as DockableFormShow; only new contents are placed in the document
            // area.
            DockContent dockContent = DockableFormFind(nameForm);

            if (dockContent != null)
            {
                if (!dockContent.Visible)
                    DockableFormShowContent(dockContent);
                dockContent.Activate();
                dockContent.Tag = "Old";
                return dockContent;
            }

            int delim = nameForm.IndexOf("*");
            string lookupName = nameForm;
            if (0 < delim)
            {
                nameForm = nameForm.Substring(0, delim);
            }

            dockContent = (DockContent)Activator.CreateInstance(Type.GetType(typeof(fMain).Namespace + "." + nameForm));
            if (0 < delim)
                dockContent.Name = lookupName;
            dockContent.Tag = showParameters;
            // Adds Document to the allowed areas so the content can go beside a document whatever
            // its own settings allow.
            dockContent.DockAreas = dockContent.DockAreas | DockAreas.Document;

            // The new content is split off the first open document's pane at 40 per cent of its
            // size; with no document open it becomes the first document.
            var document = _dockPanel.Documents.FirstOrDefault();
            if (document == null)
                dockContent.Show(_dockPanel, DockState.Document);
            else
                dockContent.Show(document.DockHandler.Pane, dockAlignment, 0.4);

            return dockContent;
        }

        /// <summary>
        /// True only when Tag is exactly the string "Old", set on reuse; fresh windows carry the
        /// parameter array or null.
        /// </summary>
        public static bool DockableFormIsOld(Form frm) => frm?.Tag != null && frm.Tag is string && (string)frm.Tag == "Old";


        /// <summary>
        /// A Hidden content is just unhidden in its previous place. Auto-hide states are mapped to
        /// their docked side so the content reopens pinned, and any other state is shown as it was.
        /// </summary>
        private static void DockableFormShowContent(DockContent dockContent)
        {
            DockState showState = dockContent.DockHandler.DockState;

            if (showState == DockState.Hidden)
            {
                dockContent.DockHandler.IsHidden = false;
                return;
            }
            else
            {
                if (showState == DockState.DockBottomAutoHide)
                    showState = DockState.DockBottom;
                else if (showState == DockState.DockLeftAutoHide)
                    showState = DockState.DockLeft;
                else if (showState == DockState.DockRightAutoHide)
                    showState = DockState.DockRight;
                else if (showState == DockState.DockTopAutoHide)
                    showState = DockState.DockTop;
            }

            dockContent.DockHandler.Show(dockContent.DockHandler.DockPanel, showState);
        }

        //поиск форм в DockPanel
        private static DockContent DockableFormFindInDocuments(string nameForm) => _dockPanel?.Documents.Cast<DockContent>().FirstOrDefault(dk => dk.Name == nameForm);
        #endregion
    }
}
