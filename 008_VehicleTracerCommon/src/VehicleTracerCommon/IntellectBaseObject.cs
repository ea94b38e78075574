/*
 * Base for named objects with id, slave, name and address; ToString shows the name, and Clone
 * makes a shallow copy through the four-argument constructor.
 */
using System;

using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon
{
    public class IntellectBaseObject : IBaseObject, ICloneable
    {
        private string _ip;

        public IntellectBaseObject()
        {
        }
        
        public IntellectBaseObject(string id, string name, string slave, string ip)
        {
            Id = id;
            Slave = slave;
            Name = name;
            _ip = ip;
        }

        /// <summary>
        /// Leaves Name and the address unset.
        /// </summary>
        public IntellectBaseObject(string id, string slave)
        {
            Id = id;
            Slave = slave;
        }

        #region IBaseObject Members

        public virtual string Id { get; set; }

        public virtual string Slave { get; set; }

        public virtual string Name { get; set; }

        public virtual string Ip
        {
            get { return string.IsNullOrEmpty(_ip) ? "127.0.0.1" : _ip; }
            set { _ip = value;}
        }

        #endregion

        #region ICloneable Members

        public virtual object Clone()
        {
            return new IntellectBaseObject(Id, Name, Slave, Ip);
        }

        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
}
