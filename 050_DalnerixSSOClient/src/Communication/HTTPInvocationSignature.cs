/*
 * Describes one HTTP call (method, base address, content type and an ordered list of parameters)
 * and renders the parameters as a query string, a form-encoded byte body or a flat JSON object.
 * POST keeps the bare address and sends its parameters as a body, while other methods append them
 * to the URL. Callers pick GetBody or GetJsonBody and set ContentType to match.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Dalnerix.SSO.Client.Communication
{
    [DebuggerDisplay("{Method} {BaseAddress.AbsoluteUri}")]
    internal class HTTPInvocationSignature
    {
        /// <summary>
        /// Kept in the order given; every renderer below emits the parameters in this order.
        /// </summary>
        private readonly HTTPParameter[] _parameters;

        public Method Method { get; private set; }

        public Uri BaseAddress { get; private set; }

        public string ContentType { get; set; }

        public HTTPInvocationSignature(Method method, Uri baseAddress, params HTTPParameter[] parameters)
        {
            this._parameters = parameters;
            this.Method = method;
            this.BaseAddress = baseAddress;

            // Only POST gets a form content type by default; other methods leave ContentType null
            // unless it is set later.
            if (method == Method.Post)
            {
                this.ContentType = "application/x-www-form-urlencoded;charset=utf-8";
            }
        }

        public HTTPInvocationSignature(Method method, Uri baseAddress, string contentType, params HTTPParameter[] parameters)
        {
            this._parameters = parameters;
            this.Method = method;
            this.BaseAddress = baseAddress;
            this.ContentType = contentType;
        }

        /// <summary>
        /// Return full address for GET, and DELETE methods with query string.
        /// </summary>
        /// <returns></returns>
        public Uri GetInvocationAddress()
        {
            if (Method == Method.Post)
            {
                return this.BaseAddress;
            }
            else
            {
                StringBuilder sb = new StringBuilder();

                // With no parameters no "?" is added, so the relative part is empty and the base
                // address comes back unchanged.
                if (_parameters.Length > 0)
                {
                    sb.Append('?');
                }

                foreach (var parameter in _parameters)
                {
                    // Every parameter is followed by "&", so parameters a=1 and b=2 give
                    // "?a=1&b=2&".
                    sb.AppendFormat("{0}&", parameter);
                }

                // Resolving a relative reference that starts with "?" keeps the base path and
                // replaces only its query.
                return new Uri(this.BaseAddress, new Uri(sb.ToString(), UriKind.Relative));
            }
        }

        public byte[] GetBody()
        {
            // Only GET yields an empty body; DELETE and any other non-POST method still get the
            // encoded parameters as a body.
            if (this.Method == Method.Get)
            {
                return new byte[] { };
            }
            else
            {
                using (var stream = new MemoryStream())
                {
                    for (int x = 0; x < _parameters.Length; x++)
                    {
                        var parameterBytes = _parameters[x].ToByteArray();
                        stream.Write(parameterBytes, 0, parameterBytes.Length);

                        // The separator goes only between parameters, so a=1 and b=2 become
                        // "a=1&b=2" with no trailing "&".
                        if (x != _parameters.Length - 1)
                        {
                            parameterBytes = Encoding.UTF8.GetBytes("&");
                            stream.Write(parameterBytes, 0, parameterBytes.Length);
                        }
                    }

                    return stream.ToArray();
                }
            }
        }

        public string GetJsonBody()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");

            foreach (var param in _parameters)
            {
                sb.AppendFormat("{0},", param.ToJson());
            }

            if (_parameters.Length > 0)
            {
                // Drops the comma after the last pair; with no parameters the result is "{}".
                sb.Length--;
            }
            sb.Append("}");

            return sb.ToString();
        }
    }
}
