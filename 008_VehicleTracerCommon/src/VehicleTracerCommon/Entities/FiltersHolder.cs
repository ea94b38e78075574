using System.Collections.Generic;
using System.Linq;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon.Entities
{
    /// <summary>
    /// The model behind a filter dialog: its elements show a filter's criteria and make a new filter
    /// from what is chosen. The detectors, alarm kinds and directions are given to their elements.
    /// </summary>
    public class FiltersHolder : IFilterSource
    {
        public const string DETECTOR_FIELD = "DetectorId";
        public const string ALARM_FIELD = "IntAlarmType";
        public const string DIRECTION_FIELD = "IntDirection";

        private readonly TracerClientSettings _settings;
        private readonly IList<IFilterElement> _elements;

        public FiltersHolder(TracerClientSettings settings, IList<IFilterElement> elements)
        {
            _settings = settings;
            _elements = elements ?? new List<IFilterElement>();
        }

        public IEnumerable<ICriteriaSource> Criterias
        {
            get { return _elements.Where(element => element != null); }
        }

        /// <summary>
        /// A null element is left out. Each criterion of filter goes to the elements of its field.
        /// </summary>
        public void Setup(Filter<ITracerMessage> filter, FilterOperationSelectorCheck detectors,
            FilterOperationSelectorEnum alarms, FilterOperationSelectorEnum directions)
        {
            if (detectors != null)
            {
                detectors.FieldName = DETECTOR_FIELD;
                var all = _settings != null ? _settings.AllDetectors.Values : Enumerable.Empty<DetectorData>();
                detectors.SetItems(all.Select(detector => new FilterItem(detector.Id, detector.Name)));
            }
            if (alarms != null)
            {
                alarms.FieldName = ALARM_FIELD;
                alarms.SetOptions(AlarmFactory.Alarms);
            }
            if (directions != null)
            {
                directions.FieldName = DIRECTION_FIELD;
                directions.SetOptions(VehicleDirection.Directions);
            }
            if (filter == null)
                return;
            foreach (var criteria in filter._criteriaList)
                foreach (var element in Criterias.OfType<IFilterElement>().Where(e => e.FieldName == criteria._field_name))
                    element.SetCriteria(criteria);
        }

        public void Reset()
        {
            foreach (var element in Criterias.OfType<IFilterElement>())
                element.Reset();
        }

        /// <summary>
        /// A new filter of the chosen criteria.
        /// </summary>
        public Filter<ITracerMessage> Filter
        {
            get
            {
                var filter = new Filter<ITracerMessage>(new RepositoryCriteries());
                filter.AddCriterias(this);
                return filter;
            }
        }
    }
}
