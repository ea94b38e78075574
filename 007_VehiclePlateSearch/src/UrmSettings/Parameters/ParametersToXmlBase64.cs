/*
 * Turns a name-to-parameter dictionary into Base64 of compact UTF-8 XML, and back. Encode writes
 * one element per value with its name, enabled flag and text; Decode reads them into a new
 * dictionary keyed by name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;

namespace UrmSettings.Parameters;

/// <summary>
/// Parameters as an XML list of &lt;parameter name enabled&gt;value&lt;/parameter&gt; elements under a root
/// element, held as Base64 of its UTF-8 text.
/// </summary>
internal class ParametersToXmlBase64 : IParametersToBase64
{
    private readonly string _rootName;

    public ParametersToXmlBase64(string rootName)
    {
        // A null or empty root name falls back to "parameters"; Decode does not check the root's
        // name.
        _rootName = string.IsNullOrEmpty(rootName) ? "parameters" : rootName;
    }

    public string Encode(Dictionary<string, ParameterValue> parameters)
    {
        var root = new XElement(_rootName);
        // Only the values are written; the dictionary keys are not stored.
        foreach (var parameter in parameters.Values)
            root.Add(new XElement("parameter", new XAttribute("name", parameter.Name ?? string.Empty),
                new XAttribute("enabled", parameter.Enabled), parameter.Value ?? string.Empty));
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(root.ToString(SaveOptions.DisableFormatting)));
    }

    public Dictionary<string, ParameterValue> Decode(string base64)
    {
        // Null or empty input gives null, not an empty dictionary; malformed Base64 or XML throws
        // from Convert or XElement.Parse.
        if (string.IsNullOrEmpty(base64))
            return null;
        var parameters = new Dictionary<string, ParameterValue>();
        foreach (var element in XElement.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(base64.Trim()))).Elements("parameter"))
        {
            var value = new ParameterValue
            {
                Name = (string)element.Attribute("name"),
                Enabled = (bool?)element.Attribute("enabled") ?? true,
                Value = element.Value
            };
            // A missing name is keyed under the empty string, and a repeated name keeps the last
            // element.
            parameters[value.Name ?? string.Empty] = value;
        }
        return parameters;
    }
}
