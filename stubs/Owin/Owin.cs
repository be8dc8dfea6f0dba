// Stand-in for the OWIN packages `Owin` (IAppBuilder) and `Microsoft.Owin.Hosting` (WebApp.Start),
// which NuGet does not serve, and for the members of `Microsoft.Owin` and `Microsoft.AspNet.WebApi.Owin`
// that the ERP API calls: those two are served, but are bound to the signed `Owin` assembly, which no
// stand-in can replace. Only the members that 013_ApiErp calls, over Mono's HttpListener.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using Microsoft.Owin;

namespace Owin
{
    public interface IAppBuilder
    {
        IDictionary<string, object> Properties { get; }

        /// <summary>Adds a middleware: an OwinMiddleware type, built with the next stage and args.</summary>
        IAppBuilder Use(object middleware, params object[] args);
    }

    public static class WebApiAppBuilderExtensions
    {
        /// <summary>Ends the pipeline with Web API: the request goes through an HttpServer for the configuration.</summary>
        public static IAppBuilder UseWebApi(this IAppBuilder builder, HttpConfiguration configuration)
        {
            return builder.Use(typeof(Microsoft.Owin.Hosting.WebApp.WebApiMiddleware), new HttpServer(configuration));
        }
    }
}

namespace Microsoft.Owin
{
    public abstract class OwinMiddleware
    {
        protected OwinMiddleware(OwinMiddleware next)
        {
            Next = next;
        }

        protected OwinMiddleware Next { get; set; }

        public abstract Task Invoke(IOwinContext context);
    }

    public struct PathString
    {
        public PathString(string value)
        {
            // Any string is taken as it is; Microsoft.Owin's PathString throws ArgumentException
            // for a non-empty value that does not start with '/'.
            Value = value;
        }

        public string Value { get; }
        public bool HasValue => !string.IsNullOrEmpty(Value);
        public override string ToString() => Value;
    }

    public interface IOwinRequest
    {
        string Method { get; }
        PathString Path { get; }
        /// <summary>
        /// A NameValueCollection in this stub, where Microsoft.Owin's IOwinRequest.Headers is an
        /// IHeaderDictionary.
        /// </summary>
        NameValueCollection Headers { get; }
        Stream Body { get; set; }
    }

    public interface IOwinResponse
    {
        int StatusCode { get; set; }
        string ContentType { get; set; }
        Stream Body { get; }
        Task WriteAsync(string text);
    }

    public interface IOwinContext
    {
        IOwinRequest Request { get; }
        IOwinResponse Response { get; }
        T Get<T>(string key);
        IOwinContext Set<T>(string key, T value);
    }
}

namespace System.Net.Http
{
    public static class OwinHttpRequestMessageExtensions
    {
        internal const string OwinContextKey = "MS_OwinContext";

