using System.Collections.Generic;

namespace UrmSettings.Parameters;

/// <summary>
/// Xml представление в Base64
/// </summary>
internal interface IParametersToBase64
{
    /// <summary>
    /// Выдает строку в кодировке base64  
    /// </summary>
    /// <param name="parameters">Параметры</param>
    string Encode(Dictionary<string, ParameterValue> parameters);

    /// <summary>
    /// Декодирование строки в кодировке base64   
    /// </summary>
    /// <param name="base64">строка в кодировке base64</param>
    /// <returns>Параметры</returns>
    Dictionary<string, ParameterValue> Decode(string base64);
}
