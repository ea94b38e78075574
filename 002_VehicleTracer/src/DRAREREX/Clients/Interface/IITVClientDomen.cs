namespace DRAREREX.Clients.Interface
{
	/// <summary>
	/// Домены сделаны для того чтобы можно было идентифицировать клиентов по имени
	/// использование : [полное имя] := [[имя домена].[имя клиента]]
	/// Пример : {ИмяИнстанции}.DRAREREX.Server.SomeService
	/// <br>где "{ИмяИнстанции}" - имя домена</br>
	/// <br>где "DRAREREX.Server.SomeService" - имя клиента</br>
	/// Домен ничем не отличается от клиента, но является более генерализированным сценарием
	/// использования клиента (по этому он имеет такой класс - IITVClient
	/// <seealso cref="IITVClient"/>).
	/// <see cref="ClientsDomen"/>
	/// <remarks>
	///	Такой домен можно было с легкостью использовать для инстанцированния клиентов с их
	/// опаковкой в нужные объекты, но мы попробуем свалить это дельце на обычную работодатель
	/// в лице интерфейса и после добавления клиента в домен будем его использовать.
	/// Фабрика тоже подойдет [который почему-то не вижу необходимости делать
	/// Вроде просто лишний класс]
	/// </remarks>
	/// </summary>
	public interface IITVClientDomen
	{
		/*
		 * Добавляет клиента в домен по ключу
		 */		
		IITVClient AddClient( string key, IITVClient client );

		/*
		 * Добавляет клиента в домен, если быть точным, то:
		 * [имя домена].[имя клиента]
		 * имя клиента может быть ты же что и ключ, но лучше чтобы имя клиента было
		 * именем возвращенного из метода Key
		 */		
		IITVClient AddClient( IITVClient client );

		/*
		 * Возвращает клиент клиента по ключу, его имени или ид.
		 */		
		IITVClient GetClient( string id );

		/*
		 * Удаляет клиента по ключу, имени или ид из домена
		 */		
		void RemoveClient( string id );

		/*
		 * Чистит весь домен
		 */		
		void RemoveAll();

        /// <summary>
        /// Takes the same id argument as GetClient and RemoveClient, so it can guard either call.
        /// </summary>
        bool ContainsClient(string id);
	}
}