        public static IOwinContext GetOwinContext(this HttpRequestMessage request)
        {
            return request.Properties.TryGetValue(OwinContextKey, out var context) ? context as IOwinContext : null;
        }
    }
}

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        /// <summary>Listens on the url (HttpListener prefix) and serves each request through the pipeline that startup builds.</summary>
        public static IDisposable Start(string url, Action<global::Owin.IAppBuilder> startup)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            var builder = new AppBuilder();
            builder.Properties["System.Net.HttpListener"] = listener;
            startup(builder);
            var pipeline = builder.Build();
            listener.Start();
            var host = new Host(listener, pipeline);
            host.Run();
            return host;
        }

        private sealed class AppBuilder : global::Owin.IAppBuilder
        {
            private readonly List<Tuple<Type, object[]>> _stages = new List<Tuple<Type, object[]>>();

            public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

            public global::Owin.IAppBuilder Use(object middleware, params object[] args)
            {
                // Only a Type is accepted: the middleware is cast to Type and built later in
                // Build, so a delegate or an instance, which Microsoft.Owin's AppBuilder also
                // accepts, fails here with InvalidCastException.
                _stages.Add(Tuple.Create((Type)middleware, args));
                return this;
            }

            public OwinMiddleware Build()
            {
                OwinMiddleware next = new NotFoundMiddleware();
                for (var i = _stages.Count - 1; i >= 0; i--)
                {
                    var arguments = new List<object> { next };
                    arguments.AddRange(_stages[i].Item2);
                    next = (OwinMiddleware)Activator.CreateInstance(_stages[i].Item1, arguments.ToArray());
                }
                return next;
            }
        }

        private sealed class NotFoundMiddleware : OwinMiddleware
        {
            public NotFoundMiddleware() : base(null) { }

            public override Task Invoke(IOwinContext context)
            {
                context.Response.StatusCode = 404;
                return Task.CompletedTask;
            }
        }

        private sealed class Host : IDisposable
        {
            private readonly HttpListener _listener;
            private readonly OwinMiddleware _pipeline;

            public Host(HttpListener listener, OwinMiddleware pipeline)
            {
                _listener = listener;
                _pipeline = pipeline;
            }

            public void Run()
            {
                new Thread(() =>
                {
                    while (_listener.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = _listener.GetContext(); }
                        catch (Exception) { return; }
                        Task.Run(() => Serve(context));
                    }
                }) { IsBackground = true }.Start();
            }

            private async Task Serve(HttpListenerContext listenerContext)
            {
                var context = new ListenerOwinContext(listenerContext);
                try
                {
                    await _pipeline.Invoke(context);
                }
                catch (Exception)
                {
                    listenerContext.Response.StatusCode = 500;
                }
                finally
                {
                    listenerContext.Response.Close();
                }
            }

            public void Dispose()
            {
                _listener.Close();
            }
        }

        private sealed class ListenerOwinContext : IOwinContext, IOwinRequest, IOwinResponse
        {
            private readonly HttpListenerContext _context;
            private readonly Dictionary<string, object> _environment = new Dictionary<string, object>();

            public ListenerOwinContext(HttpListenerContext context)
            {
                _context = context;
                Body = context.Request.InputStream;
            }

            public HttpListenerContext ListenerContext => _context;
            public IOwinRequest Request => this;
            public IOwinResponse Response => this;

            public T Get<T>(string key) => _environment.TryGetValue(key, out var value) ? (T)value : default(T);

            public IOwinContext Set<T>(string key, T value)
            {
                _environment[key] = value;
                return this;
            }

            public string Method => _context.Request.HttpMethod;
            public PathString Path => new PathString(_context.Request.Url.AbsolutePath);
            public NameValueCollection Headers => _context.Request.Headers;
            public Stream Body { get; set; }

            public int StatusCode
            {
                get => _context.Response.StatusCode;
                set => _context.Response.StatusCode = value;
            }

            public string ContentType
            {
                get => _context.Response.ContentType;
                set => _context.Response.ContentType = value;
            }

            Stream IOwinResponse.Body => _context.Response.OutputStream;

            public Task WriteAsync(string text)
            {
                var bytes = System.Text.Encoding.UTF8.GetBytes(text);
                return _context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
            }
        }

        /// <summary>The last stage: hands the request to Web API and writes its answer back.</summary>
        internal sealed class WebApiMiddleware : OwinMiddleware
        {
            private readonly HttpMessageInvoker _server;

            public WebApiMiddleware(OwinMiddleware next, HttpServer server) : base(next)
            {
                _server = new HttpMessageInvoker(server);
            }

            public override async Task Invoke(IOwinContext context)
            {
                var listenerRequest = ((ListenerOwinContext)context).ListenerContext.Request;
                var request = new HttpRequestMessage(new HttpMethod(context.Request.Method), listenerRequest.Url)
                {
                    Content = new StreamContent(context.Request.Body)
                };
                foreach (string name in listenerRequest.Headers)
                {
                    var values = listenerRequest.Headers.GetValues(name);
                    if (!request.Headers.TryAddWithoutValidation(name, values))
                        request.Content.Headers.TryAddWithoutValidation(name, values);
                }
                request.Properties[OwinHttpRequestMessageExtensions.OwinContextKey] = context;

                using (var response = await _server.SendAsync(request, CancellationToken.None))
                {
                    context.Response.StatusCode = (int)response.StatusCode;
                    if (response.Content != null)
                    {
                        context.Response.ContentType = response.Content.Headers.ContentType?.ToString();
                        await response.Content.CopyToAsync(context.Response.Body);
                    }
                }
            }
        }
    }
}
