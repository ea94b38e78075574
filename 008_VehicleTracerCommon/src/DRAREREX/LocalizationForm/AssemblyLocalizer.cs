/*
 * Applies localized values from a culture's satellite resource DLL to a Windows Forms container,
 * or swaps the ResourceManager cached by a generated resource class. LocalizeForm walks the form's
 * type hierarchy and finds a resource set for each level. It then copies entries keyed
 * "$this.Prop" or "field.Prop" onto string properties, and refills collection properties that have
 * Clear and Add methods. Any exception is shown in a message box instead of propagating.
 */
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

		public AssemblyLocalizer(string processname, string pathToResourceFolder)
		{
			PathToResourceFolder = pathToResourceFolder;
			ResourceName = processname;
		}

		public Assembly LoadAssembly(CultureInfo cultureInfo)
		{
			// The path is folder/culture name/resource name.resources.dll, e.g.
			// Languages/de-DE/App.resources.dll for culture de-DE and name App.
			return Assembly.LoadFile(Path.Combine(Path.Combine(PathToResourceFolder, cultureInfo.Name), ResourceName + ".resources.dll"));
		}

		public void LocalizeForm(ContainerControl form, CultureInfo culture)
		{
			try
			{
				// Walks every level up to System.Object, so controls declared in base form classes
				// are localized from their own type's resources.
				for (System.Type type = form.GetType(); type != null; type = type.BaseType)
				{
					apply(form, GetResourceManager(type, culture), type);
				}
			}
			catch (System.Exception e)
			{
				Error(e);
			}
		}

		public void LocalizeResource(System.Type resType, CultureInfo culture)
		{
			try
			{
				// Overwrites the private static resourceMan field that generated resource classes
				// use to cache their manager, so later property reads use the chosen satellite. If
				// that field is absent, GetField returns null and the resulting exception is
				// reported through Error.
				resType.GetField("resourceMan", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, GetResourceManager(resType, culture));
			}
			catch (System.Exception e)
			{
				Error(e);
			}
		}

		public void Error(System.Exception e)
		{
			System.Windows.Forms.MessageBox.Show(e.Message);
		}

		public ResourceManager GetResourceManager(System.Type resourceType, CultureInfo culture)
		{
			// Lookup order: "<Type>.<culture>" in the satellite, then "<Type>.<Type>.<culture>" in
			// the satellite, then "<Type>" in the type's own assembly. A missing satellite file
			// skips both satellite lookups.
			Assembly satellite = null;
			try
			{
				// A missing satellite file throws FileNotFoundException, which is an IOException,
				// and falls through to the type's own assembly; other load exceptions propagate to
				// the caller.
				satellite = LoadAssembly(culture);
			}
			catch (IOException)
			{
			}
			return (satellite == null ? null : getResource(satellite, string.Format("{0}.{1}", resourceType.FullName, culture.Name)) ?? getResource(satellite, string.Format("{0}.{1}", resourceType.FullName + "." + resourceType.FullName, culture.Name))) ?? getResource(resourceType.Assembly, resourceType.FullName);
		}

		private ResourceManager getResource(Assembly assembly, string resourceName)
		{
			// Manifest resource names carry a ".resources" suffix, while ResourceManager takes the
			// base name without it.
			if (assembly.GetManifestResourceInfo(string.Format("{0}.resources", resourceName)) != null)
			{
				return new ResourceManager(resourceName, assembly);
			}
			return null;
		}

		private void apply(ContainerControl form, ResourceManager resource, System.Type type)
		{
			// Fields are handled with a "fieldName." prefix, then the container's own properties
			// are handled with the "$this." prefix.
			applyFields(form, resource, type);
			applyProperties(form, null, resource, type);
		}

		private void applyFields(object o, ResourceManager resource, System.Type type)
		{
			if (o != null && resource != null && type != null)
			{
				// Only fields declared on this exact level, so each hierarchy level applies only
				// its own controls.
				FieldInfo[] fields = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				for (int i = 0; i < fields.Length; i++)
				{
					FieldInfo fieldInfo = fields[i];
					// A null type makes applyProperties use the field value's runtime type, and a
					// null field value is skipped there.
					applyProperties(fieldInfo.GetValue(o), fieldInfo.Name + ".", resource, null);
				}
			}
		}

		private void applyProperties(object o, string strBase, ResourceManager resource, System.Type type)
		{
			if (o != null && resource != null)
			{
				if (type == null)
				{
					type = o.GetType();
				}
				// For example, a root property gives the key "$this.Text", and field button1 gives
				// "button1.Text".
				string text = (string.IsNullOrEmpty(strBase) ? "$this." : strBase);
				PropertyInfo[] properties = type.GetProperties();
				for (int i = 0; i < properties.Length; i++)
				{
					PropertyInfo propertyInfo = properties[i];
					// GetObject returns null when the key is absent, and the property is then left
					// unchanged.
					object obj = resource.GetObject(text + propertyInfo.Name);
					if (obj == null)
					{
						continue;
					}
					// A property whose type has Clear and an Add accepting the resource value's
					// type is treated as a collection.
					MethodInfo method = propertyInfo.PropertyType.GetMethod("Clear");
					System.Type[] parameters = new System.Type[1] { obj.GetType() };
					MethodInfo method2 = propertyInfo.PropertyType.GetMethod("Add", parameters);
					if (method != null && method2 != null)
					{
						object value = propertyInfo.GetValue(o, null);
						if (value == null)
						{
							continue;
						}
						method.Invoke(value, null);
						// It is cleared, then filled from key, key1, key2 and so on until a key is
						// missing. For example, the keys comboBox1.Items, comboBox1.Items1 and
						// comboBox1.Items2 give three items.
						for (int j = 1; obj != null; j++)
						{
							method2.Invoke(value, new object[1] { obj });
							obj = resource.GetObject(text + propertyInfo.Name + j.ToString());
						}
					}
					else
					{
						// Non-collection properties are set only when typed string; entries for
						// other property types are ignored.
						if (!(propertyInfo.PropertyType == typeof(string)))
						{
							continue;
						}
						propertyInfo.SetValue(o, obj, null);
						applyProperties(obj, strBase + propertyInfo.Name + ".", resource, null);
					}
				}
			}
		}
	}
}
