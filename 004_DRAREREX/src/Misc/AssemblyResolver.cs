/*
 * Resolves assemblies the runtime cannot find by looking for simple name plus .dll in registered
 * folders, in the order they were added. The first AddAssemblyPath call creates the list and hooks
 * AppDomain.AssemblyResolve once; later calls only append.
 */
#region using

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Diagnostics;

#endregion

namespace DRAREREX.Misc
{
   internal static class AssemblyResolver
   {
      #region Private Fields
      private static List<string> _pathes;
      #endregion

      #region Public Methods

      public static void AddAssemblyPath( string path )
      {
         if ( path == null )
            throw new ArgumentNullException();

         pathes.Add( path );
      }

      #endregion

      #region private properties

      private static List<string> pathes
      {
         get
         {
            if (_pathes == null)
            {
               _pathes = new List<string>();

               AppDomain.CurrentDomain.AssemblyResolve += onAssemblyResolve;
            }
            
            return _pathes;
         }
      }
      #endregion
      #region Private Methods

      private static Assembly onAssemblyResolve( object sender, ResolveEventArgs e )
      {
         // Only the simple name is used, so the requested version, culture and key play no part in
         // choosing the file.
         AssemblyName asmName = new AssemblyName( e.Name );

         string name = asmName.Name + @".dll";

         foreach ( string path in pathes )
         {
            // CodeBase only carries the candidate path to tryResolve.
            asmName.CodeBase = System.IO.Path.Combine( path, name );

            // возвращаем 
            Assembly asm = tryResolve( asmName );
            if ( asm != null )
               return asm;
         }

         // Returning null lets the runtime report its usual load failure.
         return null;
      }

      private static Assembly tryResolve( AssemblyName name )
      {
         Assembly asm = null;

         try
         {
            if ( File.Exists( name.CodeBase ) == true )
               asm = Assembly.LoadFrom( name.CodeBase );
         }
         catch ( Exception e )
         {
            Trace.TraceError( e.Message );
         }

         // This is logged for every folder that lacks the file. A name found in the second folder
         // therefore still logs one failure, for the first folder.
         if ( asm == null )
         {
            Trace.TraceError( @"Failed to load assembly " + name.FullName );
         }

         return asm;
      }

      #endregion
   }
}
