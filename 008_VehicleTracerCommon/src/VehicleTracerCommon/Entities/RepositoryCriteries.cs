/*
 * Maps a member type to the comparer class that filters it and creates a configured comparer on
 * request.
 */
using System;
using System.Collections.Generic;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon.Entities
{
    public class RepositoryCriteries : IRepositoryCriteriesFactory
    {
        /// <summary>
        /// Only string, int and bool are registered; any other type makes GetCriteriaImpl throw
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<Type, Type> dic = new Dictionary<Type, Type>();

        public RepositoryCriteries()
        {
            dic[typeof(string)] = typeof(StringProcessor);
            dic[typeof(int)] = typeof(IntProcessor);
            dic[typeof(bool)] = typeof(BoolProcessor);
        }

        #region ICriteriaRepository<T> Members

        public ICriteriaComparer GetCriteriaImpl(Type type, FilterOperation filter_operation, object[] filter_values)
        {
            // A new comparer is made on each call; its Setup casts and checks the values and can
            // throw.
            ICriteriaComparer criteriaImpl = Activator.CreateInstance(dic[type]) as ICriteriaComparer;
            if (criteriaImpl != null) criteriaImpl.Setup(filter_operation, filter_values);
            return criteriaImpl;
        }

        #endregion
    }
}
