/*
 * Holds one named value, given as text or raw bytes, and renders it as "name=value". It can
 * produce a string for query strings, bytes for form bodies, or a JSON pair. URL encoding is
 * chosen per parameter, and the character encoding (UTF-8 unless given) serves both to turn text
 * into bytes and to percent-encode it.
 */
using System.IO;
using System.Text;
using System.Web;

namespace Dalnerix.SSO.Client.Communication
{
    internal class HTTPParameter
    {
        private readonly string _name;
        private readonly string _stringValue;
        /// <summary>
        /// Falls back to UTF-8 when the constructor receives null.
        /// </summary>
        private readonly Encoding _encoding;
        private readonly bool _urlEncode;
        /// <summary>
        /// Set only by the byte constructor; the string constructor sets _stringValue instead, and
        /// the renderers take the string branch whenever that value is non-null.
        /// </summary>
        private readonly byte[] _byteValue;

        private HTTPParameter(string name, Encoding encoding, bool urlEncode)
        {
            this._name = name;
            this._encoding = encoding ?? Encoding.UTF8;
            this._urlEncode = urlEncode;
        }

        public HTTPParameter(string name, string stringValue, bool urlEncode = false, Encoding encoding = null)
            : this(name, encoding, urlEncode)
        {
            this._stringValue = stringValue;
        }

        public HTTPParameter(string name, byte[] byteValue, bool urlEncode = false, Encoding encoding = null) : this(name, encoding, urlEncode)
        {
            this._byteValue = byteValue;
        }

        public override string ToString()
        {
            if (_stringValue != null)
            {
                if (_urlEncode)
                {
                    // Percent-encodes with the parameter's encoding, so a value "a b&c" becomes
                    // "a+b%26c", since HttpUtility writes a space as "+".
                    return string.Concat(_name, "=", HttpUtility.UrlEncode(_stringValue, _encoding));
                }
                else
                {
                    return _name + "=" + _stringValue;
                }
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(_name);
                sb.Append("=");

                if (!_urlEncode)
                {
                    // Byte values are decoded as text in the parameter's encoding, so they come
                    // out in the same "name=value" shape as string values.
                    sb.Append(_encoding.GetString(_byteValue));
                }
                else
                {
                    sb.Append(HttpUtility.UrlEncode(_encoding.GetString(_byteValue), _encoding));
                }
                return sb.ToString();
            }
        }

        public byte[] ToByteArray()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The name is never URL-encoded in either branch; only the value is.
                byte[] buffor = _encoding.GetBytes(_name);
                ms.Write(buffor, 0, buffor.Length);
                buffor = _encoding.GetBytes("=");
                ms.Write(buffor, 0, buffor.Length);

                if (_stringValue != null)
                {
                    if (_urlEncode)
                    {
                        buffor = HttpUtility.UrlEncodeToBytes(_stringValue, _encoding);
                        ms.Write(buffor, 0, buffor.Length);
                    }
                    else
                    {
                        buffor = _encoding.GetBytes(_stringValue);
                        ms.Write(buffor, 0, buffor.Length);
                    }
                }
                else
                {
                    if (_urlEncode)
                    {
                        // Byte values are percent-encoded byte by byte, without using the
                        // parameter's encoding.
                        buffor = HttpUtility.UrlEncodeToBytes(_byteValue);
                        ms.Write(buffor, 0, buffor.Length);
                    }
                    else
                    {
                        // Unencoded byte values are copied as they are, so binary data reaches the
                        // body unchanged.
                        ms.Write(_byteValue, 0, _byteValue.Length);
                    }
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Emits only the string value, JSON-escaped. A byte-valued parameter gives an empty value.
        /// </summary>
        public string ToJson()
        {
            return $"\"{this._name}\":\"{HttpUtility.JavaScriptStringEncode(this._stringValue)}\"";
        }

    }
}
