/*
 * Filters messages of type T by criteria named after T's public methods or properties. AddCriteria
 * finds the member by reflection and asks the attached IRepositoryCriteriesFactory for a comparer
 * built from the operation and values, then keeps the member and comparer as a pair. Each added
 * criterion is also stored in _criteriaList for XML. Incoming single messages or lists are tested
 * against the comparers, and only messages that every comparer accepts are raised on
 * OnFilterMessage or OnFilterMessageList. A filter built with the parameterless constructor has no
 * factory, so AttachCriteriesFactory must run before criteria are added or replayed.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Reflection;

namespace VehicleTracerCommon.Entities
{
    public class Filter<T> : VehicleTracerCommon.Interfaces.IFilter<T>, VehicleTracerCommon.Interfaces.ITraceMessageListReceiver<T>
    {
        private VehicleTracerCommon.Interfaces.IRepositoryCriteriesFactory _repositoryCriteries;

        /// <summary>
        /// Comparers for method criteria: the method is called with no arguments on each message,
        /// and its result is tested.
        /// </summary>
        private List<KeyValuePair<VehicleTracerCommon.Interfaces.ICriteriaComparer, MethodInfo>> comparerMethodList =
            new List<KeyValuePair<VehicleTracerCommon.Interfaces.ICriteriaComparer, MethodInfo>>();
        private List<KeyValuePair<VehicleTracerCommon.Interfaces.ICriteriaComparer, PropertyInfo>> comparerPropertyList =
            new List<KeyValuePair<VehicleTracerCommon.Interfaces.ICriteriaComparer, PropertyInfo>>();
        /// <summary>
        /// Public so XmlSerializer writes and reads it; it holds the criteria as they were added,
        /// not their comparers.
        /// </summary>
        [XmlElement(ElementName = "Criteries")]
        public List<Criteria> _criteriaList = new List<Criteria>();

        #region IFilterInterface Members

        public event DRAREREX.Misc.ContainingEventHandler<T> OnFilterMessage;
        public event DRAREREX.Misc.ContainingEventHandler<List<T>> OnFilterMessageList;

        public Filter() { }
        public Filter(VehicleTracerCommon.Interfaces.IRepositoryCriteriesFactory repositoryCriteries)
        {
            _repositoryCriteries = repositoryCriteries;
        }

        /// <summary>
        /// The saved list is swapped for a new one before Reset, so Reset clears the new empty list
        /// and not the saved criteria. Each saved criterion is then replayed through AddCriteria,
        /// which rebuilds its comparer with the new factory.
        /// </summary>
        public void AttachCriteriesFactory(VehicleTracerCommon.Interfaces.IRepositoryCriteriesFactory repositoryCriteries)
        {
            _repositoryCriteries = repositoryCriteries;

            List<Criteria> criteriaListCopy = _criteriaList;
            _criteriaList = new List<Criteria>();
            Reset();

            foreach (Criteria item in criteriaListCopy)
                AddCriteria(item._field_name, item._filter_operation, item._filter_values);
        }

        /// <summary>
        /// Each value's exact runtime type must equal the member type: a boxed int passes for an
        /// int property, while a long or a derived type throws.
        /// </summary>
        protected void CheckTypes(Type source, object[] types)
        {
            foreach (object prop in types)
                if (prop.GetType() != source) throw new ArgumentException("filter_values must be the same type with field_name!");
        }

        public void AddCriteria(string field_name, VehicleTracerCommon.Interfaces.FilterOperation filter_operation, params object[] filter_values)
        {
            if (_repositoryCriteries == null) throw new NullReferenceException("IRepositoryCriteriesFactory was not set!");

            // Takes the first public member with this name; a name with no such member throws
            // IndexOutOfRangeException. A member that is neither a method nor a property gets no
            // comparer, yet it is still recorded below.
            MemberTypes membertypes = typeof(T).GetMember(field_name)[0].MemberType;

            if (membertypes == MemberTypes.Method)
            {
                MethodInfo methodValue = typeof(T).GetMethod(field_name);
                CheckTypes(methodValue.ReturnType, filter_values);

                VehicleTracerCommon.Interfaces.ICriteriaComparer criteriaImpl = _repositoryCriteries.GetCriteriaImpl(methodValue.ReturnType, filter_operation, filter_values);
                KeyValuePair<VehicleTracerCommon.Interfaces.ICriteriaComparer, MethodInfo> kvp =
                    new KeyValuePair<VehicleTracerCommon.Interfaces.ICriteriaComparer, MethodInfo>
                    (criteriaImpl, methodValue);
                comparerMethodList.Add(kvp);
            }
            else
            {
                if (membertypes == MemberTypes.Property)
                {
                    PropertyInfo propertyValue = typeof(T).GetProperty(field_name);
                    CheckTypes(propertyValue.PropertyType, filter_values);

                    VehicleTracerCommon.Interfaces.ICriteriaComparer criteriaImpl = _repositoryCriteries.GetCriteriaImpl(propertyValue.PropertyType, filter_operation, filter_values);
                    KeyValuePair<VehicleTracerCommon.Interfaces.ICriteriaComparer, PropertyInfo> kvp =
                        new KeyValuePair<VehicleTracerCommon.Interfaces.ICriteriaComparer, PropertyInfo>
                        (criteriaImpl, propertyValue);
                    comparerPropertyList.Add(kvp);
                }
            }

            // Recorded after the comparer is built, so a criterion rejected by the type check or
            // by comparer setup never reaches _criteriaList.
            Criteria curCriteria = new Criteria();
            curCriteria._field_name = field_name;
            curCriteria._filter_operation = filter_operation;
            curCriteria._filter_values = filter_values;
            _criteriaList.Add(curCriteria);
        }

        /// <summary>
        /// A criterion whose operation is NONE, whose values are null or whose field name is empty
        /// is skipped; a null source or a null criteria list adds nothing.
        /// </summary>
        public void AddCriterias(VehicleTracerCommon.Interfaces.IFilterSource source)
        {
            if (source != null)
            {
                IEnumerable<VehicleTracerCommon.Interfaces.ICriteriaSource> criterias = source.Criterias;
                if (criterias != null)
                {
                    foreach (VehicleTracerCommon.Interfaces.ICriteriaSource criteria in criterias)
                    {
                        if (criteria.Operation != VehicleTracerCommon.Interfaces.FilterOperation.NONE)
                        {
                            object[] values = criteria.FilterValues;
                            string fieldName = criteria.FieldName;
                            if (values != null && !string.IsNullOrEmpty(fieldName))
                                this.AddCriteria(fieldName, criteria.Operation, values);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The comparers and _criteriaList are cleared.
        /// </summary>
        public void Reset()
        {
            comparerMethodList.Clear();
            comparerPropertyList.Clear();
            _criteriaList.Clear();
        }

        /// <summary>
        /// Method comparers run first, then property comparers, and the loop stops at the first
        /// rejection. A rejected message comes back as default(T), which the callers treat as null.
        /// </summary>
        private T ProcessTraceMessage(T message)
        {
            foreach (KeyValuePair<VehicleTracerCommon.Interfaces.ICriteriaComparer, MethodInfo> kvp in comparerMethodList)
            {
                if (!kvp.Key.IsValid(kvp.Value.Invoke(message, null)))
                    return default(T);
            }
            foreach (KeyValuePair<VehicleTracerCommon.Interfaces.ICriteriaComparer, PropertyInfo> kvp in comparerPropertyList)
            {
                if (!kvp.Key.IsValid(kvp.Value.GetValue(message, null)))
                    return default(T);
            }

            return message;
        }

        #endregion

        #region ITraceMessageListReceiver<T> Members

        /// <summary>
        /// When nothing subscribes, no criterion is evaluated; a message that passes is raised with
        /// the original args.
        /// </summary>
        public void ProcessTraceMessage(object sender, DRAREREX.Misc.ContainingEventArgs<T> args)
        {
            if (OnFilterMessage != null && ProcessTraceMessage(args.Data) != null)
                OnFilterMessage(this, args);
        }

        public void ProcessTraceMessageList(object sender, DRAREREX.Misc.ContainingEventArgs<List<T>> args)
        {
            if (OnFilterMessageList != null)
            {
                // The new list holds the passing items in input order, and it is raised even when
                // empty.
                List<T> messages = new List<T>();
                foreach (T item in args.Data)
                    if (ProcessTraceMessage(item) != null) messages.Add(item);
                OnFilterMessageList(this, new DRAREREX.Misc.ContainingEventArgs<List<T>>(messages));
            }
        }

        #endregion

        /// <summary>
        /// Serialized form of one criterion, holding enough for AttachCriteriesFactory to rebuild
        /// its comparer.
        /// </summary>
        public class Criteria
        {
            [XmlElement(ElementName = "FieldName")]
            public string _field_name;

            [XmlElement(ElementName = "FilterOperation")]
            public VehicleTracerCommon.Interfaces.FilterOperation _filter_operation;

            [XmlElement(ElementName = "Parameters")]
            public object[] _filter_values;
        }
    }
}
