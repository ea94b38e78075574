/*
 * Contract for the tracer window. User actions arrive as events, one of which carries
 * MessageChangeArgs. Message and alarm collections are handed in through set-only
 * INotifyCollectionChanged properties, while the current message and show-all and hide-processed
 * state can be read back.
 */
using System;
using System.Collections.Specialized;

namespace VehicleTracerCommon.Interfaces
{
    public interface ITracerGui
    {
        event EventHandler OnShowErors;
        event EventHandler OnSetupFilter;
        event EventHandler OnPrint;
        event EventHandler OnHideProcessed;
        event EventHandler OnShowAll;
        event EventHandler OnSearch;
        event EventHandler OnVideoArchive;
        event EventHandler<MessageChangeArgs> OnChangeMessage;

        INotifyCollectionChanged Messages { set; }
        INotifyCollectionChanged Alarms { set; }

        bool  HasErrors { set; }
        bool IsSecondary { set; }
        bool IsShortMode { set; }
        IGuiMessage CurrentMessage { get; }
        bool IsShowAll { get; set; }
        bool IsHideProcessed { get; }
    }
}
