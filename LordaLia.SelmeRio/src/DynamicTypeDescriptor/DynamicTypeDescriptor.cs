/*
 * Support types for describing components through System.ComponentModel: a minimal ISite with a
 * per-type service table, attributes for enum expansion, exclusive standard values, resource
 * lookup and sort order, a StandardValue holder, and extension methods that edit an
 * AttributeCollection in place. The AttributeCollection extensions read and overwrite the
 * collection's non-public _attributes array through reflection. The editing methods build a new
 * array and store it, so the collection object keeps its identity while its contents change.
 * Matching in Remove, Get and Add with removeBeforeAdd goes through Attribute.Match, which
 * ResourceAttribute overrides with a hash-bit test.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace DynamicTypeDescriptor
{
    /// <summary>
    /// An ISite whose services are keyed by type. The dictionary is created on the first AddService
    /// call, so a site with no services answers null to every GetService.
    /// </summary>
    sealed class SimpleSite : ISite
    {
        Dictionary<Type, object> services;

        IContainer ISite.Container { get { return this.container; } }
        object IServiceProvider.GetService(Type serviceType)
        {
            object value;
            if (services != null && this.services.TryGetValue(serviceType, out value))
                return value;
            return null;
        }

        public IComponent Component { get; set; }
        public bool DesignMode { get; set; }
        public String Name { get; set; }

        /// <summary>
        /// Each site creates its own empty Container, which the explicit ISite.Container returns.
        /// </summary>
        readonly IContainer container = new Container();

        /// <summary>
        /// Keyed by the type argument T, not by the runtime type of service:
        /// AddService&lt;IFoo&gt;(impl) answers GetService(typeof(IFoo)) but not
        /// GetService(impl.GetType()). A second call with the same T replaces the first entry.
        /// </summary>
        public void AddService<T>(T service) where T: class
        {
            if (services == null)
                services = new Dictionary<Type, object>();
            services[typeof(T)] = service;
        }

        public void RemoveService<T>() where T : class
        {
            // Does nothing if no service was ever added or none is registered under T.
            services?.Remove(typeof(T));
        }
    }


    // Class|Enum|Property - ExpandEnumAttribute
    // Usage: Decides if the Enum type is to expanded as dropdown or flagselector
    // Usage Examples: [ExpandEnum(false)] or [ExpandEnum(true)]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Enum, AllowMultiple = false, Inherited = true)]
    public class ExpandEnumAttribute : Attribute
    {
        public ExpandEnumAttribute(bool expand)
        {
            this.Exapand = expand;
        }

        public bool Exapand { get; set; }
    }

    // Property - ExclusiveStandardValuesAttribute
    // Usage: Decides if the standard values shared by property type are only to used
    //        or mixed with the custom standard values
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class ExclusiveStandardValuesAttribute : Attribute
    {
        public ExclusiveStandardValuesAttribute(bool exclusive)
        {
            this.Exclusive = exclusive;
        }

        public bool Exclusive { get; set; }
    }

    // Class|Enum|Property - ResourceAttribute
    // Usage: a general resource attribute
    // Usage Examples: [Resource("Test")] or [Resource("Test", "prefix")]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Enum, AllowMultiple = false, Inherited = true)]
    public class ResourceAttribute : Attribute
    {
        public ResourceAttribute()
        {
        }

        public ResourceAttribute(string baseString)
        {
            this.BaseName = baseString;
        }

        public ResourceAttribute(string baseString, string keyPrefix)
        {
            this.BaseName = baseString;
            this.KeyPrefix = keyPrefix;
        }

        public string BaseName { get; set; }

        public string KeyPrefix { get; set; }
        
        public String AssemblyFullName { get; set; }

        /// <summary>
        /// An unset BaseName, KeyPrefix or AssemblyFullName contributes zero; Match calls this on
        /// both attributes.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.BaseName?.GetHashCode() ?? 0) ^
                (this.KeyPrefix?.GetHashCode() ?? 0) ^ (this.AssemblyFullName?.GetHashCode() ?? 0);
        }

        /// <summary>
        /// Two ResourceAttributes are equal when BaseName and AssemblyFullName match ignoring case,
        /// and String.Compare treats two nulls as equal. Any object that is not a ResourceAttribute
        /// gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ResourceAttribute))
                return false;

            ResourceAttribute resAttrib = obj as ResourceAttribute;

            if (String.Compare(this.BaseName, resAttrib.BaseName, true) == 0 &&
                String.Compare(this.AssemblyFullName, resAttrib.AssemblyFullName, true) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when every bit set in this attribute's hash is also set in obj's hash. For
        /// example, this hash 0b0101 and obj hash 0b0111 give 0b0101 &amp; 0b0111 = 0b0101, a
        /// match. Reversed, 0b0111 &amp; 0b0101 = 0b0101, which is not 0b0111, so there is no match
        /// and Match is not symmetric. An attribute with all three strings unset hashes to zero and
        /// matches every ResourceAttribute.
        /// </summary>
        public override bool Match(object obj)
        {
            if (obj == this)
                return true;

            if (obj == null)
                return false;

            var resAttrib = obj as ResourceAttribute;

            return resAttrib != null && (resAttrib.GetHashCode() & this.GetHashCode()) == this.GetHashCode();
        }

    }

    // Property - SortIDAttribute
    // Usage: Holds the sort order of the property and its category
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class SortIDAttribute : Attribute
    {
        /// <summary>
        /// Both orders default to 0.
        /// </summary>
        public SortIDAttribute()
        {
            this.PropertyOrder = 0;
            this.CategoryOrder = 0;
        }

        public SortIDAttribute(int propertyId, int categoryId)
        {
            this.PropertyOrder = propertyId;
            this.CategoryOrder = categoryId;
        }

        public int PropertyOrder { get; set; }
        public int CategoryOrder { get; set; }
    }

    // AttributeCollection Extension
    // Usage: As name implies
    public static class AttributeCollectionExtension
    {
        /// <summary>
        /// Reads the stored array, copies it into a list, appends the attribute and writes a fresh
        /// array back; a null array is treated as empty. If AttributeCollection has no non-public
        /// instance field named _attributes, GetField returns null and the GetValue call throws
        /// NullReferenceException.
        /// </summary>
        public static void Add(this AttributeCollection ac, Attribute attribute)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            var currentAttribs = (Attribute[])attributesField.GetValue(ac);

            List<Attribute> attribsList = new List<Attribute>();
            if (currentAttribs != null)
                attribsList.AddRange(currentAttribs);

            attribsList.Add(attribute);

            attributesField.SetValue(ac, attribsList.ToArray());
        }

        /// <summary>
        /// Appends all given attributes in order without checking for duplicates. Passing a null
        /// array makes List.AddRange throw ArgumentNullException.
        /// </summary>
        public static void AddRange(this AttributeCollection ac, Attribute[] attributes)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            var currentAttribs = (Attribute[])attributesField.GetValue(ac);

            List<Attribute> attribsList = new List<Attribute>();
            if (currentAttribs != null)
                attribsList.AddRange(currentAttribs);

            attribsList.AddRange(attributes);

            attributesField.SetValue(ac, attribsList.ToArray());
        }

        public static void Add(this AttributeCollection ac, Attribute attribute, bool removeBeforeAdd)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            var currentAttribs = (Attribute[])attributesField.GetValue(ac);

            List<Attribute> attribsList = new List<Attribute>();
            if (currentAttribs != null)
                attribsList.AddRange(currentAttribs);

            // Before appending, removes every stored attribute whose Match accepts the new one.
            // With the default Match, which tests equality, the new attribute replaces equal ones;
            // with ResourceAttribute, the stored attribute's hash bits decide, as its Match
            // describes.
            if (removeBeforeAdd)
                attribsList.RemoveAll(a => a.Match(attribute));

            attribsList.Add(attribute);

            attributesField.SetValue(ac, attribsList.ToArray());
        }

        public static void Add(this AttributeCollection ac, Attribute attribute, Type typeToRemoveBeforeAdd)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            var currentAttribs = (Attribute[])attributesField.GetValue(ac);

            List<Attribute> attribsList = new List<Attribute>();
            if (currentAttribs != null)
                attribsList.AddRange(currentAttribs);

            // Removes attributes of exactly that type or of any subclass of it. A null type
            // removes nothing, and the attribute is simply appended.
            if (typeToRemoveBeforeAdd != null)
                attribsList.RemoveAll(a => a.GetType() == typeToRemoveBeforeAdd || a.GetType().IsSubclassOf(typeToRemoveBeforeAdd));

            attribsList.Add(attribute);

            attributesField.SetValue(ac, attribsList.ToArray());
        }

        public static void Clear(this AttributeCollection ac)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            // Stores an empty array, so the collection's own Count, indexer and enumeration keep
            // working.
            attributesField.SetValue(ac, new Attribute[0]);
        }

        public static void Remove(this AttributeCollection ac, Attribute attribute)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            var currentAttribs = (Attribute[])attributesField.GetValue(ac);

            List<Attribute> attribsList = new List<Attribute>();
            if (currentAttribs != null)
                attribsList.AddRange(currentAttribs);

            // Removes all attributes whose Match accepts the argument, not just the first.
            attribsList.RemoveAll(a => a.Match(attribute));

            attributesField.SetValue(ac, attribsList.ToArray());
        }

        public static void Remove(this AttributeCollection ac, Type type)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            var currentAttribs = (Attribute[])attributesField.GetValue(ac);

            List<Attribute> attribsList = new List<Attribute>();
            if (currentAttribs != null)
                attribsList.AddRange(currentAttribs);

            // Compares exact types only, unlike Add with typeToRemoveBeforeAdd, so instances of
            // subclasses of type remain.
            attribsList.RemoveAll(a => a.GetType() == type);

            attributesField.SetValue(ac, attribsList.ToArray());
        }

        public static Attribute Get(this AttributeCollection ac, Attribute attribute)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            var currentAttribs = (Attribute[])attributesField.GetValue(ac);

            if (currentAttribs == null)
                return null;

            // Returns the first stored attribute whose Match accepts the argument, or null when
            // none does or the array is null.
            return currentAttribs.FirstOrDefault(a => a.Match(attribute));
        }

        public static List<Attribute> Get(this AttributeCollection ac, params Attribute[] attributes)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            var currentAttribs = (Attribute[])attributesField.GetValue(ac);

            if (currentAttribs == null)
                return null;

            List<Attribute> attribsList = new List<Attribute>();
            attribsList.AddRange(currentAttribs);

            // Wraps the requested attributes in a temporary AttributeCollection so that its
            // Matches(Attribute) test can serve as the FindAll predicate: a stored attribute is
            // kept when it matches any requested one. Returns null, not an empty list, when the
            // stored array is null.
            AttributeCollection attribcoll = new System.ComponentModel.AttributeCollection(attributes);
            return attribsList.FindAll(attribcoll.Matches);
        }

        public static Attribute Get(this AttributeCollection ac, Type attributeType)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            var currentAttribs = (Attribute[])attributesField.GetValue(ac);

            if (currentAttribs == null)
                return null;

            // Matches the exact type only; the overload taking derivedType also includes
            // subclasses.
            return currentAttribs.FirstOrDefault(a => a.GetType() == attributeType);
        }

        public static Attribute Get(this AttributeCollection ac, Type attributeType, bool derivedType)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            var currentAttribs = (Attribute[])attributesField.GetValue(ac);

            if (currentAttribs == null)
                return null;

            Attribute stdResult = null;
            // With derivedType true, a subclass instance earlier in the array is returned ahead of
            // an exact-type instance later in it.
            if (!derivedType)
                stdResult = currentAttribs.FirstOrDefault(a => a.GetType() == attributeType);
            else
                stdResult = currentAttribs.FirstOrDefault(a => a.GetType() == attributeType || a.GetType().IsSubclassOf(attributeType));

            return stdResult;
        }

        public static List<Attribute> Get(this AttributeCollection ac, params Type[] attributeTypes)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            var currentAttribs = (Attribute[])attributesField.GetValue(ac);

            if (currentAttribs == null)
                return null;

            List<Attribute> attribsList = new List<Attribute>();
            attribsList.AddRange(currentAttribs);

            // Keeps stored attributes whose exact type appears in attributeTypes. When no listed
            // type equals it, FirstOrDefault yields null, which never equals a.GetType(). For
            // example, with types {CategoryAttribute}, a CategoryAttribute stays and a
            // DescriptionAttribute is dropped.
            return attribsList.FindAll(a => a.GetType() == attributeTypes.FirstOrDefault(b => b == a.GetType()));
        }

        public static Attribute[] ToArray(this AttributeCollection ac)
        {
            var attributesField = ac.GetType().GetField("_attributes", BindingFlags.NonPublic | BindingFlags.Instance);
            // Returns the stored array itself, so writing to it changes the collection.
            return (Attribute[])attributesField.GetValue(ac);
        }
    }

    // Property - StandardValue
    // Usage: holds data for a standard value
    public class StandardValue
    {
        private readonly object m_Value;

        /// <summary>
        /// Every constructor starts a value as enabled and visible, and Value can't change after
        /// construction.
        /// </summary>
        public StandardValue(object value)
        {
            this.m_Value = value;
            this.Enabled = true;
            Visible = true;
        }

        public StandardValue(object value, string displayName)
        {
            this.DisplayName = displayName;
            this.m_Value = value;
            this.Enabled = true;
            this.Visible = true;
        }

        public StandardValue(object value, string displayName, string description)
        {
            this.m_Value = value;
            this.DisplayName = displayName;
            this.Description = description;
            this.Enabled = true;
            this.Visible = true;
        }

        public string DisplayName { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public string Description { get; set; }
        public object Value { get { return this.m_Value; } }

        public override string ToString()
        {
            // Falls back to the text of Value only when DisplayName is null, empty or whitespace:
            // new StandardValue(5) shows "5", and new StandardValue(5, "Five") shows "Five". When
            // both are missing it returns DisplayName itself, which may be null.
            if (string.IsNullOrWhiteSpace(this.DisplayName) && this.Value != null)
                return this.Value.ToString();
            else
                return this.DisplayName;
        }

    }


}
