namespace DRAREREX.IIDK
{
	using System;

    /// <summary>
    /// Интерфейс для отправки/получения комманд с сервера
    /// </summary>
    public interface IIntellectConnector
    {
        /// <summary>
        /// Событие установки такта с сервером
        /// </summary>
        event EventHandler<EventArgs> OnConnected;

		/// <summary>
		/// Событие пропажи такта с сервером
		/// </summary>
        event EventHandler<EventArgs> OnDisconnected;

		/// <summary>
		/// Событие получения комманды с сервера
		/// </summary>
        event EventHandler<DrarerexMessageEventArgs> OnMessage;

        /// <summary>
        ///  Событие получения фрейма с сервера
        /// </summary>
        event EventHandler<DrarerexVideoFrameEventArgs> OnVideoFrame;

        /// <summary>
        /// Метод синхронного подключения сервера (сокет)
        /// </summary>
        /// <param name="ip"> ip адресс сервера </param>
        /// <param name="port"> порт</param>
        /// <param name="id"> id приложения инициализирующего подключение  </param>
        /// <returns> 0 - ok  < 0 - ошибка </returns>
        int Connect(string ip, int port, string id);

        /// <summary>
        /// Returns no status code, unlike Connect. Connection state has to be read from
        /// OnConnected, OnDisconnected or IsConnected.
        /// </summary>
        void AsyncConnect(string ip, int port, string id);

        /// <summary>
        /// Takes no application id, unlike AsyncConnect. There is no return code either, so the
        /// outcome comes only through the events.
        /// </summary>
        void AsyncConnectUnique(string ip, int port);

        /// <summary>
        /// Метод для отправки команд серверу
        /// </summary>
        /// <param name="message"> команда, передается в xml формате </param>
        /// <returns> 0 - ok  < 0 - ошибка </returns>
        int Send(string message);

        /// <summary>
        /// Метод для отправки команд серверу с ожиданием ответа
        /// </summary>
        /// <param name="message"> команда, передается в xml формате </param>
        /// <returns> 0 - ok  < 0 - ошибка </returns>
        int DoReact(string message);

        /// <summary>
        /// Синхронный метод для отключения от сервера
        /// </summary>
        /// <returns> 0 - ok  < 0 - ошибка </returns>
        int Disconnect();

        /// <summary>
        /// Метод для проверки состояния подключения
        /// </summary>
        /// <returns></returns>
        bool IsConnected();

        bool ReceiveBitmap { get; set; }
    }
}
