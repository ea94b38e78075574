using System;

namespace DRAREREX.IIDK
{
	/// <summary>
	/// Интерфейс для классов, обрабатывающих события сервера
	/// </summary>
	public interface IIntellectConnectorEvent
	{
        /// <summary>
        /// Обработка события установки такта с сервером
        /// </summary>
        /// <param name="sender"> объект сгенерировавший событие </param>
        /// <param name="args">  <see cref="EventArgs"/> </param>
        void OnConnected	 (Object sender, EventArgs args);

        /// <summary>
        /// Обработка события пропажи такта сервера
        /// </summary>
        /// <param name="sender"> объект сгенерировавший событие </param>
        /// <param name="args">  <see cref="EventArgs"/> </param>
        void OnDisconnected( Object sender, EventArgs args);

        /// <summary>
        /// Обработка события пришедшей команды
        /// </summary>
        /// <param name="sender"> объект сгенерировавший событие </param>
        /// <param name="args">  <see cref="DrarerexMessageEventArgs"/> </param>
        void OnMessage	     (Object sender, DrarerexMessageEventArgs args);

        /// <summary>
        /// Обработка события пришедшего фрейма
        /// </summary>
        /// <param name="sender"> объект сгенерировавший событие </param>
        /// <param name="args">  <see cref="DrarerexVideoFrameEventArgs"/> </param>
        void OnVideoFrame	 (Object sender, DrarerexVideoFrameEventArgs args);
	};
}
