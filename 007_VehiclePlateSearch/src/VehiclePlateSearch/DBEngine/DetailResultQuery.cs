/*
 * Fetches the full record behind one detail across all servers. The filter selects the schema's
 * fields, adds frames.frame when preview frames are selected, and matches by detection event id.
 * When that id is empty, it matches by the plate number id held in ParentId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.Misc.Database.Implementation;
using VehiclePlateSearch.Details;
using VehiclePlateSearch.Misc;
using DRAREREX.Misc.Database.Interface;

namespace VehiclePlateSearch.DBEngine
{
    internal class DetailResultQuery: AbstractResultQuery
    {
        private DBMessage _detail;

        public DetailResultQuery(ISynchronizeInvoke invoker, DBMessage detail, ConnectionHolder connectionHolder): 
            base(invoker, QueryType.UNKNOWN, null, null)
        {            
            // Only the detail is kept; the base gets no configuration or contact filter.
            _detail = detail;
        }

        private Filter createFilter(string field, string filter)
        {
            var fc = new FilterCreator();
            return fc.CreateFilterFromList(field, new List<object> { filter }, FieldCompareOperation.OR);
        }
        protected override ROOT CreateQueryFilter(ConnectionHolder holder, ROOT configure)
        {
            var rootFilter = new ROOT();
            var select = QuerySchema.GetSelectedFields();
            // Adding frames.frame lets processResult fill the full frame instead of the preview,
            // because it prefers that column.
            if(select.FldCollection.Exists(x=>x.Name == "frames.preview_frame"))
            {
                select.Add(new Fld{ Name= "frames.frame", Alias= "frames.frame"});
            }
            rootFilter.SelectCollection.Add(select);
            // An event id takes priority, and ParentId is used only when Id is empty.
            if (!String.IsNullOrEmpty(_detail.Id))
                rootFilter.FilterCollection.Add(createFilter("detection_events.id", _detail.Id));
            
            else
                rootFilter.FilterCollection.Add(createFilter("plate_numbers.id", _detail.ParentId));
            
            return rootFilter;
        }
    }
}
