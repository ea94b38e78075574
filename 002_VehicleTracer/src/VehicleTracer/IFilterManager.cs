/*
 * Attaches a filter over T to an owner object and later detaches it using that owner alone.
 */
namespace VehicleTracer
{
    using VehicleTracerCommon.Entities;

    interface IFilterManager<T>
    {
        /*
         * Подписка фильтра
         */
        void SubscribeFilter(object owner, Filter<T> filter);

        /*
         * Отписка фильтра
         */
        void UnsubscribeFilter(object owner);
    }
}
