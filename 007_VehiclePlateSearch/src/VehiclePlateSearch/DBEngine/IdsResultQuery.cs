/*
 * Supplies the first stage of a paged search: across all servers it selects only the key columns
 * plus frames.time, using the caller's filter and sort. The result tells later stages which
 * records to fetch and from which server.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.Misc.Database.Implementation;
using VehiclePlateSearch.Misc;

namespace VehiclePlateSearch.DBEngine
{
    internal class IdsResultQuery : AbstractResultQuery
    {
        public IdsResultQuery(ISynchronizeInvoke invoker, QueryType qt, ROOT configure, ContactFilter contactFilter)
            : base(invoker, qt, configure, contactFilter)
        {
        }
        protected override ROOT CreateQueryFilter(ConnectionHolder holder, ROOT configure)
        {
            var result = new ROOT();
            result.SelectCollection = new SelectCollection();
            // frames.time is included so SortResult can order the id list by time.
            result.SelectCollection.Add(QuerySchema.GetKeyColumns(new List<string> { "frames.time" }));
            result.FilterCollection = configure.FilterCollection;
            result.SortCollection = configure.SortCollection;
            return result;
        }
    }
}
