/*
 * Localizes WinForms forms and strongly typed resource classes from satellite DLLs stored as
 * folder\culture name\module.resources.dll. GetResourceManager tries the satellite first and falls
 * back to the type's own assembly. LocalizeForm then walks the form's class hierarchy and copies
 * string and collection values onto the form and onto the objects held in its fields. Keys follow
 * the designer's naming, such as "$this.Text" or "button1.Text". LocalizeForm and LocalizeResource
 * show errors in a message box instead of throwing.
 */
using System;

using System.Globalization;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Windows.Forms;

namespace DRAREREX.LocalizationForm
{
    internal class AssemblyLocalizer
    {
        private string PathToResourceFolder;
        private string ResourceName;

        public AssemblyLocalizer(string processname, string pathToResourceFolder)
        {
            PathToResourceFolder = pathToResourceFolder;
            ResourceName = processname;
        }

        public Assembly LoadAssembly(CultureInfo cultureInfo)
        {
            // For example, folder Languages64, culture ru-RU and module Viewer give
            // Languages64\ru-RU\Viewer.resources.dll. Assembly.LoadFile throws
            // FileNotFoundException when that file is absent.
            return Assembly.LoadFile(Path.Combine(Path.Combine(PathToResourceFolder, cultureInfo.Name), ResourceName + ".resources.dll"));
        }

        public void LocalizeForm(ContainerControl form, CultureInfo culture)
        {
            try
            {
                Type type = form.GetType();

                // Each level of the hierarchy, up to System.Object, gets its own resource lookup,
                // because applyFields sees only the fields declared on that level. Levels without
                // resources are skipped, since apply then receives null.
                while ( type != null )
                {
                    apply( form, GetResourceManager( type, culture ), type );

                    type = type.BaseType;
                }
            }
            catch ( Exception e )
            {
                Error( e );
            }
        }

        public void LocalizeResource(Type resType, CultureInfo culture)
        {
            try
            {
                // Replaces the private static resourceMan field in which designer-generated
                // resource classes cache their ResourceManager, so the class's properties then
                // read the chosen culture. For a type without that field, GetField returns null,
                // and the resulting exception is shown by Error.
                resType.GetField("resourceMan", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null,
                    GetResourceManager(resType, culture));
            }
            catch (Exception e)
            {
                Error(e);
            }
        }

        public void Error(Exception e)
        {
            MessageBox.Show(e.Message);
        }

        public ResourceManager GetResourceManager(Type resourceType, CultureInfo culture)
        {
            Assembly satellite = null;
            try
            {
                // Only IOException, which covers a missing file, is swallowed. Other load failures
                // propagate to the caller.
                satellite = LoadAssembly(culture);
            }
            catch (IOException)
            {
            }

            // For type App.MainForm and culture ru-RU, the satellite is searched for
            // App.MainForm.ru-RU and then App.MainForm.App.MainForm.ru-RU. Last, the neutral
            // App.MainForm is looked up in the type's own assembly.
            ResourceManager resource = satellite == null ? null : getResource(satellite,
                string.Format("{0}.{1}", resourceType.FullName, culture.Name));

            // When the satellite file is missing, both satellite lookups are skipped and the
            // neutral resources are used.
            if (resource == null && satellite != null)
                resource = getResource(satellite, string.Format("{0}.{1}",
                    resourceType.FullName + "." + resourceType.FullName, culture.Name));
            
            if (resource == null)
                resource = getResource(resourceType.Assembly, resourceType.FullName);

            return resource;
        }

        private ResourceManager getResource(Assembly assembly, string resourceName)
        {
            // Checking the manifest first avoids handing back a ResourceManager that would fail
            // only at lookup time. A null result lets the caller try the next name.
            if (assembly.GetManifestResourceInfo(string.Format("{0}.resources", resourceName)) != null)
            {
                return new ResourceManager(resourceName, assembly);
            }
            return null;
        }

        private void apply(ContainerControl form, ResourceManager resource, Type type)
        {
            applyFields( form, resource, type );
            applyProperties( form, null, resource, type );
        }

        private void applyFields( Object o, ResourceManager resource, Type type )
        {
            if ( o == null || resource == null || type == null )
            {
                return;
            }

            // DeclaredOnly limits this to the current hierarchy level. Each field's name plus a
            // dot becomes the key prefix, for example "button1." for the field holding a button.
            foreach ( FieldInfo fi in type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
            {
                applyProperties( fi.GetValue( o ), fi.Name + ".", resource, null );
            }
        }

        private void applyProperties(Object o, string strBase, ResourceManager resource, Type type)
        {
            if ( o == null || resource == null )
            {
                return;
            }

            if ( type == null )
            {
                type = o.GetType();
            }

            // A null or empty prefix stands for the form itself, whose keys start with "$this.".
            string BaseName = String.IsNullOrEmpty( strBase ) ? "$this." : strBase;

            foreach ( PropertyInfo pi in type.GetProperties() )
            {
                // Every public property is probed, and GetObject returns null for absent keys.
                // Only collection-like properties and string properties are assigned; other
                // resource values are ignored.
                object resString = resource.GetObject( BaseName + pi.Name );
                if ( resString != null )
                {

                    MethodInfo mi = pi.PropertyType.GetMethod( "Clear" );
                    MethodInfo miAdd = pi.PropertyType.GetMethod( "Add", new Type[] { resString.GetType() } );

                    //
                    // Special case handling for collections
                    //
                    if ( mi != null && miAdd != null )
                    {
                        Object inst = pi.GetValue( o, null );
                        if ( inst != null )
                        {

                            //
                            // Clear out the original items
                            //
                            mi.Invoke( inst, null );

                            // Further items follow under numbered keys (Items, Items1, Items2 and
                            // so on), and adding stops at the first missing key.
                            int iIndex = 1;

                            while ( resString != null )
                            {
                                //
                                // Add the string, we will AV if the collection doesn't take a string
                                //
                                miAdd.Invoke( inst, new Object[] { resString } );

                                resString = resource.GetObject( BaseName + pi.Name + iIndex.ToString() );

                                //
                                // Now increment it
                                //
                                iIndex++;
                            }
                        }
                    }
                    else if ( pi.PropertyType == typeof( System.String ) )
                    {
                        pi.SetValue( o, resString, null );

                        applyProperties( resString, strBase + pi.Name + ".", resource, null );
                    }
                }
            }
        }
    }

}
