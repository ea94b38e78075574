/*
 * Event data carrying a CheckState and an untyped items payload, both fixed by the constructor
 * because their setters are protected.
 */
using System;
using System.Windows.Forms;

namespace VehiclePlateSearch.Misc
{
    public class ItemCheckEventArgsEx : EventArgs 
    {        
        public object Items{ get; protected set; }
        public CheckState CheckState { get; protected set; }

        public ItemCheckEventArgsEx(CheckState checkState, object items)
        {
            Items = items;
            CheckState = checkState;
        }
    }
}
