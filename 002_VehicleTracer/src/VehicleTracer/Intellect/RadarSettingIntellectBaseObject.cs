/*
 * Setting objects for radars and cameras built on IntellectBaseObject; each exposes plain extra
 * properties and clones itself through a protected copy constructor. The copy constructors pass on
 * only Id, Name, Slave and Ip. A clone therefore starts with Address, Serial, Certificate,
 * ValidationExpiring and AccessPoint at their defaults.
 */
using System;
using VehicleTracerCommon;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracer.Intellect
{
    public class RadarSettingIntellectBaseObject : IntellectBaseObject, IRadarSetting
    {
        private string address;
        private string serial;
        private string certificate;

        /// <summary>
        /// DateTime.MinValue marks that no validation expiry has been set; IsValidationExpiring
        /// tests for exactly this value.
        /// </summary>
        private DateTime _validationExpiring = DateTime.MinValue;

        public RadarSettingIntellectBaseObject(string id, string name, string slave,
            string ip) : base(id, name, slave, ip) { }

        /// <summary>
        /// Passes a null ip to the four-argument constructor; the camera class does the same.
        /// </summary>
        public RadarSettingIntellectBaseObject(string id, string name, string slave)
            : this(id, name, slave, null) { }

        protected RadarSettingIntellectBaseObject(RadarSettingIntellectBaseObject radar) :
            this(radar.Id, radar.Name, radar.Slave, radar.Ip) { }

        /// <summary>
        /// Unless a subclass overrides Clone again, the copy is always a
        /// RadarSettingIntellectBaseObject built from the four base values.
        /// </summary>
        public override Object Clone()
        {
            return new RadarSettingIntellectBaseObject(this);
        }

        #region IRadarSetting Members

        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }

        public string Serial
        {
            get
            {
                return serial;
            }
            set
            {
                serial = value;
            }
        }

        public string Certificate
        {
            get
            {
                return certificate;
            }
            set
            {
                certificate = value;
            }
        }

        public bool IsValidationExpiring { get { return ValidationExpiring != DateTime.MinValue; } }

        public DateTime ValidationExpiring
        {
            get
            {
                return _validationExpiring;
            }
            set
            {
                _validationExpiring = value;
            }
        }

        #endregion
    }



    public class CamSettingIntellectBaseObject : IntellectBaseObject, ICamSetting
    {
        public CamSettingIntellectBaseObject(string id, string name, string slave,
            string ip) : base(id, name, slave, ip) { }

        public CamSettingIntellectBaseObject(string id, string name, string slave) : this(id, name, slave, null) { }

        protected CamSettingIntellectBaseObject(CamSettingIntellectBaseObject cam) :
            this(cam.Id, cam.Name, cam.Slave, cam.Ip) { }

        public override Object Clone()
        {
            return new CamSettingIntellectBaseObject(this);
        }

        #region ICamSetting Members

        public string AccessPoint { get; set; }

        #endregion
    }
}
