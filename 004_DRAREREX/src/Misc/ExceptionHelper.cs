/*
 * Flattens exception chains. ToString joins the messages from the outermost to the innermost
 * exception, one per line. Trace writes that text as a trace error, and InnerException returns the
 * deepest exception.
 */
using System;
using System.Diagnostics;

namespace DRAREREX.Misc
{
    public static class ExceptionHelper
    {
        public static string ToString(Exception ex)
        {
            string s = string.Empty;

            while (ex != null)
            {
                s += ex.Message + Environment.NewLine;
                ex = ex.InnerException;
            }

            return s;
        }

        public static void Trace(Exception ex)
        {
            System.Diagnostics.Trace.TraceError(ToString(ex));
        }

        public static Exception InnerException(Exception ex)
        {
           // ex must not be null. An exception with no inner exception is returned as is.
           while (ex.InnerException != null)
              ex = ex.InnerException; 
            
           return ex;
        }
    }
}
