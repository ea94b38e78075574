using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DRAREREX.Misc
{
    /// <summary>
    /// A core message. Its text form is TYPE|ID|ACTION|name&lt;value&gt;,name&lt;value&gt;...; a text
    /// without the three header fields holds parameters only, and a message without them is written so.
    /// </summary>
    public class Msg
    {
        /// <summary>
        /// Characters a parameter value must not hold: they delimit the value or end the line.
        /// </summary>
        public static readonly char[] FORBIDDEN_CHARACTERS = { '<', '>', '\r', '\n' };

        private const string DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss.fff";

        private readonly List<string> _names = new List<string>();
        private readonly Dictionary<string, string> _params = new Dictionary<string, string>();

        public Msg(string raw)
        {
            SourceType = SourceId = Action = string.Empty;
            if (string.IsNullOrEmpty(raw))
                return;
            int bracket = raw.IndexOf('<');
            int pipe = raw.IndexOf('|');
            if (pipe >= 0 && (bracket < 0 || pipe < bracket))
            {
                string[] head = raw.Split(new[] { '|' }, 4);
                SourceType = head[0];
                SourceId = head.Length > 1 ? head[1] : string.Empty;
                Action = head.Length > 2 ? head[2] : string.Empty;
                raw = head.Length > 3 ? head[3] : string.Empty;
            }
            parseParams(raw);
        }

        public Msg(string type, string id, string action)
        {
            SourceType = type ?? string.Empty;
            SourceId = id ?? string.Empty;
            Action = action ?? string.Empty;
        }

        public Msg(string type, string id, string action, string parameters)
            : this(type, id, action)
        {
            parseParams(parameters);
        }

        public string SourceType { get; set; }
        public string SourceId { get; set; }
        public string Action { get; set; }

        /// <summary>
        /// The guid that the core gives the message (its "guid" parameter), which stays the same
        /// wherever the message is delivered; Guid.Empty when it has none.
        /// </summary>
        public Guid SourceGuid
        {
            get
            {
                Guid guid;
                return Guid.TryParse(GetParam("guid"), out guid) ? guid : Guid.Empty;
            }
        }

        #region Getters

        /// <summary>
        /// An absent parameter gives an empty string.
        /// </summary>
        public string GetParam(string name)
        {
            string value;
            return _params.TryGetValue(name, out value) ? value : string.Empty;
        }

        /// <summary>
        /// An absent or unparsable value gives 0, as it does for GetParamAsDouble.
        /// </summary>
        public int GetParamAsInt32(string name)
        {
            int value;
            return int.TryParse(GetParam(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public double GetParamAsDouble(string name)
        {
            double value;
            return double.TryParse(GetParam(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// An absent or unparsable value gives DateTime.MinValue.
        /// </summary>
        public DateTime GetParamAsDate(string name)
        {
            DateTime value;
            return DateTime.TryParse(GetParam(name), CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? value : DateTime.MinValue;
        }

        /// <summary>
        /// The value decoded from Base64 of UTF-16 text; null when absent or not Base64.
        /// </summary>
        public string GetParamFromBase64(string name)
        {
            return StringEncoder.DecodeBase64(GetParam(name));
        }

        /// <summary>
        /// The parameters in their order.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> Params
        {
            get
            {
                foreach (var name in _names)
                    yield return new KeyValuePair<string, string>(name, _params[name]);
            }
        }

        public bool ContainsParam(string name)
        {
            return name != null && _params.ContainsKey(name);
        }

        public bool IsExists(string name)
        {
            return ContainsParam(name);
        }

        #endregion

        #region Setters

        /// <summary>
        /// A new name is added at the end; a known one keeps its place and takes the new value.
        /// </summary>
        public void SetParam(string name, string value)
        {
            if (!_params.ContainsKey(name))
                _names.Add(name);
            _params[name] = value ?? string.Empty;
        }

        public void SetParam(string name, int value)
        {
            SetParam(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetParam(string name, double value)
        {
            SetParam(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetParam(string name, bool value)
        {
            SetParam(name, value ? "1" : "0");
        }

        public void SetParam(string name, DateTime value)
        {
            SetParam(name, value.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
        }

        public void SetParamInt(string name, int value)
        {
            SetParam(name, value);
        }

        public void SetParamToBase64(string name, string value)
        {
            SetParam(name, StringEncoder.EncodeBase64(value));
        }

        #endregion

        public override string ToString()
        {
            return ToString(int.MaxValue);
        }

        /// <summary>
        /// Values longer than maxParamSize are cut to that length and marked with "..."; meant for
        /// logs, since the cut text no longer parses back to the same values.
        /// </summary>
        public string ToString(int maxParamSize)
        {
            var text = new StringBuilder();
            // A message of parameters only, as a panel's settings are, is written without the header.
            if (SourceType.Length > 0 || SourceId.Length > 0 || Action.Length > 0)
                text.Append(SourceType).Append('|').Append(SourceId).Append('|').Append(Action).Append('|');
            for (int i = 0; i < _names.Count; i++)
            {
                string value = _params[_names[i]];
                if (value.Length > maxParamSize)
                    value = value.Substring(0, Math.Max(0, maxParamSize)) + "...";
                if (i > 0)
                    text.Append(',');
                text.Append(_names[i]).Append('<').Append(value).Append('>');
            }
            return text.ToString();
        }

        /// <summary>
        /// Reads name&lt;value&gt; pairs separated by commas. Brackets nest, so a value may hold
        /// another list.
        /// </summary>
        private void parseParams(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;
            int pos = 0;
            while (pos < text.Length)
            {
                int open = text.IndexOf('<', pos);
                if (open < 0)
                    return;
                string name = text.Substring(pos, open - pos).Trim();
                int depth = 1, i = open + 1;
                for (; i < text.Length && depth > 0; i++)
                {
                    if (text[i] == '<') depth++;
                    else if (text[i] == '>') depth--;
                }
                int end = depth == 0 ? i - 1 : text.Length;
                SetParam(name, text.Substring(open + 1, end - open - 1));
                pos = text.IndexOf(',', end);
                if (pos < 0)
                    return;
                pos++;
            }
        }
    }
}
