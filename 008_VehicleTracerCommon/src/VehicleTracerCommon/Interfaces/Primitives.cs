using System;
using System.Collections.Generic;

namespace VehicleTracerCommon.Interfaces
{
    
    /// <summary>
    /// A camera identified by its access point string.
    /// </summary>
    public interface ICamSetting : IBaseObject, ICloneable
    {
        string AccessPoint
        {
            get;
        }
    }

    
    /// <summary>
    /// A radar device; ValidationExpiring is meaningful when IsValidationExpiring is true.
    /// </summary>
    public interface IRadarSetting : IBaseObject, ICloneable
    {
        string Address { 
            get; 
        }

        string Serial
        {
            get;
        }

        string Certificate
        {
            get;
        }

        bool IsValidationExpiring
        {
            get;
        }

        DateTime ValidationExpiring
        {
            get;
        }
    }

    /// <summary>
    /// A detector groups one radar, a main camera, an optional secondary camera and a list of slave
    /// cameras.
    /// </summary>
    public interface IDetector : IBaseObject, ICloneable
    {
        IRadarSetting Radar { get; }
        ICamSetting Camera { get; }
        ICamSetting SecondaryCamera { get; }
        List<ICamSetting> IntlabSlaveCams { get; }
    }

    public interface IBaseObject : ICloneable
    {
        string Id { get; }
        string Name { get; }
        string Slave { get; }
        string Ip { get; }
    }

    /// <summary>
    /// One filter criterion: a field name, an operation and its operand values.
    /// </summary>
    public interface ICriteriaSource
    {
        string FieldName { get; set; }
        FilterOperation Operation { get; }
        /// <summary>
        /// The number of values the operation expects, for example two bounds for BETWEEN, is not
        /// checked here.
        /// </summary>
        object[] FilterValues { get; set; }
    }

    /// <summary>
    /// A UI filter element that can load an existing criterion and reset itself to empty.
    /// </summary>
    public interface IFilterElement : ICriteriaSource, IResetable
    {
        void SetCriteria(Entities.Filter<ITracerMessage>.Criteria criteria);

    }

    public interface IFilterSource
    {
        IEnumerable<ICriteriaSource> Criterias { get; }
    }

    public enum FilterOperation
    {
        /// <summary>
        /// No operation
        /// </summary>
        NONE,
        /// <summary>
        /// Between
        /// </summary>
        BETWEEN,

        /// <summary>
        /// More
        /// </summary>
        MORE,

        /// <summary>
        /// Less
        /// </summary>
        LESS,

        /// <summary>
        /// Contains
        /// </summary>
        CONTAINS,

        /// <summary>
        /// Equal
        /// </summary>
        EQUAL,

        /// <summary>
        /// Logical OR of the filters
        /// </summary>
        OR,

        /// <summary>
        /// Ends with
        /// </summary>
        ENDSWITH,

        /// <summary>
        /// Not equal
        /// </summary>
        NOTEQUAL,

        Between = BETWEEN,
        Equal = EQUAL,
        NotEqual = NOTEQUAL,
    }

    /// <summary>
    /// Takes incoming messages through ProcessTraceMessage and raises events for those that match
    /// the criteria.
    /// </summary>
    public interface IFilter<T>
    {
        /// <summary>
        /// Each call adds one more criterion to the filter.
        /// </summary>
        void AddCriteria(string field_name, FilterOperation filter_operation, params object[] filter_values);
        void AddCriterias(IFilterSource source);
        /// <summary>
        /// Removes all criteria that have been added.
        /// </summary>
        void Reset();

        void ProcessTraceMessage(object sender, DRAREREX.Misc.ContainingEventArgs<T> args);

        event DRAREREX.Misc.ContainingEventHandler<T> OnFilterMessage;
        event DRAREREX.Misc.ContainingEventHandler<List<T>> OnFilterMessageList;
    }

    /// <summary>
    /// Takes a whole batch of messages in one call rather than one message at a time.
    /// </summary>
    public interface ITraceMessageListReceiver<T>
    {
        void ProcessTraceMessageList(object sender, DRAREREX.Misc.ContainingEventArgs<List<T>> args);
    }

    /// <summary>
    /// Image cache to reduce memory consumption for duplicate images.
    /// </summary>
    public interface IFrameCache:IDisposable
    {
        /// <summary>
        /// Define the cache object type, does cache share images 
        /// with parent cache
        /// </summary>
        /// <param name="id">
        /// If id is null cache does not share images with other caches
        /// else images are shared between caches that has equal ids
        /// </param>
        void SetId(string id);

        /// <summary>
        /// Add new frame to cache
        /// </summary>
        /// <param name="frameID">Frame ID</param>
        /// <param name="frame">Frame</param>
        void AddFrame(string frameID, IImageHolder frame);
       
        /// <summary>
        /// Get frame from the cache
        /// </summary>
        /// <param name="frameID">Frame ID</param>
        /// <returns></returns>
        IImageHolder GetFrame(string frameID);

        /// <summary>
        /// Remove from the cache
        /// </summary>
        /// <param name="frameID">Frame ID</param>
        void RemoveFrame(string frameID);

    }
}
