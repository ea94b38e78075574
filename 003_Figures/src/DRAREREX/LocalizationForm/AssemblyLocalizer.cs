/*
 * Applies WinForms resources to a form at run time. It prefers a satellite assembly named
 * <module>.resources.dll in a per-culture subfolder and falls back to the resources embedded
 * beside each type. LocalizeForm walks the form's type chain, gets a ResourceManager for each type
 * through GetResourceManager, and pushes matching string and list values into the properties of
 * the form's fields and of the form itself, using designer-style keys. LocalizeResource instead
 * replaces the manager cached in a resource class. Any exception is shown in a message box and
 * ends that call.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace DRAREREX.LocalizationForm
{
  internal class AssemblyLocalizer
  {
    private string PathToResourceFolder;

    private string ResourceName;

    #region Init

    public AssemblyLocalizer(string processname, string pathToResourceFolder)
    {
      PathToResourceFolder = pathToResourceFolder;
      ResourceName = processname;
    }

    /// <summary>
    /// Загрузить сборку локализационных ресурсов
    /// </summary>
    public Assembly LoadAssembly(CultureInfo cultureInfo)
    {
      string pathToCultureFolder = Path.Combine(PathToResourceFolder, cultureInfo.Name);
      // Example: folder Languages, culture de-DE and name App give
      // Languages/de-DE/App.resources.dll. A missing file throws FileNotFoundException, an
      // IOException that GetResourceManager absorbs.
      return Assembly.LoadFile(Path.Combine(pathToCultureFolder, ResourceName + ".resources.dll"));
    }

    #endregion Init

    public void LocalizeForm(ContainerControl form, CultureInfo culture)
    {
      try
      {
        // Walks from the most derived type up to object, so keys from every class level are
        // applied, base levels last. A level whose lookup gives no manager is skipped by the null
        // checks in applyFields and applyProperties.
        for (Type t = form.GetType(); t != null; t = t.BaseType)
        {
          apply(form, GetResourceManager(t, culture), t);
        }
      }
      catch (Exception e)
      {
        Error(e);
      }
    }

    public void LocalizeResource(Type resType, CultureInfo culture)
    {
      try
      {
        // resourceMan is the static field in which designer-generated resource classes cache their
        // ResourceManager. A type without it yields a null FieldInfo, and the resulting exception
        // goes to Error.
        FieldInfo field = resType.GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static);
        field.SetValue(null, GetResourceManager(resType, culture));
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

    #region Helpers

    public ResourceManager GetResourceManager(Type resourceType, CultureInfo culture)
    {
      // Tries, in order, a satellite resource named after the type and culture, then the same with
      // the type name doubled, then the neutral resources embedded in the type's own assembly; a
      // missing satellite file skips both satellite tries.
      Assembly satellite = null;
      try
      {
        satellite = LoadAssembly(culture);
      }
      catch (IOException)
      {
      }
      // For type App.MainForm and culture de-DE, the names tried are App.MainForm.de-DE and
      // App.MainForm.App.MainForm.de-DE in the satellite, then App.MainForm in the type's own
      // assembly.
      return (satellite == null ? null : getResource(satellite, string.Format("{0}.{1}", resourceType.FullName, culture.Name)) ??
             getResource(satellite, string.Format("{0}.{1}", resourceType.FullName + "." + resourceType.FullName, culture.Name))) ??
             getResource(resourceType.Assembly, resourceType.FullName);
    }

    private ResourceManager getResource(Assembly assembly, string resourceName)
    {
      // The existence check is needed because a ResourceManager for an absent resource is created
      // without error and fails only later, on GetObject, with MissingManifestResourceException.
      if (assembly.GetManifestResourceInfo(string.Format("{0}.resources", resourceName)) != null)
      {
        return new ResourceManager(resourceName, assembly);
      }
      return null;
    }

    private void apply(ContainerControl form, ResourceManager resource, Type type)
    {
      applyFields(form, resource, type);
      // Fields come first, with keys such as button1.Text; the form's own properties follow under
      // the $this. prefix, read through the type level being applied.
      applyProperties(form, null, resource, type);
    }

    private void applyFields(object o, ResourceManager resource, Type type)
    {
      if ((o != null) && (resource != null) && (type != null))
      {
        // DeclaredOnly restricts each pass to fields declared on that level, so each field is
        // visited once, by its declaring class, and localized under its name plus a dot.
        foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
          applyProperties(fi.GetValue(o), fi.Name + ".", resource, null);
        }
      }
    }

    private void applyProperties(object o, string strBase, ResourceManager resource, Type type)
    {
      if ((o != null) && (resource != null))
      {
        if (type == null)
        {
          type = o.GetType();
        }

        string head = string.IsNullOrEmpty(strBase) ? "$this." : strBase;

        foreach (PropertyInfo pi in type.GetProperties())
        {
          // Only two kinds of property take a found value. Types with Clear and an Add accepting
          // the value's type are filled as lists, and string properties are assigned. Other
          // values, such as sizes or locations, are ignored.
          var val = resource.GetObject(head + pi.Name);
          if (val != null)
          {
            MethodInfo cl = pi.PropertyType.GetMethod("Clear"),
                       add = pi.PropertyType.GetMethod("Add", new[] { val.GetType() });

            if (cl != null && add != null)
            {
              var res = pi.GetValue(o, null);
              if (res != null)
              {
                cl.Invoke(res, null);
                // List items follow the designer numbering: Items, Items1, Items2 and so on are
                // added until the first missing key, so a gap ends the list.
                int i = 1;
                while (val != null)
                {
                  add.Invoke(res, new[] { val });
                  val = resource.GetObject(head + pi.Name + i);
                  i++;
                }
              }
            }
            else if (pi.PropertyType == typeof(string))
            {
              pi.SetValue(o, val, null);
              applyProperties(val, strBase + pi.Name + ".", resource, null);
            }

          }
        }
      }
    }

    #endregion Helpers
  }


}
