/*
 * Shows every member of an enum type as an item in a CheckedListBox and keeps a combined flags
 * value in step with the check marks. The constructor fills the box and a helper list in the same
 * order, so item index i matches helper i. Each user check updates the flags in the ItemCheck
 * handler, which then calls SetFlags to redraw every mark from that value.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;


namespace Owl.Windows.Forms
{
    internal class CheckedListBoxEnumEditor<T>
    {
        private class EnumEditHelper<T1>
        {
            public string Name { get; set; }
            public object Value { get; set; }
            public bool Checked { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

        private readonly List<EnumEditHelper<T>> lstHelper;
        private readonly CheckedListBox chkBox;
        private T flags;

        private CheckedListBoxEnumEditor()
        {

        }

        public CheckedListBoxEnumEditor(CheckedListBox chkBox, T flags)
        {
            Type type = typeof(T);

            if (type.BaseType != typeof(Enum))
            {
                throw new ArgumentException("T must be an enumeration.");
            }

            this.chkBox = chkBox;
            chkBox.Items.Clear();

            string[] names = Enum.GetNames(type);
            T[] values = (T[])Enum.GetValues(type);

            lstHelper = new List<EnumEditHelper<T>>(names.Length);

            for (int i = 0; i < names.Length; i++)
            {
                EnumEditHelper<T> item = new EnumEditHelper<T>()
                {
                    Name = names[i],
                    Value = values[i]
                };

                lstHelper.Add(item);
                chkBox.Items.Add(item);
            }

            chkBox.ItemCheck += chkBox_ItemCheck;
            SetFlags(flags);
        }

        private void chkBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            EnumEditHelper<T> item = (EnumEditHelper<T>)chkBox.Items[e.Index];

            if (e.NewValue == CheckState.Checked)
            {
                // A nonzero value is OR-ed in, e.g. flags 5 plus value 2 gives 7; checking a
                // zero-valued member replaces flags with zero.
                flags = (int)(dynamic)item.Value != 0 ? flags | (dynamic)item.Value : item.Value;
            }
            else
            {
                // OR then XOR clears just the bits of this value: flags 7, value 4 gives (7|4)^4 =
                // 3.
                flags = (flags | (dynamic)item.Value) ^ (dynamic)item.Value;
            }

            SetFlags(flags);
        }

        public void SetFlags(T flags)
        {
            this.flags = flags;
            // Detaching the handler keeps SetItemChecked from re-entering chkBox_ItemCheck while
            // the marks are rewritten.
            chkBox.ItemCheck -= chkBox_ItemCheck;
            dynamic svalue = flags;

            for (int i = 0; i < lstHelper.Count; i++)
            {
                dynamic inValue = lstHelper[i].Value;

                // Checked when equal to flags or sharing any bit: flags 5 checks value 4 (4&5=4)
                // but not 2; a zero item is checked only when flags is zero.
                lstHelper[i].Checked = inValue == svalue || (inValue & svalue) > 0;

                chkBox.SetItemChecked(i, lstHelper[i].Checked);
            }

            chkBox.ItemCheck += new ItemCheckEventHandler(chkBox_ItemCheck);
        }

        public T GetFlags()
        {
            return flags;
        }
    }
}
