/*
 * A disposable holder of a UI form, its screen rectangle and the tracer manager it works with.
 */
namespace VehicleTracer.Interfaces
{
    using System;

    using DRAREREX.Misc.UICtrl;

    using VehicleTracer;

    interface IUIHolder : IDisposable
    {
        IUIForm UIForm { get; }
        System.Drawing.Rectangle DrarerexPosition { get; set; }

        ITracerManager TracerManager { get; set; }
    }
}
