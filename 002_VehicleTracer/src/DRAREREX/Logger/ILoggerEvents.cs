/*
 * Receives log output as single text lines, one per call.
 */
using System;

namespace DRAREREX.Logger
{
  interface ILoggerEvents
  {
    void WriteLine(String message);
  }
}
