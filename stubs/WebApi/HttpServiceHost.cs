// Stand-in for the WCF Web API preview (Microsoft.ApplicationServer.Http), which no registry serves: only the members
// that LanraTix.WebInterface calls (HttpServiceHost with AddDefaultEndpoints, HttpBinding, HttpResponseMessage<T>, ContentReadStream),
// doing the work over Mono's WCF web programming model (System.ServiceModel.Web). HttpBehavior (also usable from a
// config file through HttpBehaviorElement) picks the operation by HTTP method and the most literal UriTemplate, binds
// path and query values (one that cannot be converted answers 400 Bad Request), hands a request body to Stream and
// HttpRequestMessage parameters, writes the value of an HttpResponseMessage<T> with its headers, and closes every Stream
// an operation returns once it has been read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Text;
using System.Xml;

namespace Microsoft.ApplicationServer.Http
{
    /// <summary>
    /// A service host for HTTP services. It derives from WebServiceHost: under Mono a plain ServiceHost with these endpoints
    /// left an open ambient transaction (System.Transactions) on the thread that opened it, which every database
    /// connection later opened on that thread then joined.
    /// </summary>
    public class HttpServiceHost : WebServiceHost
    {
        public HttpServiceHost(Type serviceType, params string[] baseAddresses)
            : base(serviceType, baseAddresses.Select(a => new Uri(a)).ToArray())
        {
        }

        /// <summary>Adds an endpoint with an HttpBinding and the HttpBehavior for each base address and the service's contract.</summary>
        public new void AddDefaultEndpoints()
        {
            Type contractType = ImplementedContracts.Values.First().ContractType;
            foreach (Uri baseAddress in BaseAddresses)
            {
                AddServiceEndpoint(contractType, new HttpBinding(), baseAddress).Behaviors.Add(new HttpBehavior());
            }
        }
    }

    /// <summary>The binding of an HTTP service endpoint.</summary>
    public class HttpBinding : WebHttpBinding
    {
    }

    /// <summary>An HTTP response that carries a value of type T as its content.</summary>
    public class HttpResponseMessage<T> : HttpResponseMessage, IHttpResponseValue
    {
        public HttpResponseMessage(T value)
        {
            Value = value;
        }

        public T Value { get; }

        object IHttpResponseValue.Value => Value;
    }

    internal interface IHttpResponseValue
    {
        object Value { get; }
    }

    /// <summary>The request body as the preview's HttpContent gave it.</summary>
    public static class HttpContentExtensions
    {
        extension(HttpContent content)
        {
            public Stream ContentReadStream => content.ReadAsStreamAsync().Result;
        }
    }

    /// <summary>Config file element for the HttpBehavior (system.serviceModel/extensions/behaviorExtensions).</summary>
    public class HttpBehaviorElement : BehaviorExtensionElement
    {
        public override Type BehaviorType => typeof(HttpBehavior);

        protected override object CreateBehavior() => new HttpBehavior();
    }

    /// <summary>Web endpoint behavior with the selector and formatters described at the top of this file.</summary>
    public class HttpBehavior : WebHttpBehavior
    {
        protected override WebHttpDispatchOperationSelector GetOperationSelector(ServiceEndpoint endpoint)
        {
            return new Selector(endpoint);
        }

        protected override IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription operation, ServiceEndpoint endpoint)
        {
            return new RequestFormatter(new Route(operation, endpoint), GetQueryStringConverter(operation));
        }

        protected override IDispatchMessageFormatter GetReplyDispatchFormatter(OperationDescription operation, ServiceEndpoint endpoint)
        {
            MessagePartDescription returnValue = operation.Messages.First(m => m.Direction == MessageDirection.Output).Body.ReturnValue;
            if (returnValue != null && typeof(HttpResponseMessage).IsAssignableFrom(returnValue.Type))
            {
                returnValue.Type = typeof(Stream); // written as raw bytes by the formatter below
            }
            return new ReplyFormatter(base.GetReplyDispatchFormatter(operation, endpoint));
        }

        protected override void AddServerErrorHandlers(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            base.AddServerErrorHandlers(endpoint, endpointDispatcher);
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(new BadRequestHandler());
        }

