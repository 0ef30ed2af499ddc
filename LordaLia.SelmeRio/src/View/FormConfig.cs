/*
 * Persists a form's window state, size and location and later puts them back on a form. Save keeps
 * the normal-state bounds even for a maximized form. Restore first pulls an off-screen saved
 * position into the primary screen's working area, then applies state, size and location in that
 * order. The dictionary and nested config list are carried along for callers to fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.View
{
    [DataContract]
    internal class FormConfig : ViewConfigBase
    {
        [DataMember]
        private Size _formSize;

        [DataMember]
        private Point _formLocation;

        [DataMember]
        private int _formState;

        /// <summary>
        /// 窗体内部设置的变量　可自定义
        /// </summary>
        [DataMember]
        Dictionary< string, object > _innerVariables = new Dictionary< string, object >();

        /// <summary>
        /// 窗体内部的视图配置　子类的窗体用到
        /// </summary>
        [DataMember]
        List< ViewConfigBase > _innerViewConfigs = new List< ViewConfigBase >();

        public FormConfig( string cfgName )
        {
            Name = cfgName;
        }

        public Dictionary< string, object > InnerVariables
        {
            get { return _innerVariables; }
        }

        public List< ViewConfigBase > InnerViewConfigs
        {
            get { return _innerViewConfigs; }
        }

        public void Save( Form form )
        {
            _formState = (int)form.WindowState;
            //此值代表窗口最大化前窗口大小的内存
            if ( form.WindowState == FormWindowState.Normal )
            {
                _formSize = form.Size;
                _formLocation = form.Location;
            }
            else//非正常状态时保存窗口还原后的大小和位置
            {
                _formSize = form.RestoreBounds.Size;
                _formLocation = form.RestoreBounds.Location;
            }
        }
        public void Restore( Form form, bool size, bool location, bool state = true )
        {
            //#6510 同一台电脑不同分辨率 上次保存的位置超出屏幕的话
            using ( Graphics g = form.CreateGraphics() )
            {
                // This is a 2 cm by 1 cm box in pixels; at 96 DPI that is 75 by 37. That corner
                // area of the form must lie inside the working area, or the saved location is
                // replaced.
                var ss = new Size( (int)( 2 * g.DpiX / 2.54 ), (int)( 1 * g.DpiY / 2.54 ) );
                //修正位置为工作区
                if ( !Screen.PrimaryScreen.WorkingArea.Contains( new Rectangle( _formLocation, ss ) ) )
                {
                    // The correction is written back into the field, so the object keeps the
                    // adjusted location afterwards.
                    _formLocation = Screen.PrimaryScreen.WorkingArea.Location;
                }
            }

            var fmState = (FormWindowState)_formState;
            // A saved minimized state is never reapplied, which leaves the form in its current
            // state.
            if ( state && fmState != FormWindowState.Minimized )
            {
                form.WindowState = fmState;
            }
            if ( size && !_formSize.IsEmpty )
            {
                form.Size = this._formSize;
            }
            // Point.IsEmpty is true for (0, 0), so a location saved exactly at the screen origin
            // is not applied.
            if ( location && !_formLocation.IsEmpty )
            {
                form.Location = _formLocation;
            }
        }
    }
}
