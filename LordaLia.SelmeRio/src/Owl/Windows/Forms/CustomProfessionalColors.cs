/*
 * Supplies fixed colors to the WinForms professional tool strip renderer. Each override returns
 * one constant color, and any property not overridden keeps the ProfessionalColorTable default. A
 * renderer built on this table paints menus, drop-downs, status strips and toolbar buttons with
 * these values. DropDownItemFormatter.SetColorTable copies MenuItemSelected,
 * MenuItemSelectedGradientBegin and End, and MenuItemBorder from it into its combo box colors.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// Every getter builds its color on each call, so the table holds no state and one instance can
    /// be shared by several renderers.
    /// </summary>
    internal class CustomProfessionalColors : ProfessionalColorTable
    {

        #region Colors Tool Strip

        // закруглённая рамка toolStripDropDown
        // цвет фона dropDownMenu

        //контекстное меню, всплывающее окно
        public override System.Drawing.Color ToolStripGradientBegin
        {
            // The three tool strip stops step from light to darker blue-grey, 199,208,223 then
            // 186,196,213 then 174,185,202, about 10 to 13 units less per channel at each step.
            get { return Color.FromArgb(199, 208, 223); }
        }

        //само всплывающее окно - контекстное меню
        // цвет фона dropDownMenu
        public override System.Drawing.Color ToolStripGradientMiddle
        {
            get { return Color.FromArgb(186, 196, 213); }
        }

        public override System.Drawing.Color ToolStripGradientEnd
        {
            get { return Color.FromArgb(174, 185, 202); }
        }


        // очень тонкая граница
        public override System.Drawing.Color ToolStripBorder
        {
            get { return Color.Silver; }
        }


        //цвет фона MenuStrip - градиент
        public override System.Drawing.Color MenuStripGradientBegin
        {
            // The menu strip gradient runs from White to the blue-grey 188,196,216.
            get { return Color.White; }
        }

        //цвет фона MenuStrip - градиент
        public override System.Drawing.Color MenuStripGradientEnd
        {
            get { return Color.FromArgb(188, 196, 216); }
        }


        //контур selected and pressed
        public override System.Drawing.Color MenuItemBorder
        {
            // Gold is also the outline of a selected combo box row once
            // DropDownItemFormatter.SetColorTable is given this table.
            get { return Color.Gold; }
        }


        // если дочерняя, граница тени и контура у selected and pressed и selected 
        public override System.Drawing.Color MenuItemPressedGradientBegin
        {
            // All three pressed stops are the same 233,236,238, so a pressed item is filled flat,
            // in the same color as the image margin below.
            get { return Color.FromArgb(233, 236, 238); }
        }

        public override System.Drawing.Color MenuItemPressedGradientEnd
        {
            get { return Color.FromArgb(233, 236, 238); }
        }

        public override System.Drawing.Color MenuItemPressedGradientMiddle
        {
            get { return Color.FromArgb(233, 236, 238); }
        }


        // цвет фона для выделенного selected
        // контур селектед and pressed 
        public override System.Drawing.Color MenuItemSelected
        {
            // SetColorTable also uses Cornsilk for the formatter's edit background and for both of
            // its edit gradient stops, which makes that gradient flat.
            get { return Color.Cornsilk; }
        }


        /// <summary>
        /// White to NavajoWhite; the formatter copies this pair as the gradient of its selected
        /// list row.
        /// </summary>
        public override System.Drawing.Color MenuItemSelectedGradientBegin
        {
            get { return Color.White; }
        }

        public override System.Drawing.Color MenuItemSelectedGradientEnd
        {
            get { return Color.NavajoWhite; }
        }


        # endregion

        # region Colors StatusStrip

        //статус бар
        public override System.Drawing.Color StatusStripGradientBegin
        {
            // Begin and End are equal, so the status strip is drawn as a flat dark blue.
            get { return Color.FromArgb(41, 57, 85); }
        }

        public override System.Drawing.Color StatusStripGradientEnd
        {
            get { return Color.FromArgb(41, 57, 85); }
        }

        # endregion



        # region Colors Кнопки и угол toolstrip

        //обозначение панели слева и границы селекта
        public override System.Drawing.Color ButtonSelectedBorder
        {
            // The same gold-brown value outlines a selected button.
            get { return Color.FromArgb(229, 195, 101); }
        }


        // градиент для угла для панелей 
        // бэк у кнопки
        public override System.Drawing.Color ButtonSelectedGradientBegin
        {
            get { return Color.White; }
        }

        // цвет обозначения панели слева дочерней
        // width ширина левой панели 
        // high 1 выс
        // контур кнопки у selected
        public override System.Drawing.Color ButtonSelectedGradientEnd
        {
            // Middle and End share NavajoWhite, so only Begin differs from the final color of the
            // button gradient.
            get { return Color.NavajoWhite; }
        }

        public override System.Drawing.Color ButtonSelectedGradientMiddle
        {
            get { return Color.NavajoWhite; }
        }


        //пограничная граница селектед
        public override System.Drawing.Color ButtonSelectedHighlightBorder
        {
            get { return Color.Red; }
        }

        #endregion

        #region Colors Иконочное поле

        /// <summary>
        /// Three equal stops give a flat image margin, matching the pressed menu item color.
        /// </summary>
        public override System.Drawing.Color ImageMarginGradientBegin
        {
            get { return Color.FromArgb(233, 236, 238); }
        }
        public override System.Drawing.Color ImageMarginGradientEnd
        {
            get { return Color.FromArgb(233, 236, 238); }
        }
        public override System.Drawing.Color ImageMarginGradientMiddle
        {
            get { return Color.FromArgb(233, 236, 238); }
        }


        /// <summary>
        /// The revealed margin goes from White to Black, with Middle and End both Black.
        /// </summary>
        public override System.Drawing.Color ImageMarginRevealedGradientBegin
        {
            get { return Color.White; }
        }
        public override System.Drawing.Color ImageMarginRevealedGradientEnd
        {
            get { return Color.Black; }
        }
        public override System.Drawing.Color ImageMarginRevealedGradientMiddle
        {
            get { return Color.Black; }
        }
        #endregion

        #region seperator

        /// <summary>
        /// The dark and light separator lines are Black and White.
        /// </summary>
        public override System.Drawing.Color SeparatorDark
        {
            get { return Color.Black; }
        }

        public override System.Drawing.Color SeparatorLight
        {
            get { return Color.White; }
        }



        #endregion

        #region ТулСтрипДропДаунБэкграунд

        //цвет фона toolstripDropDown
        public override System.Drawing.Color ToolStripDropDownBackground
        {
            // A single flat color fills the drop-down area behind its items.
            get { return Color.FromArgb(223, 227, 233); }
        }

        #endregion

        #region ToolStripPanel градиент верха

        // универсальное верхняя граница общая черная 
        public override System.Drawing.Color ToolStripPanelGradientBegin
        {
            // The tool strip panel gradient runs from Black to White.
            get { return Color.Black; }
        }

        public override System.Drawing.Color ToolStripPanelGradientEnd
        {
            get { return Color.White; }
        }

        #endregion

    }
}