        /// <summary>A path or query value that cannot be converted to its parameter's type.</summary>
        private class BadRequestException : Exception
        {
        }

        /// <summary>Answers a BadRequestException with 400 Bad Request and an empty body.</summary>
        private class BadRequestHandler : IErrorHandler
        {
            /// <summary>False: Mono's dispatcher sends no reply at all for an error a handler reports handled.</summary>
            public bool HandleError(Exception error)
            {
                return false;
            }

            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
                if (error is BadRequestException)
                {
                    fault = Message.CreateMessage(version, null);
                    fault.Properties[HttpResponseMessageProperty.Name] = new HttpResponseMessageProperty { StatusCode = HttpStatusCode.BadRequest };
                }
            }
        }

        /// <summary>An operation's HTTP method, path template and query variables.</summary>
        private class Route
        {
            public readonly string Name, Method;
            public readonly Uri BaseAddress;
            public readonly UriTemplate Path;
            public readonly Dictionary<string, string> QueryKeys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public readonly ParameterInfo[] Parameters;

            public Route(OperationDescription operation, ServiceEndpoint endpoint)
            {
                WebGetAttribute get = operation.Behaviors.Find<WebGetAttribute>();
                WebInvokeAttribute invoke = operation.Behaviors.Find<WebInvokeAttribute>();
                string template = (get != null ? get.UriTemplate : invoke?.UriTemplate) ?? operation.Name;
                string[] parts = template.Split(new[] { '?' }, 2);

                Name = operation.Name;
                Method = get != null ? "GET" : invoke?.Method ?? "POST";
                BaseAddress = endpoint.Address.Uri;
                Path = new UriTemplate(parts[0]);
                Parameters = (operation.SyncMethod ?? operation.BeginMethod).GetParameters();
                foreach (string pair in parts.Length > 1 ? parts[1].Split('&') : new string[0])
                {
                    string[] keyValue = pair.Split(new[] { '=' }, 2);
                    if (keyValue.Length == 2)
                    {
                        QueryKeys[keyValue[1].Trim('{', '}')] = keyValue[0];
                    }
                }
            }

            public UriTemplateMatch Match(Uri to)
            {
                return Path.Match(BaseAddress, new UriBuilder(to) { Query = String.Empty }.Uri);
            }
        }

        private static string GetMethod(Message message)
        {
            object property;
            return message.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property) ? ((HttpRequestMessageProperty)property).Method : "GET";
        }

        private class Selector : WebHttpDispatchOperationSelector
        {
            private readonly List<Route> mRoutes;

            public Selector(ServiceEndpoint endpoint)
            {
                mRoutes = endpoint.Contract.Operations.Select(o => new Route(o, endpoint)).ToList();
            }

            protected override string SelectOperation(ref Message message, out bool uriMatched)
            {
                Uri to = message.Headers.To;
                string method = GetMethod(message);
                List<Route> matches = to == null ? new List<Route>() : mRoutes.Where(r => r.Match(to) != null).ToList();
                Route route = matches.Where(r => String.Equals(r.Method, method, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(r => r.Path.PathSegmentVariableNames.Count).FirstOrDefault();

                uriMatched = matches.Count > 0;
                return route != null ? route.Name : String.Empty;
            }
        }

        private class RequestFormatter : IDispatchMessageFormatter
        {
            private readonly Route mRoute;
            private readonly QueryStringConverter mConverter;

            public RequestFormatter(Route route, QueryStringConverter converter)
            {
                mRoute = route;
                mConverter = converter;
            }

            public void DeserializeRequest(Message message, object[] parameters)
            {
                Uri to = message.Headers.To;
                UriTemplateMatch match = mRoute.Match(to);
                var query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string pair in to.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] keyValue = pair.Split(new[] { '=' }, 2);
                    query[Uri.UnescapeDataString(keyValue[0])] = keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1].Replace('+', ' ')) : String.Empty;
                }
                WebOperationContext.Current.IncomingRequest.UriTemplateMatch = match;

                for (int i = 0; i < parameters.Length; i++)
                {
                    ParameterInfo parameter = mRoute.Parameters[i];
                    string key, value = match.BoundVariables[parameter.Name];
                    if (value == null && mRoute.QueryKeys.TryGetValue(parameter.Name, out key))
                    {
                        query.TryGetValue(key, out value);
                    }

                    if (value != null)
                    {
                        try
                        {
                            parameters[i] = mConverter.ConvertStringToValue(value, parameter.ParameterType);
                        }
                        catch (FormatException)
                        {
                            throw new BadRequestException();
                        }
                    }
                    else if (parameter.ParameterType == typeof(Stream))
                    {
                        parameters[i] = GetBody(message);
                    }
                    else if (parameter.ParameterType == typeof(HttpRequestMessage))
                    {
                        parameters[i] = new HttpRequestMessage(new HttpMethod(GetMethod(message)), to) { Content = new StreamContent(GetBody(message)) };
                    }
                    else
                    {
                        parameters[i] = parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
                    }
                }
            }

            /// <summary>
            /// The request body, read to its end so that an operation which leaves it unread does not leave it on the connection.
            /// Mono's encoder keeps a body that is not XML or JSON as a Stream on the message.
            /// </summary>
            private static Stream GetBody(Message message)
            {
                PropertyInfo rawStream = message.GetType().GetProperty("Stream", typeof(Stream));
                if (rawStream != null)
                {
                    var body = new MemoryStream();
                    ((Stream)rawStream.GetValue(message))?.CopyTo(body);
                    body.Position = 0;
                    return body;
                }
                if (message.IsEmpty)
                {
                    return Stream.Null;
                }
                XmlDictionaryReader reader = message.GetReaderAtBodyContents();
                reader.MoveToContent();
                return new MemoryStream(Encoding.UTF8.GetBytes(reader.ReadOuterXml()));
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                throw new NotSupportedException();
            }
        }

        private class ReplyFormatter : IDispatchMessageFormatter
        {
            private readonly IDispatchMessageFormatter mInner;

            public ReplyFormatter(IDispatchMessageFormatter inner)
            {
                mInner = inner;
            }

            public void DeserializeRequest(Message message, object[] parameters)
            {
                throw new NotSupportedException();
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                var response = result as HttpResponseMessage;
                if (response != null)
                {
                    OutgoingWebResponseContext outgoing = WebOperationContext.Current.OutgoingResponse;
                    outgoing.StatusCode = response.StatusCode;
                    foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
                    {
                        outgoing.Headers[header.Key] = String.Join(", ", header.Value);
                    }
                    result = ToStream(((IHttpResponseValue)response).Value, outgoing);
                }

                // Read a returned stream (e.g. an open file) to its end and close it before the reply is written.
                var stream = result as Stream;
                if (stream != null && !(stream is MemoryStream))
                {
                    var copy = new MemoryStream();
                    using (stream)
                    {
                        stream.CopyTo(copy);
                    }
                    copy.Position = 0;
                    result = copy;
                }
                return mInner.SerializeReply(messageVersion, parameters, result ?? new MemoryStream());
            }

            /// <summary>Bytes and streams go out as they are; other values as data contract XML (sequences as arrays).</summary>
            private static Stream ToStream(object value, OutgoingWebResponseContext outgoing)
            {
                if (value == null || value is Stream)
                {
                    return (Stream)value;
                }
                if (value is byte[])
                {
                    outgoing.ContentType = "application/octet-stream";
                    return new MemoryStream((byte[])value);
                }

                Type itemType = value.GetType().GetInterfaces().Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    .Select(t => t.GetGenericArguments()[0]).FirstOrDefault();
                if (itemType != null && !(value is string))
                {
                    object[] items = ((IEnumerable)value).Cast<object>().ToArray();
                    Array array = Array.CreateInstance(itemType, items.Length);
                    Array.Copy(items, array, items.Length);
                    value = array;
                }
                var body = new MemoryStream();
                new DataContractSerializer(value.GetType()).WriteObject(body, value);
                body.Position = 0;
                outgoing.ContentType = "application/xml; charset=utf-8";
                return body;
            }
        }
    }
}
