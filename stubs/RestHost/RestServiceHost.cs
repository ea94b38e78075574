// Stand-in for WCF's WebServiceHost, whose Mono build cannot run operations that return
// Task<Stream> (it serializes the Task). Not WCF: an HttpListener on 127.0.0.1:<port> that matches
// each request against the [WebGet]/[WebInvoke] UriTemplates of a [ServiceContract] interface,
// passes the template's variables and, for POST, the body stream to the operation, and writes the
// stream it returns with the content type the operation set through WebOperationContext. Built into
// the program that hosts the service.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs
{
    public sealed class RestServiceHost : IDisposable
    {
        private readonly object _service;
        private readonly Type _contract;
        private readonly Uri _base;
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// Unlike WebServiceHost, this host takes the contract type and one port rather than base
        /// addresses, and it listens only on 127.0.0.1.
        /// </summary>
        public RestServiceHost(object service, Type contract, int port)
        {
            _service = service;
            _contract = contract;
            _base = new Uri("http://127.0.0.1:" + port + "/");
            _listener.Prefixes.Add(_base.ToString());
        }

        public void Open()
        {
            _listener.Start();
            new Thread(listen) { IsBackground = true, Name = "RestServiceHost" }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(state => answer(context));
            }
        }

        private void answer(HttpListenerContext context)
        {
            try
            {
                foreach (var method in _contract.GetMethods())
                {
                    var get = method.GetCustomAttribute<WebGetAttribute>();
                    var invoke = method.GetCustomAttribute<WebInvokeAttribute>();
                    string verb = get != null ? "GET" : invoke != null ? (invoke.Method ?? "POST") : null;
                    string template = get != null ? get.UriTemplate : invoke != null ? invoke.UriTemplate : null;
                    if (verb == null || !string.Equals(verb, context.Request.HttpMethod, StringComparison.OrdinalIgnoreCase))
                        continue;
                    var match = new UriTemplate(template).Match(_base, context.Request.Url);
                    if (match == null)
                        continue;
                    var arguments = method.GetParameters().Select(p => p.ParameterType == typeof(Stream)
                        ? (object)context.Request.InputStream : match.BoundVariables[p.Name]).ToArray();
                    OperationContext.Current = new OperationContext(new Channel());
                    var result = method.Invoke(_service, arguments);
                    // Only Stream and Task<Stream> results are written. Any other return type
                    // fails this cast and the request gets a 500, where WebServiceHost would
                    // serialize the value.
                    var stream = result is Task<Stream> task ? task.Result : (Stream)result;
                    context.Response.ContentType = WebOperationContext.Current.OutgoingResponse.ContentType ?? "application/json";
                    stream.CopyTo(context.Response.OutputStream);
                    context.Response.Close();
                    return;
                }
                context.Response.StatusCode = 404;
                context.Response.Close();
            }
            catch (Exception ex)
            {
                try
                {
                    // The body of a failed request is the exception's message as text, where WCF
                    // by default sends a fault that holds back the exception's details.
                    context.Response.StatusCode = 500;
                    using (var writer = new StreamWriter(context.Response.OutputStream))
                        writer.Write(ex.Message);
                }
                catch (Exception)
                {
                    // The answer was begun, or its client has gone: this request ends here.
                    context.Response.Abort();
                }
            }
        }

        /// <summary>
        /// The channel an operation's context stands on; nothing is sent through it.
        /// </summary>
        private sealed class Channel : IContextChannel
        {
            public bool AllowOutputBatching { get; set; }
            public IInputSession InputSession { get { return null; } }
            public EndpointAddress LocalAddress { get { return null; } }
            public TimeSpan OperationTimeout { get; set; }
            public IOutputSession OutputSession { get { return null; } }
            public EndpointAddress RemoteAddress { get { return null; } }
            public string SessionId { get { return string.Empty; } }
            public CommunicationState State { get { return CommunicationState.Opened; } }
            public IExtensionCollection<IContextChannel> Extensions { get { return null; } }
            public event EventHandler Closed { add { } remove { } }
            public event EventHandler Closing { add { } remove { } }
            public event EventHandler Faulted { add { } remove { } }
            public event EventHandler Opened { add { } remove { } }
            public event EventHandler Opening { add { } remove { } }
            public void Abort() { }
            public IAsyncResult BeginClose(AsyncCallback callback, object state) { throw new NotSupportedException(); }
            public IAsyncResult BeginClose(TimeSpan timeout, AsyncCallback callback, object state) { throw new NotSupportedException(); }
            public IAsyncResult BeginOpen(AsyncCallback callback, object state) { throw new NotSupportedException(); }
            public IAsyncResult BeginOpen(TimeSpan timeout, AsyncCallback callback, object state) { throw new NotSupportedException(); }
            public void Close() { }
            public void Close(TimeSpan timeout) { }
            public void EndClose(IAsyncResult result) { }
            public void EndOpen(IAsyncResult result) { }
            public void Open() { }
            public void Open(TimeSpan timeout) { }
            public T GetProperty<T>() where T : class { return null; }
        }
    }
}
