/*
 * A disposable component that is configured by passing tracer client settings to Setup.
 */
namespace VehicleTracer
{
    using System;
    using VehicleTracerCommon;

    interface IDetectorsConnector : IDisposable
    {
        void Setup(TracerClientSettings settings);
    }
}
