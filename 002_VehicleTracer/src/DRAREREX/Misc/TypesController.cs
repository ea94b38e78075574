using System;
using System.Collections.Generic;

namespace DRAREREX.Misc
{
    /// <summary>Контроллер для множества типов событий <see cref="ContainingEventArgs{T}"/>. 
    /// Позволяет комбинировать, например, запросы из разных подсистем без необходимости <br/>
    /// регистрации обработчиков событий для каждой из них.</summary>
    /// <typeparam name="T">Тип объекта, содержащегося в контейнере события <see cref="ContainingEventArgs{T}.Data"/>.</typeparam>
    internal class TypesController<T>
    {
        /// <summary>Регистрация обработчика для определенного типа объектов-контейнеров.</summary>
        /// <param name="processor">Обработчик.</param>
        public void Register(ITypeProcessor<T> processor)
        {
            // A second processor for the same type replaces the first, and it is keyed by its Type
            // exactly, so a derived payload type finds no processor.
            Processors[processor.Type] = processor;
        }

        /// <summary>Обработка объекта-контейнера события <see cref="ContainingEventArgs{T}"/>.</summary>
        /// <param name="o">Контейнер события.</param>
        /// <returns>Возвращаемое обработчиком значение.</returns>
        public T Process(object o)
        {
            // The lookup uses the runtime type exactly; an unregistered type throws
            // KeyNotFoundException, and a null o throws before any lookup.
            return Processors[o.GetType()].Process(o);
        }

        /// <summary>Словарь обработчиков.</summary>
        private Dictionary<Type, ITypeProcessor<T>> Processors = new Dictionary<Type, ITypeProcessor<T>>();
    }

    /// <summary>
    /// Non-generic form with object results, matching processors that implement
    /// ITypeProcessor&lt;object&gt; such as CEAProcessor.
    /// </summary>
    internal class TypesController : TypesController<object>
    {
    }
}
