using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Owl.Windows.Forms
{
    /// <summary>Indexes of the state images in a property view's image list.</summary>
    public enum OwlImages
    {
        Difference = 0,
        Attention = 1
    }

    /// <summary>
    /// Shows the items of a list as the sub-properties of the list's row; each item's row takes its
    /// name from the item's DisplayNameAttribute. The rows of a list are made once and kept, so
    /// marks set on them stay.
    /// </summary>
    public class ExpandableIEnumerationConverter : ExpandableObjectConverter
    {
        private readonly ConditionalWeakTable<object, PropertyDescriptorCollection> _items = new ConditionalWeakTable<object, PropertyDescriptorCollection>();

        public override bool GetPropertiesSupported(ITypeDescriptorContext context) => true;

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (!(value is IEnumerable list) || value is string) return base.GetProperties(context, value, attributes);

            return _items.GetValue(value, key =>
            {
                var items = ((IEnumerable)key).Cast<object>().Select((item, i) =>
                {
                    // An item with a converter of its own (a wagon group) keeps it.
                    var own = System.ComponentModel.TypeDescriptor.GetAttributes(item ?? new object()).Cast<Attribute>().ToList();
                    own.Add(new ReadOnlyAttribute(true));
                    if (!own.OfType<TypeConverterAttribute>().Any())
                        own.Add(new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
                    return (System.ComponentModel.PropertyDescriptor)new DynamicTypeDescriptor.PropertyDescriptor(key.GetType(), "[" + i + "]",
                        item?.GetType() ?? typeof(object), item, own.ToArray());
                }).ToArray();
                return new PropertyDescriptorCollection(items);
            });
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is IEnumerable list && !(value is string))
                return "(" + list.Cast<object>().Count() + ")";
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>An editor that offers no editing, so a list row shows no "..." button.</summary>
    public class ReadOnlyEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.None;
    }
}
