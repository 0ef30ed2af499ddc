/*
 * Wraps an object's component-model properties in descriptors whose attributes can be changed
 * while the program runs, and makes a property grid show them. SessionTypeDescriptor builds one
 * TypeDescriptor per object and registers a provider for that object alone. Any later
 * TypeDescriptor.GetProperties call on it, the grid's included, then gets the wrapped descriptors
 * until Clear removes the provider. Each PropertyDescriptor reads its display name, category,
 * description, browsability, read-only flag, converter and editor from its current attributes on
 * every call, so an attribute changed after construction shows on the next refresh. The site from
 * GetSite carries an IPropertyValueUIService that hands each descriptor's StateItems to the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing.Design;

namespace DynamicTypeDescriptor
{
    /// <summary>
    /// A property whose attributes can be changed after it is made (through
    /// AttributeCollectionExtension), either standing for a real property of the component or
    /// holding a value of its own, with state icons for the property grid.
    /// </summary>
    public class PropertyDescriptor : System.ComponentModel.PropertyDescriptor
    {
        /// <summary>
        /// Null for a descriptor that holds its own value; GetValue, SetValue, IsReadOnly and
        /// Converter branch on it.
        /// </summary>
        private readonly System.ComponentModel.PropertyDescriptor _inner;
        private readonly Type _componentType;
        private readonly Type _propertyType;
        /// <summary>
        /// The value of a descriptor without _inner, starting as the value given to the
        /// constructor.
        /// </summary>
        private object _value;
        /// <summary>
        /// Converter cache: the instance and the type it was made from, rebuilt only when the
        /// TypeConverterAttribute comes to name another type.
        /// </summary>
        private TypeConverter _converter;
        private Type _converterType;

        /// <summary>
        /// The inner descriptor's attributes become this descriptor's own collection, while values
        /// are still read and written through the inner descriptor.
        /// </summary>
        public PropertyDescriptor(System.ComponentModel.PropertyDescriptor inner)
            : base(inner.Name, inner.Attributes.Cast<Attribute>().ToArray())
        {
            _inner = inner;
            _componentType = inner.ComponentType;
            _propertyType = inner.PropertyType;
        }

        public PropertyDescriptor(Type componentType, string name, Type propertyType, object value, Attribute[] attributes)
            : base(name, attributes)
        {
            _componentType = componentType;
            _propertyType = propertyType;
            _value = value;
        }

        /// <summary>Icons shown beside the value in a property grid that has the type descriptor's site.</summary>
        public ICollection<System.Drawing.Design.PropertyValueUIItem> StateItems { get; } = new List<System.Drawing.Design.PropertyValueUIItem>();

        /// <summary>
        /// Each property below treats a null from here as not set and falls back to a default.
        /// </summary>
        private T GetAttribute<T>() where T : Attribute => (T)Attributes.Get(typeof(T));

        public override string DisplayName => GetAttribute<DisplayNameAttribute>()?.DisplayName ?? Name;

        /// <summary>
        /// Mono's PropertyGrid leaves out a category holding a property of the category's own name:
        /// there such a category ends in a zero-width space, which shows nothing.
        /// </summary>
        public override string Category
        {
            get
            {
                var category = GetAttribute<CategoryAttribute>()?.Category ?? CategoryAttribute.Default.Category;
                return category == DisplayName && Type.GetType("Mono.Runtime") != null ? category + "\u200B" : category;
            }
        }

        public override string Description => GetAttribute<DescriptionAttribute>()?.Description ?? string.Empty;

        public override bool IsBrowsable => GetAttribute<BrowsableAttribute>()?.Browsable ?? true;

        /// <summary>
        /// The attribute wins. Without one, the inner descriptor decides, and a descriptor holding
        /// its own value is read-only, so such a property needs ReadOnly(false) to be edited.
        /// </summary>
        public override bool IsReadOnly => GetAttribute<ReadOnlyAttribute>()?.IsReadOnly ?? (_inner?.IsReadOnly ?? true);

        public override Type ComponentType => _componentType;

        public override Type PropertyType => _propertyType;

        /// <summary>The converter the TypeConverterAttribute names now, else the property type's.</summary>
        public override TypeConverter Converter
        {
            get
            {
                var attr = GetAttribute<TypeConverterAttribute>();
                // Type.GetType must be able to resolve the name from here (assembly-qualified for
                // other assemblies); an unresolved name is handled like a missing attribute.
                var type = attr == null ? null : Type.GetType(attr.ConverterTypeName);
                // No usable attribute: the inner descriptor's converter, or the property type's
                // default converter for a descriptor holding its own value.
                if (type == null) return _inner?.Converter ?? System.ComponentModel.TypeDescriptor.GetConverter(_propertyType);
                // A new converter is created only on the first call or after the attribute names a
                // different type, so the grid keeps one instance between refreshes.
                if (_converter == null || _converterType != type)
                {
                    _converterType = type;
                    _converter = (TypeConverter)Activator.CreateInstance(type);
                }
                return _converter;
            }
        }

        public override object GetEditor(Type editorBaseType)
        {
            // A new editor instance is made on each call from the EditorAttribute's type name;
            // when none resolves, the base lookup by editorBaseType applies.
            var attr = Attributes.Get(typeof(EditorAttribute)) as EditorAttribute;
            var type = attr == null ? null : Type.GetType(attr.EditorTypeName);
            return type != null ? Activator.CreateInstance(type) : base.GetEditor(editorBaseType);
        }

        /// <summary>
        /// Reset is not offered for these properties, and ResetValue below does nothing.
        /// </summary>
        public override bool CanResetValue(object component) => false;

        public override object GetValue(object component) => _inner != null ? _inner.GetValue(component) : _value;

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            if (_inner != null) _inner.SetValue(component, value);
            else _value = value;
            // Raised after either kind of store, so handlers added through AddValueChanged see the
            // change.
            OnValueChanged(component, EventArgs.Empty);
        }

        /// <summary>A value other than its DefaultValueAttribute is shown in bold.</summary>
        public override bool ShouldSerializeValue(object component)
        {
            var def = GetAttribute<DefaultValueAttribute>();
            // E.g. DefaultValue(0) with value 5 gives true (bold), with value 0 false; a property
            // without DefaultValueAttribute is never bold.
            return def != null && !Equals(GetValue(component), def.Value);
        }
    }

    /// <summary>
    /// The properties of one object as a property grid sees them, each a DynamicTypeDescriptor
    /// PropertyDescriptor that can be changed and added to.
    /// </summary>
    public class TypeDescriptor : CustomTypeDescriptor
    {
        private readonly object _instance;
        private readonly PropertyDescriptorCollection _properties;
        private SimpleSite _site;

        public TypeDescriptor(ICustomTypeDescriptor parent, object instance)
            : base(parent)
        {
            _instance = instance;
            // The list is built once, and the same descriptors are returned on every call, so
            // attribute changes made on them persist across the grid's later calls.
            _properties = new PropertyDescriptorCollection(
                parent.GetProperties().Cast<System.ComponentModel.PropertyDescriptor>().Select(p => (System.ComponentModel.PropertyDescriptor)new PropertyDescriptor(p)).ToArray());
        }

        public override PropertyDescriptorCollection GetProperties() => _properties;

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // No filter gives the whole list.
            if (attributes == null || attributes.Length == 0) return _properties;
            var filtered = _properties.Cast<System.ComponentModel.PropertyDescriptor>()
                .Where(p => attributes.All(a => Matches(p, a))).ToArray();
            return new PropertyDescriptorCollection(filtered);
        }

        private static bool Matches(System.ComponentModel.PropertyDescriptor pd, Attribute filter)
        {
            // When no attribute of the filter's type is found, the property passes only a filter
            // that is the default of its type.
            var own = pd is PropertyDescriptor dpd ? dpd.Attributes.Get(filter.GetType()) : pd.Attributes[filter.GetType()];
            return own == null ? filter.IsDefaultAttribute() : own.Match(filter);
        }

        /// <summary>
        /// Every property is owned by the wrapped instance, so the grid reads and writes values on
        /// it.
        /// </summary>
        public override object GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd) => _instance;

        /// <summary>
        /// A site for the property grid that shows the state icons of these descriptors.
        /// </summary>
        public ISite GetSite()
        {
            // Built on the first call and reused, so every grid given this site shares one
            // service.
            if (_site == null)
            {
                _site = new SimpleSite { Name = _instance?.GetType().Name };
                _site.AddService<IPropertyValueUIService>(new PropertyValueUIService());
            }
            return _site;
        }

        private sealed class PropertyValueUIService : IPropertyValueUIService
        {
            /// <summary>
            /// Multicast delegate; adding and removing combine handlers into it.
            /// </summary>
            private PropertyValueUIHandler _handlers;

            public event EventHandler PropertyUIValueItemsChanged;

            public void AddPropertyValueUIHandler(PropertyValueUIHandler newHandler) => _handlers += newHandler;

            public void RemovePropertyValueUIHandler(PropertyValueUIHandler newHandler) => _handlers -= newHandler;

            public System.Drawing.Design.PropertyValueUIItem[] GetPropertyUIValueItems(ITypeDescriptorContext context, System.ComponentModel.PropertyDescriptor propDesc)
            {
                var items = new System.Collections.ArrayList();
                // The descriptor's own icons come first; descriptors of other kinds get only what
                // the handlers add.
                if (propDesc is PropertyDescriptor dpd) items.AddRange(dpd.StateItems.ToArray());
                // Each handler receives the same list and may add its own items to it.
                _handlers?.Invoke(context, propDesc, items);
                return items.Cast<System.Drawing.Design.PropertyValueUIItem>().ToArray();
            }

            /// <summary>
            /// Lets a caller tell subscribers, such as the grid, that the items changed so they ask
            /// for them again.
            /// </summary>
            public void NotifyPropertyValueUIItemsChanged() => PropertyUIValueItemsChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Hands out one DynamicTypeDescriptor TypeDescriptor per object and makes the component model
    /// (and so the property grid) use it, until Clear.
    /// </summary>
    public class SessionTypeDescriptor
    {
        /// <summary>
        /// Keyed by the instance; the provider is kept beside the descriptor so Clear can remove
        /// it.
        /// </summary>
        private readonly Dictionary<object, (TypeDescriptionProvider Provider, TypeDescriptor Descriptor)> _descriptors
            = new Dictionary<object, (TypeDescriptionProvider, TypeDescriptor)>();

        public TypeDescriptor GetTypeDescriptor(object instance)
        {
            // The same instance always gets the same descriptor, so attribute changes made through
            // it are kept.
            if (_descriptors.TryGetValue(instance, out var known)) return known.Descriptor;

            // The provider is read before the new one is added, so the wrapped descriptor comes
            // from the object's ordinary description and not from itself.
            var parent = System.ComponentModel.TypeDescriptor.GetProvider(instance);
            var td = new TypeDescriptor(parent.GetTypeDescriptor(instance), instance);
            var provider = new InstanceProvider(parent, td);
            // Added for this instance only; other objects of the same type keep their ordinary
            // description.
            System.ComponentModel.TypeDescriptor.AddProvider(provider, instance);
            _descriptors.Add(instance, (provider, td));
            return td;
        }

        public void Clear()
        {
            foreach (var pair in _descriptors)
            {
                // Removing the provider gives the object its ordinary description back.
                System.ComponentModel.TypeDescriptor.RemoveProvider(pair.Value.Provider, pair.Key);
            }
            _descriptors.Clear();
        }

        private sealed class InstanceProvider : TypeDescriptionProvider
        {
            private readonly TypeDescriptor _descriptor;

            public InstanceProvider(TypeDescriptionProvider parent, TypeDescriptor descriptor) : base(parent)
            {
                _descriptor = descriptor;
            }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                // Queries without an instance go to the parent; instance queries reach this
                // provider only for the instance it was added for.
                return instance != null ? _descriptor : base.GetTypeDescriptor(objectType, instance);
            }
        }
    }
}
