/*
 * Describes an XML-serializable query: a ROOT holds Select lists of Fld entries (name plus alias),
 * Filter entries (Fld and Oper strings, Cond values, and an optional chained AndFilter), and Sort
 * lists of Order entries. XmlSerializer reads and writes the public double-underscore fields. The
 * matching public properties are XmlIgnore and create their collection on first read, so code that
 * goes through the properties never sees a null collection. The ArrayList-based collections put
 * typed Add, Insert, Remove and indexer members over untyped storage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
namespace DRAREREX.Misc.Database.Implementation
{
    #region Classes

    /// <summary>
    /// Add, Insert and Remove here are overloads, and ArrayList's object versions can still be
    /// called beside them. Only the indexer hides the base member, so the Sort type is enforced
    /// only when an element is read back.
    /// </summary>
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class SortCollection : ArrayList
    {

        /// <summary>
        /// Returns the instance it stored, so callers can add and configure an item in one
        /// expression, as Add() does with a new Sort.
        /// </summary>
        public Sort Add(Sort obj)
        {
            base.Add(obj);
            return obj;
        }

        public Sort Add()
        {
            return Add(new Sort());
        }

        public void Insert(int index, Sort obj)
        {
            base.Insert(index, obj);
        }

        public void Remove(Sort obj)
        {
            base.Remove(obj);
        }

        /// <summary>
        /// The getter casts. A non-Sort element stored through ArrayList's own members throws
        /// InvalidCastException here, and an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public new Sort this[int index]
        {
            get { return (Sort)base[index]; }
            set { base[index] = value; }
        }
    }

    /// <summary>
    /// Same typed-wrapper pattern as SortCollection, for Cond items.
    /// </summary>
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class CondCollection : ArrayList
    {

        public Cond Add(Cond obj)
        {
            base.Add(obj);
            return obj;
        }

        public Cond Add()
        {
            return Add(new Cond());
        }

        public void Insert(int index, Cond obj)
        {
            base.Insert(index, obj);
        }

        public void Remove(Cond obj)
        {
            base.Remove(obj);
        }

        public new Cond this[int index]
        {
            get { return (Cond)base[index]; }
            set { base[index] = value; }
        }
    }

    /// <summary>
    /// Storage is List&lt;Fld&gt;, so the element type is checked at compile time. Add(Fld) hides
    /// List&lt;Fld&gt;.Add only to return the added field, and code holding a List&lt;Fld&gt;
    /// reference gets the base Add, which returns nothing.
    /// </summary>
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class FldCollection : List<Fld>
    {

        public Fld Add(Fld field)
        {
            base.Add(field);
            return field;
        }

        public Fld Add()
        {
            return Add(new Fld());
        }
    }

    /// <summary>
    /// Same typed-wrapper pattern as SortCollection, for Order items.
    /// </summary>
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class OrderCollection : ArrayList
    {

        public Order Add(Order obj)
        {
            base.Add(obj);
            return obj;
        }

        public Order Add()
        {
            return Add(new Order());
        }

        public void Insert(int index, Order obj)
        {
            base.Insert(index, obj);
        }

        public void Remove(Order obj)
        {
            base.Remove(obj);
        }

        public new Order this[int index]
        {
            get { return (Order)base[index]; }
            set { base[index] = value; }
        }
    }

    /// <summary>
    /// Same typed-wrapper pattern as SortCollection, for Select items.
    /// </summary>
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class SelectCollection : ArrayList
    {

        public Select Add(Select obj)
        {
            base.Add(obj);
            return obj;
        }

        public Select Add()
        {
            return Add(new Select());
        }

        public void Insert(int index, Select obj)
        {
            base.Insert(index, obj);
        }

        public void Remove(Select obj)
        {
            base.Remove(obj);
        }

        public new Select this[int index]
        {
            get { return (Select)base[index]; }
            set { base[index] = value; }
        }
    }

    /// <summary>
    /// Each collection field uses XmlElement rather than XmlArray, so its items are written as
    /// repeated Select, Filter or Sort elements directly under ROOT, with no wrapper element.
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "ROOT", IsNullable = false)]
    public class ROOT
    {
        /// <summary>
        /// Public so XmlSerializer can fill it; other code should use SelectCollection, which never
        /// returns null.
        /// </summary>
        [XmlElement(Type = typeof(Select), ElementName = "Select", IsNullable = false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SelectCollection __SelectCollection;

        [XmlElement(Type = typeof(Filter), ElementName = "Filter", IsNullable = false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public FilterCollection __FilterCollection;

        [XmlElement(Type = typeof(Sort), ElementName = "Sort", IsNullable = false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SortCollection __SortCollection;

        /// <summary>
        /// XmlIgnore keeps this property from being written a second time alongside its backing
        /// field.
        /// </summary>
        [XmlIgnore()]
        public SelectCollection SelectCollection
        {
            get
            {
                // Lazy creation means a new ROOT, or one read from XML that had no Select
                // elements, still yields an empty collection. That collection becomes the field
                // the serializer writes.
                if ((__SelectCollection == null))
                {
                    __SelectCollection = new SelectCollection();
                }
                return __SelectCollection;
            }
            // Assigning null is allowed; the next get replaces it with a new empty collection.
            set { __SelectCollection = value; }
        }

        [XmlIgnore()]
        public FilterCollection FilterCollection
        {
            get
            {
                if ((__FilterCollection == null))
                {
                    __FilterCollection = new FilterCollection();
                }
                return __FilterCollection;
            }
            set { __FilterCollection = value; }
        }

        [XmlIgnore()]
        public SortCollection SortCollection
        {
            get
            {
                if ((__SortCollection == null))
                {
                    __SortCollection = new SortCollection();
                }
                return __SortCollection;
            }
            set { __SortCollection = value; }
        }
    }

    /// <summary>
    /// Forwards list operations to a lazily created FldCollection, so a Select can be used directly
    /// as the list of its fields.
    /// </summary>
    [Serializable()]
    [XmlType(TypeName = "Select")]
    public class Select
    {
        [XmlElement(Type = typeof(Fld), ElementName = "Fld", IsNullable = false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public FldCollection __FldCollection;

        /// <summary>
        /// DispId -4 is the COM enumerator id, so COM clients can iterate the Fld items. The public
        /// GetEnumerator also lets a C# foreach run over a Select, and the cast boxes the List
        /// enumerator.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-4)]
        public IEnumerator GetEnumerator()
        {
            return (IEnumerator)this.FldCollection.GetEnumerator();
        }

        public Fld Add(Fld obj)
        {
            return this.FldCollection.Add(obj);
        }

        /// <summary>
        /// Read-only; an index outside 0..Count-1 throws ArgumentOutOfRangeException from
        /// List&lt;Fld&gt;.
        /// </summary>
        [XmlIgnore()]
        public Fld this[int index]
        {
            get { return this.FldCollection[index]; }
        }

        [XmlIgnore()]
        public int Count
        {
            get { return this.FldCollection.Count; }
        }

        public void Clear()
        {
            this.FldCollection.Clear();
        }

        /// <summary>
        /// Reads the item before removing it so it can be returned. A bad index throws on the read,
        /// leaving the list unchanged.
        /// </summary>
        public Fld Remove(int index)
        {
            Fld c = this.FldCollection[index];
            this.FldCollection.RemoveAt(index);
            return c;
        }

        /// <summary>
        /// Removes the first entry equal to obj, which is reference equality because Fld does not
        /// override Equals. Nothing happens if obj is absent.
        /// </summary>
        public void Remove(Fld obj)
        {
            this.FldCollection.Remove(obj);
        }

        [XmlIgnore()]
        public FldCollection FldCollection
        {
            get
            {
                if ((__FldCollection == null))
                {
                    __FldCollection = new FldCollection();
                }
                return this.__FldCollection;
            }
            set { this.__FldCollection = value; }
        }

        /// <summary>
        /// Clones each field in order, so editing the copy's fields leaves this Select untouched.
        /// For example, fields A and B yield a new Select with two new Fld objects named A and B;
        /// an empty source gives an empty copy.
        /// </summary>
        public Select Clone()
        {
            Select sel = new Select();

            this.FldCollection.ForEach(delegate(Fld field) { sel.Add(field.Clone()); });
            return sel;
        }
    }

    [Serializable()]
    [XmlType(TypeName = "Fld")]
    public class Fld
    {
        [XmlAttribute(AttributeName = "Name", DataType = "string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Name;

        [XmlAttribute(AttributeName = "Alias", DataType = "string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Alias;

        [XmlIgnore()]
        public string Name
        {
            get { return __Name; }
            set { __Name = value; }
        }

        [XmlIgnore()]
        public string Alias
        {
            get { return __Alias; }
            set { __Alias = value; }
        }

        /// <summary>
        /// Copies Name and Alias. Sharing the string references does not link the two copies, since
        /// strings are immutable.
        /// </summary>
        public Fld Clone()
        {
            Fld f = new Fld();

            f.Name = this.Name;
            f.Alias = this.Alias;
            return f;
        }
    }

    /// <summary>
    /// Fld and Oper are written as XML attributes, and each Cond as a repeated child element.
    /// </summary>
    [Serializable()]
    [XmlType(TypeName = "Filter")]
    public class Filter
    {
        [XmlAttribute(AttributeName = "Fld", DataType = "string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Fld;

        [XmlAttribute(AttributeName = "Oper", DataType = "string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Oper;

        [XmlElement(Type = typeof(Cond), ElementName = "Cond", IsNullable = false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public CondCollection __CondCollection;

        /// <summary>
        /// AndFilter is a public read/write property without XmlIgnore, so XmlSerializer writes a
        /// non-null value as a nested AndFilter element and skips a null one. This lets filters
        /// chain to any depth.
        /// </summary>
        private Filter m_AndFilter;
        public Filter AndFilter
        {
            get { return m_AndFilter; }
            set { m_AndFilter = value; }
        }

        [System.Runtime.InteropServices.DispId(-4)]
        public IEnumerator GetEnumerator()
        {
            return this.CondCollection.GetEnumerator();
        }

        public Cond Add(Cond obj)
        {
            return this.CondCollection.Add(obj);
        }

        [XmlIgnore()]
        public Cond this[int index]
        {
            get { return this.CondCollection[index]; }
        }

        [XmlIgnore()]
        public int Count
        {
            get { return this.CondCollection.Count; }
        }

        public void Clear()
        {
            this.CondCollection.Clear();
        }

        /// <summary>
        /// Removes by value rather than by position: ArrayList.Remove drops the first element equal
        /// to c. If the same Cond instance is also stored at a lower index, that earlier entry is
        /// the one removed. A bad index throws before any change.
        /// </summary>
        public Cond Remove(int index)
        {
            Cond c = this.CondCollection[index];
            this.CondCollection.Remove(c);
            return c;
        }

        /// <summary>
        /// Accepts any object; the list is unchanged if it is not found.
        /// </summary>
        public void Remove(object obj)
        {
            this.CondCollection.Remove(obj);
        }

        [XmlIgnore()]
        public string Fld
        {
            get { return this.__Fld; }
            set { this.__Fld = value; }
        }

        [XmlIgnore()]
        public string Oper
        {
            get { return this.__Oper; }
            set { this.__Oper = value; }
        }

        [XmlIgnore()]
        public CondCollection CondCollection
        {
            get
            {
                if ((this.__CondCollection == null))
                {
                    this.__CondCollection = new CondCollection();
                }
                return this.__CondCollection;
            }
            set { this.__CondCollection = value; }
        }
    }

    /// <summary>
    /// Holds one string, written as the Val attribute of a Cond element.
    /// </summary>
    [Serializable()]
    [XmlType(TypeName = "Cond")]
    public class Cond
    {
        [XmlAttribute(AttributeName = "Val", DataType = "string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Val;

        [XmlIgnore()]
        public string Val
        {
            get { return __Val; }
            set { __Val = value; }
        }
    }

    /// <summary>
    /// Same forwarding pattern as Select, over an OrderCollection of Order entries.
    /// </summary>
    [Serializable()]
    [XmlType(TypeName = "Sort")]
    public class Sort
    {
        [XmlElement(Type = typeof(Order), ElementName = "Order", IsNullable = false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public OrderCollection __OrderCollection;

        [System.Runtime.InteropServices.DispId(-4)]
        public IEnumerator GetEnumerator()
        {
            return this.OrderCollection.GetEnumerator();
        }

        public Order Add(Order obj)
        {
            return this.OrderCollection.Add(obj);
        }

        [XmlIgnore()]
        public Order this[int index]
        {
            get { return this.OrderCollection[index]; }
        }

        [XmlIgnore()]
        public int Count
        {
            get { return this.OrderCollection.Count; }
        }

        public void Clear()
        {
            this.OrderCollection.Clear();
        }

        /// <summary>
        /// Same by-value removal as Filter.Remove(int): a duplicate instance at a lower index is
        /// removed first.
        /// </summary>
        public Order Remove(int index)
        {
            Order c = this.OrderCollection[index];
            this.OrderCollection.Remove(c);
            return c;
        }

        public void Remove(object obj)
        {
            this.OrderCollection.Remove(obj);
        }

        [XmlIgnore()]
        public OrderCollection OrderCollection
        {
            get
            {
                if ((__OrderCollection == null))
                {
                    __OrderCollection = new OrderCollection();
                }
                return __OrderCollection;
            }
            set { __OrderCollection = value; }
        }
    }

    /// <summary>
    /// Written as an Order element carrying Fld and Oper attributes.
    /// </summary>
    [Serializable()]
    [XmlType(TypeName = "Order")]
    public class Order
    {
        [XmlAttribute(AttributeName = "Fld", DataType = "string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Fld;

        [XmlAttribute(AttributeName = "Oper", DataType = "string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Oper;

        [XmlIgnore()]
        public string Fld
        {
            get { return this.__Fld; }
            set { this.__Fld = value; }
        }

        [XmlIgnore()]
        public string Oper
        {
            get { return this.__Oper; }
            set { this.__Oper = value; }
        }
    }
    #endregion

    public struct Declarations
    {
        #region Fields

        public const string SchemaVersion = "";
        #endregion
    }
}
