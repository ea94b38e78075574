using System.Reflection;
using System.Collections.Generic;
using System;
using System.Linq.Expressions;

namespace DRAREREX.Misc.Reflection
{
    /// <summary>
    /// Вспомоготальный класс для использования рефлексии.
    /// </summary>
    public static class ReflectionHelper
    {
        /// <summary>
        /// Флаг доступности атрибутов класса(public + private + instance)
        /// </summary>
        public const BindingFlags DEFAULT_BINDING_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Найдёт все значения полей заданного типа
        /// </summary>
        /// <typeparam name="T">тип поля</typeparam>
        /// <param name="objContainer"></param>
        public static IEnumerable<T> FindFieldValues<T>(this object objContainer)
        {
            // A null container gives an empty list. GetFields does not return private fields
            // declared in base classes. A field matches by its declared type, so an object-typed
            // field holding a T is skipped, while a null reference field adds null.
            List<T> list = new List<T>();

            if (objContainer != null)
            {
                FieldInfo[] fields = objContainer.GetType().GetFields(DEFAULT_BINDING_FLAGS);
                foreach (var f in fields)
                {
                    if (typeof(T).IsAssignableFrom(f.FieldType))
                    {
                        list.Add((T)f.GetValue(objContainer));
                    }
                }
            }

            return list;
        }

        public static List<PropertyInfo> FindProperties<TAttribute>(this Type type, BindingFlags flags)
        {
            ParameterHelper.CheckNull(type);

            List<PropertyInfo> propList = new List<PropertyInfo>(type.GetProperties(flags));

            // GetCustomAttribute throws AmbiguousMatchException if a property carries the
            // attribute more than once.
            return propList.FindAll(prop => prop.GetCustomAttribute(typeof(TAttribute)) != null);
        }

        public static List<PropertyInfo> FindProperties<TAttribute>(this Type type)
        {
            // The default flags leave out static properties.
            return type.FindProperties<TAttribute>(ReflectionHelper.DEFAULT_BINDING_FLAGS);
        }

        /// <summary>
        /// Получить атрибут.
        /// </summary>
        /// <typeparam name="TAttribute">тип атрибута</typeparam>
        /// <param name="info">описание поля класса/свойства</param>
        public static TAttribute GetAttribute<TAttribute>(this MemberInfo info) where TAttribute : Attribute
        {
            ParameterHelper.CheckNull(info);

            // Attribute.GetCustomAttribute throws AmbiguousMatchException when the attribute
            // occurs more than once. That case is traced and returned as null, the same as a
            // missing attribute.
            try
            {
                return (TAttribute)Attribute.GetCustomAttribute(info, typeof(TAttribute));
            }
            catch (Exception ex)
            {
                ExceptionHelper.Trace(ex);
            }

            //default
            return default(TAttribute);
        }

        /// <summary>
        /// Создаёт любой делегат
        /// </summary>
        /// <typeparam name="T">тип делегата</typeparam>
        /// <param name="type">тип класса, к которому он привязан</param>
        /// <param name="method">имя вызываемого метода</param>
        /// <param name="flags">атрибуты поиска метода</param>
        /// <returns>новый делегат</returns>
        public static T CreateDelegate<T>(this Type type, string method, BindingFlags flags) where T : class
        {
            ParameterHelper.CheckNull(type);
            ParameterHelper.CheckString(method);

            // GetMethod throws AmbiguousMatchException for an overloaded name. It returns null for
            // an unknown name, which makes CreateDelegate throw. An instance method yields an open
            // delegate whose first parameter is the target.
            return Delegate.CreateDelegate(typeof(T), type.GetMethod(method, flags)) as T;
        }

        #region Properties

        /// <summary>
        /// Возвратит название свойства.
        /// </summary>
        /// <typeparam name="TResult">тип свойства</typeparam>
        public static string GetPropertyName<TResult>(Expression<Func<TResult>> propertyExpression)
        {
            return GetPropertyName((LambdaExpression)propertyExpression);
        }

        /// <summary>
        /// Возвратит название свойства.
        /// </summary>
        public static string GetPropertyName<T, TResult>(Expression<Func<T, TResult>> propertyExpression)
        {
            return GetPropertyName((LambdaExpression)propertyExpression);
        }

        /// <summary>
        /// Возвратит название свойства.
        /// </summary>
        public static string GetPropertyName(LambdaExpression propertyExpression)
        {
            ParameterHelper.CheckNull(propertyExpression);

            MemberExpression memberExpression =
                propertyExpression.Body as MemberExpression;

            // Only a plain member access passes, for example () => Name or x => x.Name, and a
            // field access passes as well. For x => x.A.B the result is "B". A value-type property
            // read through an object-typed lambda is wrapped in a Convert node and throws here.
            if (memberExpression == null)
            {
                throw new ArgumentException(propertyExpression.Body.GetType().ToString());
            }

            return memberExpression.Member.Name;
        }
        #endregion

        /// <summary>
        /// Метод возвращает значение свойства объекта obj по имени propertyName.
        /// </summary>
        private static PropertyInfo getPropertyInfo(object obj, string propertyName)
        {
            ParameterHelper.CheckNull(obj);
            ParameterHelper.CheckString(propertyName);

            // GetProperty is case-sensitive and sees only public properties.
            PropertyInfo pi = obj.GetType().GetProperty(propertyName);
            
            if (pi == null)
            {
                throw new ArgumentException(propertyName);
            }

            return pi;
        }

        /// <summary>
        /// Возвратит значение свойства.
        /// </summary>
        /// <param name="obj">объект, содержащий свойство</param>
        /// <param name="propertyName">название свойства</param>
        public static object GetPropertyValue(object obj, string propertyName)
        {
            // No index arguments are passed, so only non-indexed properties can be read or
            // written.
            return getPropertyInfo(obj, propertyName).GetValue(obj, null);
        }

        /// <summary>
        /// Установит значение для свойства.
        /// </summary>
        /// <param name="obj">объект, для которого меняется свойсто</param>
        /// <param name="propertyName">название свойства</param>
        /// <param name="propertyValue">значение</param>
        public static void SetPropertyValue(object obj, string propertyName, object propertyValue)
        {
            getPropertyInfo(obj, propertyName).SetValue(obj, propertyValue, null);
        }

        /// <summary>
        /// Вернёт тип свойства в объекте.
        /// </summary>
        public static Type GetPropertyType(object obj, string propertyName)
        {
            return getPropertyInfo(obj, propertyName).PropertyType;
        }

        /// <summary>
        /// Вернёт дефолтное значение.
        /// </summary>
        public static object GetDefaultValue(Type type)
        {
            ParameterHelper.CheckNull(type);
            
            //откусить null для ссылочных типов
            if (!type.IsValueType)
            {
                return null;
            }

            // Nullable<> types are value types, but creating one yields null, so they return null
            // too. Other value types get their all-zero value, for example 0 for int.
            return Activator.CreateInstance(type);
        }
    }
}
