using System.Collections.Generic;
using DRAREREX.Misc;

namespace tv_module
{
    public class SetupParams
    {
        public Msg _setup_msg = new Msg(string.Empty);

        private Dictionary<int, string> _tsModulesDic = new Dictionary<int, string>();
        
        public SetupParams()
        {}

        public void SetMsg(Msg msg)
        {
            _setup_msg = msg;
            parse();
        }

        private void parse()
        {
            // Clearing first makes a repeated SetMsg replace the table instead of merging into it.
            _tsModulesDic.Clear();
            // With a count of 2, this reads srv_id.0/srv_name.0 and then srv_id.1/srv_name.1. A
            // duplicate id makes Dictionary.Add throw, which leaves the table partly filled.
            var count = _setup_msg.GetParamAsInt32("TS_MODULES.srv_id.count");
            for (var i = 0; i < count; i++)
                _tsModulesDic.Add(_setup_msg.GetParamAsInt32("TS_MODULES.srv_id." + i), _setup_msg.GetParam("TS_MODULES.srv_name." + i));
        }

        public int MaxIncidents
        {
            get { return _setup_msg.GetParamAsInt32("max_incidents"); }
        }

        public int AutoDelSinglePhase
        {
            get { return _setup_msg.GetParamAsInt32("auto_del_single_phase"); }
        }

        public bool AutoDelTwoPhase
        {
            get 
            { 
                // Any positive value means true. Zero or a negative value means false.
                return _setup_msg.GetParamAsInt32("auto_del_two_phase") > 0;
            }
        }

        public string CleanStatistic
        {
            get { return _setup_msg.GetParam("clean_statistic"); }
        }

        public bool AllowedMove
        {
            get
            {
                return _setup_msg.GetParamAsInt32("allowed_move") > 0;
            }
        }

        public string GetCamIp(string camId)
        {
            return _setup_msg.GetParam("CAM." + camId);
        }

        public List<int> GetTsModules()
        {
            // Returns a copy of the keys, so changes the caller makes do not touch the table.
            return new List<int>(_tsModulesDic.Keys);
        }

        public string GetTsName(string tsId)
        {
            // A non-numeric id makes int.Parse throw.
            return GetTsName(int.Parse(tsId));
        }

        public string GetTsName(int tsId)
        {
            var name = string.Empty;
            // For an unknown id, TryGetValue sets name to null, so the method returns null.
            _tsModulesDic.TryGetValue(tsId, out name);
            return name;
        }
    }
}
