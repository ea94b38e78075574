/*
 * Immutable holders for an object's Guid, display name, intellect id and intellect type, all set
 * in the constructor and exposed read-only. ToString returns the name, so list controls show it
 * directly. The derived class adds a date and marks the object as deleted in its display text.
 */
using System;
using VehiclePlateSearch.Interface;

namespace VehiclePlateSearch.Implementation
{
    public class BaseIntellectObject : IIntellectObject
    {
        private Guid id;
        private string name;
        private string intellectId;
        private string intellectType;


        public BaseIntellectObject(Guid id, string name, string intellectId, string intellectType)
        {
            this.id = id;
            this.name = name;
            this.intellectId = intellectId;
            this.intellectType = intellectType;
        }

        public Guid Id
        {
            get { return id; }
        }

        public string Name
        {
            get { return name; }
        }

        public string IntellectId
        {
            get { return intellectId; }
        }

        public string IntellectType
        {
            get { return intellectType; }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    internal class DisableBaseIntellectObject : BaseIntellectObject, IDisableIntellectObject
    {
        private DateTime date;

        public DisableBaseIntellectObject(Guid id, string name, string intellectId, string intellectType, DateTime date)
            : base(id, name, intellectId, intellectType)
        {
            this.date = date;
        }

        public DateTime Date
        {
            get { return date; }
        }
        public override string ToString()
        {
            // Gives the name followed, in brackets, by the resource text and the date with no
            // separator between them, for example Name [<text><date>], with the date formatted by
            // the current culture.
            return string.Format("{0} [{1}{2}]", Name, Resource1.deleteDetector, date);
        }

    }
}
