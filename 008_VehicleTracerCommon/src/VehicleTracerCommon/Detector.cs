/*
 * Detector object that stores only the ids of its radar and cameras and resolves them from the
 * GlobalSetting registry on every read. Lookups therefore reflect whatever is registered at that
 * moment and return null for unregistered ids. Clone builds a copy through the protected copy
 * constructor.
 */
using System;
using System.Collections.Generic;

using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon
{
    public class Detector : IntellectBaseObject, IDetector
    {
        public string RadarId;
        public string CameraId;
        public string SecondaryCameraId;

        #region IDetector Members

        public IRadarSetting Radar
        {
            get { return GlobalSetting.Handle.GetSetting<IRadarSetting>(RadarId); }
        }

        public ICamSetting Camera
        {
            get { return GlobalSetting.Handle.GetSetting<ICamSetting>(CameraId); }
        }

        public ICamSetting SecondaryCamera
        {
            get { return GlobalSetting.Handle.GetSetting<ICamSetting>(SecondaryCameraId); }
        }

        /// <summary>
        /// Builds a new list on each read with one lookup per id, in the same order. Unregistered
        /// ids give null entries, so the count always equals IntlabSlaveCamsId.Count.
        /// </summary>
        public List<ICamSetting> IntlabSlaveCams
        {
            get
            {
                List<ICamSetting> cams = new List<ICamSetting>();
                for (int i = 0; i != IntlabSlaveCamsId.Count; ++i)
                {
                    cams.Add(GlobalSetting.Handle.GetSetting<ICamSetting>(IntlabSlaveCamsId[i]));
                }
                return cams;
            }
        }

        public List<string> IntlabSlaveCamsId = new List<string>();

        #endregion

        public Detector()
            : base()
        {
        }
                
        public Detector(string id, string name)
            : base(id, name, null, null)
        {
        }


        /// <summary>
        /// Copies the ids from another detector. The slave camera id list is shared by reference,
        /// so a clone and its source see the same list. The Ip passed on is the getter's value, so
        /// an empty address becomes 127.0.0.1.
        /// </summary>
        protected Detector(Detector detector)
            : base(detector.Id, detector.Name, detector.Slave, detector.Ip)
        {
            CameraId = detector.CameraId;
            RadarId = detector.RadarId;
            SecondaryCameraId = detector.SecondaryCameraId;
            IntlabSlaveCamsId = detector.IntlabSlaveCamsId;
        }

        #region ICloneable Members

        public override object Clone()
        {
            return new Detector(this);
        }

        #endregion
    }
}
